/*
 * Moves the camera with the launched ball and returns it to a fixed launch view afterwards. While
 * the ball's SlingShotCapable reports launched, Update pans along x at a fraction of the ball's
 * horizontal speed. Otherwise it glides back to the point that puts the view's lower-left corner
 * at leftCameraEdge, lowerCameraEdge.
 */
using UnityEngine;

public class CameraFollowBall : MonoBehaviour
{
    GameObject ball;

    Rigidbody2D ballRb;
    SlingShotCapable slingShotCapableScript;

    Vector3 cameraInitialPosition;

    

    float cameraHeight;
    float cameraLength;
    float halfCameraHeight;
    float halfCameraLength;

    bool cameraAtLaunchPosition = false;

    Vector3 previousPosition;

    float lowerCameraEdge = -5.05f;
    float leftCameraEdge = -8.95f;
    public float rightCameraEdge = 27.5f;
    float moveSpeed = 0.3f;
    float goToOriginSpeed = 10f;

    public bool verticalMovement;

    public bool horizontalMovement;

    public bool freeMovement;
    // Start is called before the first frame update
    void Start()
    {
        ball = GameObject.FindGameObjectWithTag("Projectile");
        ballRb = ball.GetComponent<Rigidbody2D>();
        slingShotCapableScript = ball.GetComponent<SlingShotCapable>();
        cameraInitialPosition = transform.position;

        cameraHeight = 2.0f * Camera.main.orthographicSize;
        cameraLength = cameraHeight * Camera.main.aspect;

        
    }



    // Update is called once per frame

    void Update()

    {

      // The view size is recomputed each frame so zoom changes are used; height is twice
      // orthographicSize and width is height times aspect, so size 5 at 16:9 gives 10 by about
      // 17.8.
      cameraHeight = 2.0f * Camera.main.orthographicSize;
      cameraLength = cameraHeight * Camera.main.aspect;


      if(slingShotCapableScript.launched)

      {

        // Only the right side is bounded; a negative x velocity pans the camera left.
        if(transform.position.x + cameraLength/2.0f < rightCameraEdge)

        {

          transform.Translate(moveSpeed * ballRb.velocity.x * Time.deltaTime, 0.0f, 0.0f);
        }  


        cameraAtLaunchPosition = false;
      }
      else
      {

          halfCameraHeight = cameraHeight / 2.0f;
          halfCameraLength = cameraLength / 2.0f;

          // With size 5 at 16:9, the half sizes are 5 and about 8.89, giving a target near (-0.06,
          // -0.05) at the current z.
          cameraInitialPosition = new Vector3(halfCameraLength + leftCameraEdge, halfCameraHeight + lowerCameraEdge, transform.position.z);
          

        

        if(cameraAtLaunchPosition == false)
        {
        previousPosition = transform.position;
        transform.position = Vector3.MoveTowards(transform.position, cameraInitialPosition, goToOriginSpeed * Time.deltaTime);
        // MoveTowards lands exactly on the target, so an unchanged position means arrival; the
        // flag then stops moves until the next launch clears it.
        if(transform.position == previousPosition)

        {
        cameraAtLaunchPosition = true;

        }


      }
 

      }



    }

  
}
