/*
 * Rotates the object about rotationAxis at rotationSpeed degrees per second of physics time.
 */
using UnityEngine;

public class ObjectConstantRotation : MonoBehaviour
{
    public float rotationSpeed;
    public Vector3 rotationAxis;

    private void FixedUpdate()
    {
        transform.Rotate(rotationAxis, rotationSpeed * Time.fixedDeltaTime);
    }
}
