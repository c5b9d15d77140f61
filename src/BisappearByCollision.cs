/*
 * Destroys its own GameObject when a physical collision with an object tagged Projectile begins.
 */
using UnityEngine;



public class BisappearByCollision : MonoBehaviour

{

    private void OnCollisionEnter2D(Collision2D other)

    {

        if (other.gameObject.tag == "Projectile")

        {

            Destroy(this.gameObject);

        }

       

    }



}
