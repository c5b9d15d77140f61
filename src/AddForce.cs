/*
 * Pushes the attached 2D rigidbody once along the object's up axis, scaled by thrust, at start.
 */
using UnityEngine;

public class AddForce : MonoBehaviour {
    private Rigidbody2D rb;
    public float thrust;
    public Vector3 direction;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(transform.up * thrust);
	}
	
}
