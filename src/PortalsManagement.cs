/*
 * While enteredBluePortal is set, it calls InverteGravity on the red portal's Gravity every frame.
 * Otherwise, while enteredRedPortal is set, it calls it on the blue portal's. Blue wins when both
 * flags are set.
 */
using UnityEngine;

public class PortalsManagement : MonoBehaviour
{
    public GameObject bluePortal;
    public GameObject redPortal;

    public bool enteredRedPortal;
    public bool enteredBluePortal;

    private Gravity redPortalGravityScript;
    private Gravity bluePortalGravityScript;

    // Use this for initialization
    private void Start()
    {
        redPortalGravityScript = redPortal.GetComponent<Gravity>();
        bluePortalGravityScript = bluePortal.GetComponent<Gravity>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (enteredBluePortal)
        {
            redPortalGravityScript.InverteGravity();
        }
        else if (enteredRedPortal)
        {
            bluePortalGravityScript.InverteGravity();
        }
    }
}
