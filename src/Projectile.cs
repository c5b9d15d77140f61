using UnityEngine;

public class Projectile : MonoBehaviour
{
    public LineRenderer leftSling; // The drawn line on the slingshot
    public LineRenderer rightSling; // The drawn line on the slingshot

    public float strechLimit = 1f; // The maximum drag distance for the slingshot

    private Rigidbody2D rb;
    private SpringJoint2D springJoint;
    private Transform slingShotT; // The transform properties of the slingshot object

    private Ray leftSlingToProjectileRay; // THe straight line bettwen both the slings to the projectile
    private float strechLimit2;

    private Vector2 oldVelocity; // To store the projectile velocity

    private bool clicked = false; // Status if the mouse is currently clicked or not

    private Ray mouseRay; // StraightLine from th projectile to the mouse position

    void Awake()
    {
        springJoint = GetComponent<SpringJoint2D>();

        slingShotT = springJoint.connectedBody.transform; // This is the object to which the springjoint2d is connected to, which is the slingshot object itself

        rb = GetComponent<Rigidbody2D>();
        // Kinematic stops the spring from pulling the projectile until OnMouseUp releases it.
        rb.isKinematic = true;

        leftSlingToProjectileRay = new Ray(leftSling.transform.position, Vector3.zero);
        // Cached square, so Drag can compare squared lengths without a square root; it is not
        // refreshed if strechLimit changes later.
        strechLimit2 = strechLimit * strechLimit;
        // The origin is the slingshot position at Awake; Drag clamps the projectile along this
        // ray.
        mouseRay = new Ray(slingShotT.position, Vector2.zero); 
    }


    private void Start()
    {
        DrawSling();
    }
    private void Update()
    {
        if(springJoint != null)
        {
            if(clicked == true)
            {
                Drag();
            }

            if(rb.isKinematic == false) // This is basically when the projectile is free and the spring is not attached to it anymore
            {
                // oldVelocity still holds last frame's velocity here. Once speed drops, the spring
                // is slowing the projectile, so the spring is removed and the faster velocity
                // restored.
                if (oldVelocity.sqrMagnitude > rb.velocity.sqrMagnitude)
                {
                    // After destruction springJoint compares equal to null, so this whole block
                    // stops running and the lines stop following.
                    Destroy(springJoint); // Detaching the spring from the projectile
                    rb.velocity = oldVelocity; // Transfering the direction vectore from the oldVelocity to the rb velocity, this would set the projectile to move along the spring's original direction
                }
            }

            DrawSlingUpdate();

            if(clicked == false)
            {
                // Not recorded while dragging, so the launch check starts from the velocity seen
                // before the click.
                oldVelocity = rb.velocity;
            }
        }
        
    }

    // This is to create a correct initial position of the sling, else it will be at the projectile's orgin
    void DrawSling()
    {
        leftSling.SetPosition(0, leftSling.transform.position);
        rightSling.SetPosition(0, rightSling.transform.position);
    }

    // This is to continously update the drawn slings based on where the projectile is. From this method onwards we draw the sling from the sling objects position to the projectile. First, the main Sling effect 
    void DrawSlingUpdate()
    {
        Vector2 slingToProjectile = transform.position - leftSling.transform.position;
        leftSlingToProjectileRay.direction = slingToProjectile;
        // Ray normalizes its direction, so this point lands on the projectile's x and y.
        Vector3 holdPoint = leftSlingToProjectileRay.GetPoint(slingToProjectile.magnitude); // The "holdpoint" is the point that both the slings should be attached to, while the rubberband gets stretched

        leftSling.SetPosition(1, holdPoint);
        rightSling.SetPosition(1, holdPoint);
    }

    void OnMouseDown()
    {
        clicked = true;
    }

    void OnMouseUp()
    {
        rb.isKinematic = false;
        clicked = false;
    }

    void Drag()
    {
        Vector3 newPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition); // This is the point wthat i can add to the projectile
        Vector2 slingshotToProjectile = newPosition - slingShotT.position; // This is the initial position where i can add the projectile

        // Example: a limit of 1 with the mouse 3 right and 4 up from the slingshot (length 5)
        // places the projectile 0.6 right and 0.8 up from it.
        if (slingshotToProjectile.sqrMagnitude > strechLimit2)
        {
            mouseRay.direction = slingshotToProjectile;
            newPosition = mouseRay.GetPoint(strechLimit);
        }

        // Keeps the projectile on the z = 0 plane whatever depth the camera conversion returned.
        newPosition.z = 0f;
        transform.position = newPosition;
        
    }
}
