/*
 * UI button handler that gives up the current shot by calling NextLife on the Projectile-tagged
 * object's SlingShotCapable, which is looked up once in Start.
 */
using UnityEngine;

public class RepositionBallButton : MonoBehaviour
{
    SlingShotCapable slingShotCapableScript;

    private void Start()
    {
        if(GameObject.FindGameObjectWithTag("Projectile") != null)
        {
            slingShotCapableScript = GameObject.FindGameObjectWithTag("Projectile").GetComponent<SlingShotCapable>();
        }
    }

    public void GoToTheNextTry()
    {
        slingShotCapableScript.NextLife();
    }

   
}
