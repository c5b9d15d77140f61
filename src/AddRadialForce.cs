/*
 * Blasts objects away from this object's centre when they enter its trigger. The direction is the
 * unit vector from here to the other object; its velocity is zeroed and one force of forceApplied
 * is added, or five times that for a BigGrassWheel.
 */
using UnityEngine;

public class AddRadialForce : MonoBehaviour
{
    public float forceApplied;

		private Vector3 forceDirectionUnitVector;

		private Rigidbody2D rb;
    
    private void OnTriggerEnter2D(Collider2D other)

    {

      if (other.tag == "Projectile" || other.tag == "Interactive tile" || other.tag == "SquareGrass")

      {

          rb = other.gameObject.GetComponent<Rigidbody2D>();

 
				  forceDirectionUnitVector = (other.gameObject.transform.position - transform.position).normalized;

          // Zeroing first makes the outgoing motion independent of how the body arrived.
          rb.velocity = Vector3.zero;
					rb.AddForce(new Vector3(forceDirectionUnitVector.x * forceApplied, forceDirectionUnitVector.y * forceApplied));


       
      }
			else if(other.tag == "BigGrassWheel")
			{

          rb = other.gameObject.GetComponent<Rigidbody2D>();

 
				  forceDirectionUnitVector = (other.gameObject.transform.position - transform.position).normalized;

          rb.velocity = Vector3.zero;
					rb.AddForce(new Vector3(forceDirectionUnitVector.x* forceApplied * 5, forceDirectionUnitVector.y * forceApplied * 5));
			}
    }
}
