/*
 * Collects the coin when a projectile or YellowMetalCircle enters it, spawning pickupPS at the
 * coin's position and deactivating the coin instead of destroying it.
 */
using UnityEngine;



public class CoinScript : MonoBehaviour

{

    public GameObject pickupPS;





   

    private void OnTriggerEnter2D(Collider2D other) {

        if (other.tag == "Projectile" || other.tag =="YellowMetalCircle")

        {
            Instantiate(pickupPS, transform.position, Quaternion.identity);
            gameObject.SetActive(false);

        }

      
    }



}
