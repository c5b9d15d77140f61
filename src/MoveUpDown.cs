using UnityEngine;

/// <summary>
/// Moves the object between the two heights, but only while its Rigidbody2D is kinematic.
/// </summary>
public class MoveUpDown : MonoBehaviour
{
    public float maxPositionY; // Maximum position to move to
    public float minPositionY; // Minimum position to move to
    public float moveSpeed; // The speed it needs to continue to move

    private Rigidbody2D rb; // The 2D physics
    private bool movingUp = false; // Boolean check for the transition bettwen up and down

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    private void Update()
    {
        //Continues the move up and down infinitively, turning around whenever the object reaches max or min. 
        if (rb.isKinematic == true)
        {
            // Starts heading down because movingUp begins false.
            if(movingUp == false)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - Time.deltaTime * moveSpeed, 0);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * moveSpeed, 0);
            }

            // The direction flips only after a limit is crossed, so the object can overshoot by
            // one frame's step, e.g. 0.05 at speed 3 and 60 fps.
            if(transform.position.y < minPositionY)
            {
                movingUp = true;
            }
            
            if(transform.position.y > maxPositionY)
            {
                movingUp = false;
            }
        }
        
    }
}
