/*
 * Animates a pressable button. Once a projectile or SquareGrass collider enters its trigger,
 * FixedUpdate slides buttonUpObject down each physics step until it reaches minYButtonUpPosition,
 * then tints it green and disables this object's BoxCollider2D, so the press happens only once.
 * buttonPressed is true only while the slide is running.
 */
using UnityEngine;

public class ActionButton : MonoBehaviour
{
    public GameObject buttonUpObject;

    public float minYButtonUpPosition;

    public float moveSpeed;

    public bool buttonPressed = false;

    void FixedUpdate()
    {
        
        if (buttonPressed)
        {
          if (buttonUpObject.transform.localPosition.y > minYButtonUpPosition)
          {
              // Moves down moveSpeed units per second; x and z are reset to 0, so the top part
              // stays centred on its parent.
              buttonUpObject.transform.localPosition = new Vector3(0.0f, buttonUpObject.transform.localPosition.y - moveSpeed * Time.fixedDeltaTime, 0.0f);
          }
          else
          {
              // Color takes 0..1 components: pure green at full alpha.
              buttonUpObject.GetComponent<SpriteRenderer>().color = new Color(0, 1, 0, 1);
              buttonPressed = false;
              GetComponent<BoxCollider2D>().enabled = false;

          }

        }
           
      
    }


    private void OnTriggerEnter2D(Collider2D other)

    {

      if(other.gameObject.tag == "Projectile" || other.gameObject.tag == "SquareGrass"){

        buttonPressed = true;

      }


    }
}
