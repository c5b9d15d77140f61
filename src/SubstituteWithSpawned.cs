/*
 * Swaps one object for another in two steps. The ball first touches the child spawner, whose flag
 * makes Update hide it. Later, when the ball leaves this object's trigger while the spawner is
 * hidden, objectToSpawn is shown. This object's collider is then turned off so the swap happens
 * once.
 */
using UnityEngine;

public class SubstituteWithSpawned : MonoBehaviour
{
    public GameObject objectSpawner;
    private SubstituteWithSpawnedChild script;
    public GameObject objectToSpawn;
    private SpriteRenderer objectToSpawnSR;

    // Start is called before the first frame update
    void Start()
    {
        script = objectSpawner.GetComponent<SubstituteWithSpawnedChild>();
    }

    // Update is called once per frame
    void Update()
    {
        if (objectSpawner.activeSelf == true)
        {
            if (script.collidedWithBall == true)
            {
                objectSpawner.SetActive(false);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Projectile")
        {
            if(objectSpawner.activeSelf == false)
            {
                objectToSpawn.SetActive(true);
                GetComponent<Collider2D>().enabled = false;
            }
        }
    }
}
