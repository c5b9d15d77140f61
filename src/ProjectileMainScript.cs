/*
 * Runs the launched ball's game rules: goal arrival, lost lives, coin pickups and red/blue portal
 * teleports, each reported to the LevelManager found by tag in Awake. Trigger callbacks only
 * record what was touched. FixedUpdate then acts on that state: it finishes the level when the
 * ball is close to the goal's centre and teleports it when it is close to a portal's centre. The
 * flags enteredPortalCollider and hasLeftTheExitPortal stop the ball bouncing straight back
 * through the portal it arrives at.
 */
using UnityEngine;

public class ProjectileMainScript : MonoBehaviour
{
    SlingShotCapable slingShotCapableScript;
    private bool enteredGoalCollider = false;
    Collider2D goalCollider;
    float distance;
    /// <summary>
    /// Radius around the goal's centre that counts as a win; merely touching the goal's trigger is
    /// not enough.
    /// </summary>
    float minDistanceToWin = 0.3f;
    public bool levelCompleted = false;

    /// <summary>
    /// Static, so the count is shared by every instance of this component rather than kept per
    /// ball.
    /// </summary>
    private static int nCoins;

    LevelManager levelManagerScript;

    private bool enteredPortalCollider;

    public float maxDistanceToTheCenterOfPortals;
    float distanceToCenterOfPortalCollider;
    GameObject enteredPortalGameObject;
    GameObject exitedPortalGameObject;
    GameObject parentOfPortals;
    PortalsManagement parentManagementScript;
    /// <summary>
    /// Starts true so the first portal touched is accepted; it is cleared on entry and set again
    /// only in OnTriggerExit2D.
    /// </summary>
    private bool hasLeftTheExitPortal = true;

    private void Awake()
    {
        slingShotCapableScript = GetComponent<SlingShotCapable>();
        levelManagerScript = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
    }

    private void FixedUpdate()
    {
        // Once the level is completed nothing here runs again, so LevelCompleted is reported a
        // single time.
        if (levelCompleted == false)
        {
            // Before any goal is touched distance stays 0, but enteredGoalCollider is still false,
            // so no win can fire.
            if (goalCollider != null)
            {
                distance = Vector3.Distance(transform.position, goalCollider.transform.position);
            }

            if (enteredGoalCollider && Mathf.Abs(distance) <= minDistanceToWin)
            {
                levelManagerScript.LevelCompleted();
                // Freezing scaled time also halts the physics steps that would move the ball
                // further.
                Time.timeScale = 0;
                levelCompleted = true;
            }

            // This flag is raised by SlingShotCapable.NextLife; clearing it here makes each raise
            // cost exactly one level life.
            if(slingShotCapableScript.ballVelocityTooLow == true)
            {
                levelManagerScript.SubtractLive();
                slingShotCapableScript.ballVelocityTooLow = false;

            }

            //logica do portal

            if(enteredPortalCollider == true)
            {
                distanceToCenterOfPortalCollider = Vector3.Distance(transform.position, enteredPortalGameObject.transform.position);
                
                // The teleport waits until the ball is well inside the trigger: with a limit of
                // 0.2 it fires once the ball is within 0.2 units of the portal's centre.
                if (Mathf.Abs(distanceToCenterOfPortalCollider) <= maxDistanceToTheCenterOfPortals)
                {
                    //troca a posicao da bola
                    //locations, red -> blue, and blue -> red

                    if(enteredPortalGameObject.tag == "RedPortal")
                    {
                        // The partner portal is read from the PortalsManagement on the two
                        // portals' shared parent.
                        parentManagementScript = enteredPortalGameObject.transform.parent.gameObject.GetComponent<PortalsManagement>();

                        exitedPortalGameObject = parentManagementScript.bluePortal;

                        transform.position = exitedPortalGameObject.transform.position;


                        // Ends this teleport; hasLeftTheExitPortal stays false, so the entry event
                        // from arriving inside the blue portal is ignored.
                        enteredPortalCollider = false;
                    }
                    else if(enteredPortalGameObject.tag == "BluePortal")
                    {
                        parentManagementScript = enteredPortalGameObject.transform.parent.gameObject.GetComponent<PortalsManagement>();

                        transform.position = parentManagementScript.redPortal.transform.position;
                        enteredPortalCollider = false;
                    }
                    
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Goal")
        {
            goalCollider = other;
            enteredGoalCollider = true;
        }

        if (other.tag == "Coin")
        {
            AddCoin();
        }

        if (other.tag == "PinkCoin")
        {
            AddTenCoins();
        }

        // A fatal hit costs a level life and, while tries remain, puts the ball back on the sling.
        if (other.tag == "DeathInvisibleWall" || other.tag == "Enemy")
        {
            levelManagerScript.SubtractLive();
            slingShotCapableScript.RepositionBallForNextTry();
        }

        if(other.tag == "RedPortal" || other.tag == "BluePortal")
        {
            // Ignored while the ball is still inside the portal it was sent to.
            if(hasLeftTheExitPortal == true)
            {
                enteredPortalGameObject = other.gameObject;

                enteredPortalCollider = true;
                hasLeftTheExitPortal = false;
            }
        }

       
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "RedPortal" || other.tag == "BluePortal")
        {
            // Only leaving the portal of the other colour, the exit, flips that portal's gravity
            // and re-arms teleporting; leaving the entered one without teleporting re-arms it too.
            if (other.tag != enteredPortalGameObject.tag)
            {
                other.GetComponent<Gravity>().InverteGravity();
                hasLeftTheExitPortal = true;
            }
            else if (enteredPortalCollider)
            {
                enteredPortalCollider = false;
                hasLeftTheExitPortal = true;
            }
        }

    }

    public void AddCoin()
    {
        nCoins++;

        levelManagerScript.AddCoin();
    }

    public void AddTenCoins()
    {
        nCoins += 10;

        levelManagerScript.AddTenCoins();
    }
}
