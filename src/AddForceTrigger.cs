/*
 * Pushes a projectile along this object's up direction while the projectile stays in the trigger:
 * entry stores its Rigidbody2D and sets a flag, FixedUpdate applies force each step, and exit
 * clears the flag.
 */
using UnityEngine;



public class AddForceTrigger : MonoBehaviour

{


    public float maxForce;

    public float multiplier;



    private bool isInsideTrigger = false;

    Rigidbody2D rb;



    void FixedUpdate()

    {

      if (isInsideTrigger)

      {

        // Force is multiplier scaled by the fixed step; multiplier 500 with a 0.02 s step gives
        // 10, which is applied only if below maxForce.
        Vector2 force = transform.up * (Time.fixedDeltaTime * multiplier);

        if (force.magnitude < maxForce)

        {

          rb.AddForce(force);
        }  

      }  

    }




    private void OnTriggerEnter2D(Collider2D other)

    {

      if (other.tag == "Projectile")

      {

        isInsideTrigger = true;

        rb = other.gameObject.GetComponent<Rigidbody2D>();




      }  



    }



    private void OnTriggerExit2D(Collider2D other)

    {

       if (other.tag == "Projectile")

      {

        isInsideTrigger = false;
      }

    }

}
