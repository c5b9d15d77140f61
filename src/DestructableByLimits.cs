/*
 * Destroys its object when it enters a DeathInvisibleWall trigger. If the object is a projectile
 * or YellowMetalCircle touching a Coin, it credits the coin through the ProjectileMainScript on
 * the Projectile-tagged object. That reference is looked up in Start, and again at the first coin
 * if none existed then.
 */
using UnityEngine;



public class DestructableByLimits : MonoBehaviour

{

  ProjectileMainScript projectileMainScript;

    private void Start()

    {

      if(GameObject.FindGameObjectWithTag("Projectile") != null)
      {
      projectileMainScript = GameObject.FindGameObjectWithTag("Projectile").GetComponent<ProjectileMainScript>();

      }
     

    }



    private void OnTriggerEnter2D(Collider2D other)

    {

       if (other.tag == "DeathInvisibleWall")

        {

            Destroy(this.gameObject);

        }



        if (other.tag == "Coin")

        {

          if(gameObject.tag == "Projectile" || gameObject.tag == "YellowMetalCircle")

            {

                if(projectileMainScript == null && GameObject.FindGameObjectWithTag("Projectile") != null)

                {

                  projectileMainScript = GameObject.FindGameObjectWithTag("Projectile").GetComponent<ProjectileMainScript>();

                }

                if(projectileMainScript != null)
                {
                  projectileMainScript.AddCoin();
                }
                

            }

         



        }


    }
}
