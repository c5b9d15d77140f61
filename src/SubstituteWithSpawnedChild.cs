/*
 * Marks that the ball reached this spawner and shows a pickup effect; the flag is never cleared,
 * and SubstituteWithSpawned reads it.
 */
using UnityEngine;

public class SubstituteWithSpawnedChild : MonoBehaviour
{
    public bool collidedWithBall = false;
    public GameObject pickupPS;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Projectile")
        {
            Instantiate(pickupPS, transform.position, Quaternion.identity);
            collidedWithBall = true;
        }
    }
}
