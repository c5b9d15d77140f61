/*
 * Switches this object between solid and faded while turning its collider on and off, so it is
 * passable only part of the time. Start sets the first state from startEnabled and launches one
 * endless coroutine. The coroutine reads the collider's enabled flag to choose the next phase.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class Blink : MonoBehaviour

{

    SpriteRenderer spriteRenderer;

    Collider2D thisCollider;



    public float blinkTime;

    public float blinkTime2;

    public bool startEnabled;
    void Start()

    {

        spriteRenderer = GetComponent<SpriteRenderer>();

        thisCollider = GetComponent<Collider2D>();

        if(startEnabled)

        {

            // Only alpha changes; the sprite's RGB tint is kept.
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1);

            thisCollider.enabled = true;

        }

        else

        {

            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0.2f);

            thisCollider.enabled = false;

        }

        StartCoroutine(BlinkSpriteRenderer(blinkTime));

    }



    /// <summary>
    /// Solid phase waits blinkTime, fades to alpha 0.2 and disables the collider, then also waits
    /// blinkTime2; faded phase waits blinkTime and restores alpha 1. With blinkTime 1 and
    /// blinkTime2 0.5 the object is solid 1 s and faded 1.5 s.
    /// </summary>
    private IEnumerator BlinkSpriteRenderer(float blinkTime)

    {

        while (true)

        {

            if (thisCollider.enabled)

            {

                yield return new WaitForSeconds(blinkTime);

                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0.2f);

                thisCollider.enabled = false;

                yield return new WaitForSeconds(blinkTime2);
            }

            else

            {

                yield return new WaitForSeconds(blinkTime);

                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1);

                thisCollider.enabled = true;


            }







        }



    }
}
