/*
 * Lets the player pan with one finger and pinch-zoom with two before the ball is clicked or
 * launched. It then clamps the orthographic size between minZoom and maxZoom and keeps the visible
 * rectangle inside the cameraMin and cameraMax bounds. It reads the launched and clicked flags of
 * the projectile's SlingShotCapable found at Start, and does nothing at all during a shot.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    Camera mainCamera;
    float cameraHeight; 
    float cameraLength; 

    float newCameraZoom;

    SlingShotCapable slingShotCapableScript;

    public float maxZoom = 7f;
    public float minZoom = 5f;
    public float zoomSpeed = 100f;
    public float panSpeed = -1f;

    public float cameraMaxY = 9.058f; 
    public float cameraMinY = -5.05f; 
    public float cameraMaxX = 16.46f; 
    public float cameraMinX = -8.95f;


    //Touch movements

    float prevTouchDeltaMag;
    float touchDeltaMag;
    Vector2 touchZeroPrevPos;
    Vector2 touchOnePrevPos;

    public float touchZoomSpeed = 0.75f;
    public float touchPanSpeed = 0.025f;

    // Start is called before the first frame update

    void Start()

    {

        mainCamera = Camera.main;
        slingShotCapableScript = GameObject.FindGameObjectWithTag("Projectile").GetComponent<SlingShotCapable>();

        // Seeds the pending zoom with the current size, so the clamp below has a value before any
        // pinch.
        newCameraZoom = mainCamera.orthographicSize;



    }



    // Update is called once per frame

    void Update()

    {   
        if(slingShotCapableScript.launched == false && slingShotCapableScript.clicked == false)

        {
            if(Input.touchCount == 1)
            {
                
                if(Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;

                    // Moves opposite to the finger so the scene follows it; a 100-pixel drag at
                    // touchPanSpeed 0.025 moves the camera 2.5 units.
                    transform.Translate(-touchDeltaPosition.x * touchPanSpeed, -touchDeltaPosition.y * touchPanSpeed, 0);
                    
                }
            }
            else if (Input.touchCount == 2)

            {
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Last frame's positions are rebuilt from this frame's deltas, so the finger
                // distance can be compared across frames.
                touchZeroPrevPos = (touchZero.position - touchZero.deltaPosition);
                touchOnePrevPos = (touchOne.position - touchOne.deltaPosition);

                prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                // Positive when the fingers close, which raises the size and zooms out; going from
                // 300 to 200 pixels apart at touchZoomSpeed 0.75 and 60 fps adds 100 × 0.75 / 60 =
                // 1.25.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                newCameraZoom = mainCamera.orthographicSize + deltaMagnitudeDiff * touchZoomSpeed * Time.deltaTime;
            }
            

            // A value exactly equal to minZoom or maxZoom matches no branch and leaves the size
            // unchanged.
            if (newCameraZoom < minZoom)

            {

                Camera.main.orthographicSize = minZoom;

            }

            else if(newCameraZoom > minZoom && newCameraZoom < maxZoom)

            {

                Camera.main.orthographicSize = newCameraZoom;

            }
            
            else if (newCameraZoom > maxZoom)

            {

                Camera.main.orthographicSize = maxZoom;

            }

        
        

      // Bounds use the size just applied; each check puts that edge on its limit, so size 5 at
      // 16:9 with cameraMaxX 16.46 caps x near 7.57.
      cameraHeight = 2 * mainCamera.orthographicSize; 
      cameraLength = cameraHeight * mainCamera.aspect; 

        if (cameraLength / 2f + transform.position.x > cameraMaxX)
        {

          float halfCameraLength = mainCamera.aspect * cameraHeight / 2f; 
          transform.position = new Vector3(cameraMaxX - halfCameraLength, transform.position.y, transform.position.z); 

        }

        // If the view is wider than the x range, this later check wins and the left edge is kept.
        if (transform.position.x - cameraLength / 2f < cameraMinX)
        {

          float halfCameraLength = mainCamera.aspect * cameraHeight / 2f; 
          transform.position = new Vector3(cameraMinX + halfCameraLength, transform.position.y, transform.position.z); 

        }

        if (cameraHeight  / 2f + transform.position.y > cameraMaxY)
        {

          // Equals orthographicSize, half the view height.
          float halfCameraHeight = 2 * mainCamera.orthographicSize / 2f; 
          transform.position = new Vector3(transform.position.x, cameraMaxY - halfCameraHeight, transform.position.z); 

        } 

        if (transform.position.y - cameraHeight / 2f < cameraMinY)
        {

          float halfCameraHeight = 2 * mainCamera.orthographicSize / 2f; 
          transform.position = new Vector3(transform.position.x, cameraMinY + halfCameraHeight, transform.position.z);

        } 
        


        }

    }




    

}
