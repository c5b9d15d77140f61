/*
 * Bullet that disappears on hitting the listed tags, bursting 20 particles from one shared deathPS
 * moved to its position. On hitting the ball or the listed tiles, it also scales that body's
 * velocity by percentageOfSlowDown.
 */
using UnityEngine;

public class YellowFlowerBullet : MonoBehaviour
{
    public float percentageOfSlowDown;
    public ParticleSystem deathPS;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Projectile" || other.tag == "Interactive tile" || other.tag == "SquareGrass")
        {
            deathPS.transform.position = transform.position;
            deathPS.Emit(20);
            gameObject.SetActive(false);
            other.gameObject.GetComponent<Rigidbody2D>().velocity = other.gameObject.GetComponent<Rigidbody2D>().velocity * percentageOfSlowDown;
        }

        if(other.tag == "Movable platform" || other.tag == "MetalBall" || other.tag == "floor" || other.tag == "Enemy")
        {
            deathPS.transform.position = transform.position;
            deathPS.Emit(20);
            gameObject.SetActive(false);
        }
    }
}
