/*
 * Single-use pickup. When one of the listed tagged bodies enters it, it spawns an effect, scales
 * that body's velocity by slowByPercentage and deactivates itself.
 */
using UnityEngine;

public class SlowDownBall : MonoBehaviour
{
    public float slowByPercentage;
    private Rigidbody2D affectedGameObjectRb;

    public GameObject pickupPS;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Projectile" || other.tag == "Interactive tile" || other.tag == "SquareGrass" || other.tag == "BigGrassWheel")
        {
            Instantiate(pickupPS, transform.position, Quaternion.identity);
            affectedGameObjectRb = other.gameObject.GetComponent<Rigidbody2D>();
            // slowByPercentage is a factor, not a percent: 0.5 turns a velocity of (4, 2) into (2,
            // 1).
            affectedGameObjectRb.velocity = new Vector2(affectedGameObjectRb.velocity.x * slowByPercentage, affectedGameObjectRb.velocity.y * slowByPercentage);
            gameObject.SetActive(false);
        }
    }
}
