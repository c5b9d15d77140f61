/*
 * Keeps a platform's Rigidbody2D moving back and forth between minX and maxX, and spins a wheel to
 * match. Each frame it enables the wheel's ObjectConstantRotation and sets its speed to velocity.x
 * times -100, so the spin follows both the speed and the direction of travel.
 */
using UnityEngine;

public class MovablePlatformWheel : MonoBehaviour
{
    public GameObject wheel;
    private ObjectConstantRotation objConstantRotationScript;
    private Rigidbody2D myRb;

    public float minX;
    public float maxX;

    // Use this for initialization
    private void Start()
    {
        myRb = GetComponent<Rigidbody2D>();
        objConstantRotationScript = wheel.GetComponent<ObjectConstantRotation>();
    }

    // Update is called once per frame
    private void Update()
    {
        objConstantRotationScript.enabled = true;
        objConstantRotationScript.rotationSpeed = myRb.velocity.x * -100;

        // Velocity is reversed only while it still points out of range, so a body that is already
        // heading back is not flipped again every frame.
        if (this.transform.position.x < minX)
        {
            if (myRb.velocity.x < 0f)
            {
                myRb.velocity = -myRb.velocity;
            }
        }
        else if (this.transform.position.x > maxX)
        {
            if (myRb.velocity.x > 0f)
            {
                myRb.velocity = -myRb.velocity;
            }
        }
    }
}
