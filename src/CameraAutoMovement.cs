/*
 * Pans the camera automatically at level start. After levelIntroWaitTime it moves right to
 * maxPosition.x and back to its starting x, or up to maxPosition.y and back, then sets the public
 * movementCompleted. One-time flags record each finished leg, and corner pauses clear
 * continueMovement until a coroutine restores it after cornerWaitSeconds.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class CameraAutoMovement : MonoBehaviour

{

  public Vector2 maxPosition;

  public Vector2 minPosition;

  public float movementSpeedRight;

  public float movementSpeedLeft;

  public float movementSpeedUp;

  public bool moveLeftToRight;
  public bool moveDownToUp;
  public bool moveUpRightDownLeft;

  bool leftMovementCompleted = false;
  bool rightMovementCompleted = false;
  bool upMovementCompleted = false;
  bool downMovementCompleted = false;

  public float levelIntroWaitTime;

  public float cornerWaitSeconds;

  bool continueMovement = true;

  bool beforeMovementStarts = true;
  Vector3 initialCameraPosition;

  public bool movementCompleted = false;

  // Start is called before the first frame update

  void Start()
  {
    initialCameraPosition = transform.position;
  }



    // Update is called once per frame

    void Update()

    {

      
          // A new BeginningWait starts every frame until the first one finishes and clears
          // beforeMovementStarts; the later ones only set the same flag again.
          if (beforeMovementStarts)
          {
              StartCoroutine("BeginningWait");
          }
          else
          {

            if (movementCompleted == false && continueMovement)
            {

              if (moveLeftToRight)
              {

                if (transform.position.x < maxPosition.x && rightMovementCompleted == false)
                {

                  // Moves movementSpeedRight units each frame, since the step is not scaled by
                  // Time.deltaTime.
                  transform.Translate(movementSpeedRight, 0, 0);


                }
                else if(transform.position.x > initialCameraPosition.x && leftMovementCompleted == false)
                {

                  // The return leg runs only after the corner check below marks the right leg
                  // done; until then the first branch keeps moving right.
                  transform.Translate(-movementSpeedLeft, 0, 0);
                }
              
                else
                {
                  // Reached once both legs are done, leaving the camera at or up to one step left
                  // of its start.
                  movementCompleted = true;
                }

              }
              else if(moveDownToUp)
              {

                if (transform.position.y < maxPosition.y && upMovementCompleted == false)
                {

                  transform.Translate(0, movementSpeedUp, 0);


                }
                else if(transform.position.y > initialCameraPosition.y && downMovementCompleted == false)
                {

                  transform.Translate(0, -movementSpeedUp, 0);
                }
              
                else
                {
                  movementCompleted = true;
                }


              }
              else if(moveUpRightDownLeft)
              {


              }


              // Corner checks run after the move in the same frame, so a leg is marked done on the
              // frame the camera crosses its limit; clearing continueMovement pauses all motion
              // until WaitALittleInEachCorner sets it again.
              if(movementCompleted == false)
              {

                if(transform.position.x >= maxPosition.x && rightMovementCompleted == false)
                {

                  rightMovementCompleted = true;
                  continueMovement = false;
                  StartCoroutine("WaitALittleInEachCorner");
                }
                else if (transform.position.x < initialCameraPosition.x && leftMovementCompleted == false)
                {

                  leftMovementCompleted = true;
                  continueMovement = false;
                  
                  // In left-to-right mode, returning to the start takes no pause; the next frame
                  // finds both legs done and sets movementCompleted.
                  if(moveLeftToRight == false)
                  {

                    StartCoroutine("WaitALittleInEachCorner");
                  }
                  else
                  {

                    continueMovement = true;
                  }
                  
                }
                else if(transform.position.y > maxPosition.y && upMovementCompleted == false)
                {

                  upMovementCompleted = true;
                  continueMovement = false;
                  StartCoroutine("WaitALittleInEachCorner");
                }
                else if (transform.position.y < initialCameraPosition.y && downMovementCompleted == false)
                {

                  downMovementCompleted = true;
                  continueMovement = false;
                  if(moveDownToUp == false)
                  {

                    StartCoroutine("WaitALittleInEachCorner");
                  }
                  else
                  {

                    continueMovement = true;
                  }
                }

              }


              

              

            }
        

          }

       

    }



  private IEnumerator BeginningWait()

  {

    yield return new WaitForSeconds(levelIntroWaitTime);

    beforeMovementStarts = false;

  }

  /// <summary>
  /// Ends a corner pause; while continueMovement is false, Update skips both motion and corner
  /// checks.
  /// </summary>
  private IEnumerator WaitALittleInEachCorner()

  {

    yield return new WaitForSeconds(cornerWaitSeconds);

    continueMovement = true;

  }

}
