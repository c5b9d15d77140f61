/*
 * Fires pooled bullets. After initialWaitTime, every intervalTime it activates the first inactive
 * object in objectsToSpawn at the shooter's position and sends it along transform.up at
 * bulletSpeed. Each frame, any object outside the inclusive rectangle from minLimits to maxLimits
 * is stopped and deactivated, so it can be fired again.
 */
using System.Collections;
using UnityEngine;

public class Shooter : MonoBehaviour
{
    public GameObject[] objectsToSpawn;
    public float initialWaitTime;
    public float intervalTime;
    public Vector2 minLimits;
    public Vector2 maxLimits;
    public float bulletSpeed;

    bool startShooting = false;

    bool readyToShoot = true;

    void Update()
    {
        if (startShooting == false)
        {
            // Every frame before startShooting is set starts another wait; the first to finish
            // sets the flag, initialWaitTime after the first frame.
            StartCoroutine(WaitBeforeStartShooting());
        }
        else
        {
            if (readyToShoot)
            {
                // Cleared before starting Shoot and set back only after waitTime, so at most one
                // shot is fired per interval.
                readyToShoot = false;
                StartCoroutine(Shoot(intervalTime));
            }

            for (int i = 0; i < objectsToSpawn.Length; i++)
            {
                if (objectsToSpawn[i].transform.position.x >= minLimits.x && objectsToSpawn[i].transform.position.x <= maxLimits.x && objectsToSpawn[i].transform.position.y >= minLimits.y && objectsToSpawn[i].transform.position.y <= maxLimits.y)
                {
                    continue;
                }
                else
                {
                    // Stopping the body first means a reused bullet only ever moves with the
                    // velocity Shoot gives it.
                    objectsToSpawn[i].GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                    objectsToSpawn[i].SetActive(false);
                }

            }
        }
    }

    IEnumerator Shoot(float waitTime)
    {
        for (int i = 0; i < objectsToSpawn.Length; i++)
        {
            // If every pooled object is active, no bullet is fired this interval, but the wait
            // below still runs.
            if (objectsToSpawn[i].activeSelf == false)
            {
                objectsToSpawn[i].transform.position = transform.position;
                objectsToSpawn[i].SetActive(true);
                objectsToSpawn[i].GetComponent<Rigidbody2D>().velocity = transform.up * bulletSpeed;
                break;
            }
        }

        yield return new WaitForSeconds(waitTime);
        readyToShoot = true;
    }

    IEnumerator WaitBeforeStartShooting()
    {
        yield return new WaitForSeconds(initialWaitTime);
        startShooting = true;
    }
}
