/*
 * Moves the object along one axis each physics step at moveSpeed units per second, and sends it
 * back to the opposite bound once it passes the far one, so it loops. Only the first set flag, in
 * the order moveRight, moveLeft, moveUp, moveDown, takes effect.
 */
using UnityEngine;

public class AutomaticMovement : MonoBehaviour
{
    public bool moveRight;
    public bool moveLeft;
    public float maxPositionX;
    public float minPositionX;

    public bool moveUp;
    public bool moveDown;
    public float maxPositionY;
    public float minPositionY;

    public float moveSpeed;

    private void FixedUpdate()
    {
        // The bound is checked before the step, so the object can sit just past a bound for one
        // step before it wraps. For example, with maxPositionX 10, moveSpeed 2 and a 0.02 s step,
        // x at 10.03 is reset to minPositionX and then moved on by 0.04.
        if (moveRight == true)
        {
            if (transform.position.x > maxPositionX)
            {
                transform.position = new Vector3(minPositionX, transform.position.y, transform.position.z);
            }

            transform.position = new Vector3(transform.position.x + Time.fixedDeltaTime * moveSpeed, transform.position.y, 0);
        } else if (moveLeft == true)
        {
            if (transform.position.x < minPositionX)
            {
                transform.position = new Vector3(maxPositionX, transform.position.y, transform.position.z);
            }

            transform.position = new Vector3(transform.position.x - Time.fixedDeltaTime * moveSpeed, transform.position.y, 0);
        } else if (moveUp == true)
        {
            if (transform.position.y > maxPositionY)
            {
                transform.position = new Vector3(transform.position.x, minPositionY, transform.position.z);
            }

            transform.position = new Vector3(transform.position.x, transform.position.y + Time.fixedDeltaTime * moveSpeed, 0);
        } else if (moveDown == true)
        {
            if (transform.position.y < minPositionY)
            {
                transform.position = new Vector3(transform.position.x, maxPositionY, transform.position.z);
            }

            transform.position = new Vector3(transform.position.x, transform.position.y - Time.fixedDeltaTime * moveSpeed, 0);
        }
    }
}
