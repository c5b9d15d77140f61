/*
 * Moves the object back and forth along x between minPositionX and maxPositionX at moveSpeed units
 * per second by writing the transform directly. It only moves when there is no Rigidbody2D or the
 * body is kinematic, and leaves a dynamic body to physics.
 */
using UnityEngine;

public class MoveLeftRight : MonoBehaviour
{
    public float maxPositionX;
    public float minPositionX;
    public float moveSpeed;

    /// <summary>
    /// Starts false, so the object first moves left.
    /// </summary>
    private bool movingRight;

    private Rigidbody2D rb;

    // Use this for initialization
    private void Start()
    {
        if (GetComponent<Rigidbody2D>() != null)
            rb = GetComponent<Rigidbody2D>();
        else
            rb = null;
    }

    // Update is called once per frame
    private void Update()
    {
        if (rb == null || rb.isKinematic == true)
        {
            if (movingRight == false)
            {
                transform.position =
          new Vector3(transform.position.x - Time.deltaTime * moveSpeed, transform.position.y, 0);
            }
            else
            {
                transform.position =
          new Vector3(transform.position.x + Time.deltaTime * moveSpeed, transform.position.y, 0);
            }
            // Direction flips only after a step has taken the object past a bound, so it can
            // overshoot by one frame's travel.
            if (transform.position.x < minPositionX)
            {
                movingRight = true;
            }
            if (transform.position.x > maxPositionX)
            {
                movingRight = false;
            }
        }
    }
}
