/*
 * Pushes rb with force once every waitInterval seconds. Update starts a coroutine only while done
 * is true, and the coroutine applies the force, waits, then sets done again, so only one cycle
 * runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddForceInIntervals : MonoBehaviour
{

    public float waitInterval;
    public Rigidbody2D rb;
    public Vector2 force;
    bool done = true;

    void Update()

    {
        if(done)
        {
            done = false;

            StartCoroutine(IntervalsBetweenImpulses());
        }

    }

    IEnumerator IntervalsBetweenImpulses()

    {
        rb.AddForce(force);


        yield return new WaitForSeconds(waitInterval);

        done = true;

    }

}
