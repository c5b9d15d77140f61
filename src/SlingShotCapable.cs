/*
 * Lets the player pull the ball back from the catapult and release it, with a SpringJoint2D tied
 * to the catapult's Rigidbody2D as the launching force. While held, the ball is kinematic and
 * follows the touch or mouse inside a circle of radius strechLimit. An aim line and a force meter
 * show the direction and strength of the pull. On release the body goes dynamic and the spring
 * pulls it toward the anchor; the joint is cut at peak speed so the ball flies free. It also
 * counts the ball's tries and resets it for the next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlingShotCapable : MonoBehaviour
{
    LineRenderer leftSling;
    LineRenderer rightSling;
    Rigidbody2D rb;
    SpringJoint2D springJoint;
    Transform slingShotT;

    //strech limit of neutral position and mouse position
    Ray leftSlingToProjectileRay;
    /// <summary>
    /// Square of strechLimit, cached in Awake so TouchDrag can compare it with sqrMagnitude without
    /// a square root.
    /// </summary>
    float strechLimit2;
    public float strechLimit = 2f;
    /// <summary>
    /// Velocity from the previous frame, used after release to detect the frame when the spring
    /// starts slowing the ball.
    /// </summary>
    private Vector2 oldVelocity;

    public bool clicked = false;
    Ray mouseRay;

    LineRenderer accuracyLine;
    private float accuracyLineLenght = 1f;

    public bool ballVelocityTooLow;

    public float ballMinVelocity = 0.1f;

    /// <summary>
    /// Tries left; once it reaches 0 the ball is no longer reset to the sling.
    /// </summary>
    private int lifesCounter = 3;

    public bool launched = false;

    private GameObject forceMeter;
    private SpriteRenderer meterSpriteRenderer;

    private GameObject forceMeterEnvolucro;
    private SpriteRenderer forceMeterEnvolucroSpriteRenderer;

    public ParticleSystem deathPSBurst;
    private float distance;
    /// <summary>
    /// Meter width for a pull of one unit; a full 2-unit pull gives an x scale of 7.6.
    /// </summary>
    private float meterMaxXSize = 3.8f;

    void Awake()
    {
        GameObject anchor = GameObject.FindGameObjectWithTag("Catapulte");
        springJoint = GetComponent<SpringJoint2D>();

        springJoint.connectedBody = anchor.GetComponent<Rigidbody2D>();
        leftSling = GameObject.FindGameObjectWithTag("LeftEdgeOfCatapulte").GetComponent<LineRenderer>();
        rightSling = GameObject.FindGameObjectWithTag("RightEdgeOfCatapulte").GetComponent<LineRenderer>();
        springJoint.connectedAnchor = rightSling.transform.position - leftSling.transform.position;

        slingShotT = springJoint.connectedBody.transform;

        rb = GetComponent<Rigidbody2D>();
        // The ball starts kinematic so the spring cannot move it until it is released.
        rb.isKinematic = true;
        transform.position = slingShotT.position;

        leftSlingToProjectileRay = new Ray(leftSling.transform.position, Vector3.zero);
        strechLimit2 = strechLimit * strechLimit;

        mouseRay = new Ray(slingShotT.position, Vector3.zero);
        accuracyLine = GetComponent<LineRenderer>();
        accuracyLine.SetPosition(0, slingShotT.position);
        accuracyLine.enabled = false;

        forceMeter = GameObject.FindGameObjectWithTag("MeterFilling");
        meterSpriteRenderer = forceMeter.GetComponent<SpriteRenderer>();

        forceMeterEnvolucro = GameObject.FindGameObjectWithTag("ForceMeterEnvolucro");
        forceMeterEnvolucroSpriteRenderer = forceMeterEnvolucro.GetComponent<SpriteRenderer>();
}

    void Start()
    {
        DrawSling();
    }

    void Update()
    {
        TouchInputHandler();

        // The joint is enabled only from a reset until the launch frame, so aiming and launch
        // logic stop once the ball is flying.
        if (springJoint.enabled == true)
        {
            if (clicked == true)
            {
                TouchDrag();
                // Points from the ball back to the anchor, so the aim line shows the launch
                // direction, opposite to the pull and as long as it.
                Vector3 velocity = slingShotT.position - transform.position;

                accuracyLine.SetPosition(1, slingShotT.position + (velocity * accuracyLineLenght));
                accuracyLine.enabled = true;

                distance = Vector3.Distance(slingShotT.position, transform.position);
                forceMeter.transform.localScale = new Vector3(meterMaxXSize * distance, forceMeter.transform.localScale.y, forceMeter.transform.localScale.z);
                // Green fades with the pull: a 0.5 pull gives (1, 0.5, 0), and a pull of 1 or more
                // shows red.
                meterSpriteRenderer.color = new Color(1, 1 - distance, 0, 1);

                forceMeterEnvolucroSpriteRenderer.color = new Color(forceMeterEnvolucroSpriteRenderer.color.r, forceMeterEnvolucroSpriteRenderer.color.g, forceMeterEnvolucroSpriteRenderer.color.b, 1);
            }

            


            if (rb.isKinematic == false)
            {
                // The spring speeds the ball toward the anchor; on the first frame its speed falls
                // below the previous frame's, it has passed the anchor, so the joint is cut and
                // the faster velocity restored.
                if (oldVelocity.sqrMagnitude > rb.velocity.sqrMagnitude)
                {
                    DrawSlingAfterProjectileLaunch();
                    springJoint.enabled = false;
                    rb.velocity = oldVelocity;
                }
                else
                {
                    DrawSlingUpdate();
                }
            }
            else
            {
                DrawSlingUpdate();
            }


            if (clicked == false)
            {
                // Stored after the check above, so the next frame compares against this frame's
                // velocity.
                oldVelocity = rb.velocity;
                accuracyLine.enabled = false;


                forceMeter.transform.localScale = new Vector3(0, forceMeter.transform.localScale.y, forceMeter.transform.localScale.z);
                meterSpriteRenderer.color = new Color(1, 1, 0, 0.5f);

                forceMeterEnvolucroSpriteRenderer.color = new Color(forceMeterEnvolucroSpriteRenderer.color.r, forceMeterEnvolucroSpriteRenderer.color.g, forceMeterEnvolucroSpriteRenderer.color.b, 0.5f);

            }
        }
    }

    void DrawSling()
    {
        leftSling.SetPosition(0, leftSling.transform.position);
        rightSling.SetPosition(0, rightSling.transform.position);
    }

    void DrawSlingUpdate()
    {
        Vector2 leftSlingToProjectile = transform.position - leftSling.transform.position;
        leftSlingToProjectileRay.direction = leftSlingToProjectile;

        // Ray normalizes its direction, so this is the ball's x and y at the left band's z, where
        // both bands meet.
        Vector3 holdPoint = leftSlingToProjectileRay.GetPoint(leftSlingToProjectile.magnitude);
        leftSling.SetPosition(1, holdPoint);
        rightSling.SetPosition(1, holdPoint);
    }

    void DrawSlingAfterProjectileLaunch()
    {
        leftSling.SetPosition(1, slingShotT.position);
        rightSling.SetPosition(1, slingShotT.position);
    }

    public void RepositionBallForNextTry()
    {
        Instantiate(deathPSBurst, transform.position, Quaternion.identity);
        // Each call spends a try and shows the burst, even the last; starting from 3, the third
        // call leaves the ball where it died.
        lifesCounter--;
        if (lifesCounter > 0)
        {
            transform.position = slingShotT.position;
            rb.velocity = Vector2.zero;
            rb.isKinematic = true;
            springJoint.enabled = true;
            launched = false;
        }
    }

    public void NextLife()
    {
        // Raised first so ProjectileMainScript subtracts a level life on its next FixedUpdate; the
        // ball then spends a try as on a death.
        ballVelocityTooLow = true;
        RepositionBallForNextTry();
    }

    /// <summary>
    /// Pointer entry points; AimerUnclicked releases the ball the same way a lifted touch does.
    /// </summary>
    public void AimerClicked()
    {
        clicked = true;
    }

    public void AimerUnclicked()
    {
        rb.isKinematic = false;
        clicked = false;
        launched = true;
    }

    void TouchInputHandler()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if(Input.touchCount > 0 && Input.touches[i].phase == TouchPhase.Began)
            {
                // A new touch starts a drag only when not already dragging and only on a collider
                // tagged Projectile or Aimer.
                if (clicked == false)
                {
                    Ray touchRay = Camera.main.ScreenPointToRay(Input.touches[i].position);
                    RaycastHit2D touchPosition = Physics2D.Raycast(touchRay.origin, touchRay.direction);
                    if (touchPosition.collider != null && (touchPosition.collider.gameObject.tag == "Projectile" || touchPosition.collider.gameObject.tag == "Aimer"))
                    {
                        clicked = true;
                        break;
                    }
                }
            }
        }

        // Release needs exactly one touch on screen, ending while a drag is active.
        if(Input.touchCount == 1)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Ended && clicked)
            {
                rb.isKinematic = false;
                clicked = false;
                launched = true;
            }
        }
    }

    void TouchDrag()
    {
        // The drag always follows touch 0, whichever touch began on the ball, or the mouse when no
        // touch is down.
        Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition);

        Vector2 slingshotToProjectile = touchPosition - slingShotT.position;
        // Clamps the ball to the stretch circle: with strechLimit 2, a touch 3 units right of the
        // anchor puts the ball 2 units right.
        if (slingshotToProjectile.sqrMagnitude >= strechLimit2)
        {
            mouseRay.direction = slingshotToProjectile;
            touchPosition = mouseRay.GetPoint(strechLimit);
        }

        // ScreenToWorldPoint keeps the camera's z here, so it is reset to hold the ball in the 2D
        // plane.
        touchPosition.z = 0f;
        transform.position = touchPosition;
    }
}
