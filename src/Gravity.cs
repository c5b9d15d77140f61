/*
 * Pulls nearby rigid bodies toward this object each physics step, with a force that shrinks as
 * distance grows. Other scripts can switch it off or invert it. When isAttachedToGoalGameObejct is
 * set, a body within 0.3 units has its velocity zeroed and gravityScale set to 0.
 */
using UnityEngine;

public class Gravity : MonoBehaviour
{

    public float pullRadius = 1.3f;
    public float gravitationalPull = 5000f;
    public float maxRadius = 1.3f;
    public float distanceMultiplier = 1f;
    public float minDistance = 0.4f;

    public bool isAttachedToGoalGameObejct;

    float maxRadius2;

    public LayerMask layersToPull;
    Collider2D[] colliders;

    bool enableGravity = true;
    float pullBeforeInversion;
    void Awake()
    {
        // The squared radius is cached so the range check needs no square root.
        maxRadius2 = maxRadius * maxRadius;
    }

    void FixedUpdate()
    {

      if (enableGravity)

      {

        // Candidates come from a circle of pullRadius on layersToPull; bodies without a
        // Rigidbody2D or beyond maxRadius are skipped.
        colliders = Physics2D.OverlapCircleAll(transform.position, pullRadius, layersToPull);

        foreach (Collider2D item in colliders)
        {
            Rigidbody2D rb = item.GetComponent<Rigidbody2D>();

            if (rb == null)
            {
                continue;
            }
            Vector3 forceDirection = transform.position - item.transform.position;

            if (forceDirection.sqrMagnitude > maxRadius2)
            {
                continue;
            }

            // The divisor grows with squared distance, and the +1 keeps it above zero at the
            // centre; with the defaults, a body 1 unit away gets 5000 / 2 = 2500, then scaled by
            // mass and the fixed step.
            float force = forceDirection.sqrMagnitude * distanceMultiplier + 1;

            if(isAttachedToGoalGameObejct)
            {
              if(forceDirection.magnitude < 0.3)
              {
                  rb.velocity = Vector3.zero;
                  rb.gravityScale = 0.0f;
              }
            }

            rb.AddForce(forceDirection.normalized * (gravitationalPull / force) * rb.mass * Time.fixedDeltaTime);
            
        }

      }

        
    }

    public void EnableDisableGravity(bool choice)
    {

      enableGravity = choice;
    }

    public void InverteGravity()

    {

     
      // Any negative result is set to -100, a weak fixed push; inverting again gives back the
      // pull it had.
      gravitationalPull *= -1.0f;

      if(gravitationalPull < 0)

      {

        // Starting at 5000, the first call stores 5000 and pushes at -100; the second flips -100
        // to 100 and then restores 5000.
        pullBeforeInversion = -gravitationalPull;
        gravitationalPull = -100f;
      }
      else if(pullBeforeInversion != 0)
      {
        gravitationalPull = pullBeforeInversion;
      }


    }
}
