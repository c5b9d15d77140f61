/*
 * When the ball hits this object, it becomes a dynamic body detached from its parent, so it falls
 * freely, and its sprite colour changes.
 */
using UnityEngine;

public class UndoIsKinematic : MonoBehaviour
{
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Projectile")
        {
            rb.isKinematic = false;
            gameObject.transform.parent = null;
            GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
        }
    }
}
