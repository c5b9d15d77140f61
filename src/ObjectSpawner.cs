/*
 * Spawns copies of gameobjects[gameObjectToSpawnIndex], one at a time, each after a random delay
 * between minTime and maxTime. isSpawning blocks a new coroutine until the previous one has
 * created its object. With spawnObjectsRandomX it spawns without limit at a random x between minX
 * and maxX, at this object's y and z. Otherwise it spawns at this object's position,
 * numberOfObjectsToSpawn times, or without limit when infiniteInstantiation is set.
 */
using UnityEngine;
using System.Collections;

public class ObjectSpawner : MonoBehaviour
{
    public float minTime = 5.0f;
    public float maxTime = 15.0f;

    private bool isSpawning;

    public GameObject[] gameobjects;
    public int gameObjectToSpawnIndex;

    public int numberOfObjectsToSpawn;
    private int countNSpawnedObjects;
    public bool infiniteInstantiation;

    public bool spawnObjectsRandomX;
    public float maxX;
    public float minX;
    private Vector3 randomSpawnPosition;

    private IEnumerator SpawnObject(int index, float seconds, Vector3 spawnPosition)
    {
        yield return new WaitForSeconds(seconds);
        Instantiate(gameobjects[index], spawnPosition, transform.rotation);

        isSpawning = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (spawnObjectsRandomX == true && isSpawning == false)
        {
            randomSpawnPosition = new Vector3(Random.Range(minX, maxX), transform.position.y, transform.position.z);

            isSpawning = true;
            StartCoroutine(SpawnObject(gameObjectToSpawnIndex, Random.Range(minTime, maxTime), randomSpawnPosition));
        }
        else if (spawnObjectsRandomX == false && infiniteInstantiation == false && countNSpawnedObjects < numberOfObjectsToSpawn && isSpawning == false)
        {
            // The count goes up when the wait starts, not when the object appears, so the cap
            // counts started coroutines.
            countNSpawnedObjects += 1;

            isSpawning = true;
            StartCoroutine(SpawnObject(gameObjectToSpawnIndex, Random.Range(minTime, maxTime), transform.position));
        }
        else if (infiniteInstantiation == true && spawnObjectsRandomX == false && isSpawning == false)
        {
            countNSpawnedObjects += 1;

            isSpawning = true;
            StartCoroutine(SpawnObject(gameObjectToSpawnIndex, Random.Range(minTime, maxTime), this.transform.position));
        }
    }
}
