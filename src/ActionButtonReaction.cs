/*
 * Toggles this object's ObjectConstantRotation from an ActionButton elsewhere in the scene. Start
 * sets the rotation's first enabled state from initialScriptEnabled. Each frame that the button's
 * buttonPressed is true, an object tagged SOSG stops rotating and one tagged woodPlatform starts.
 */
using UnityEngine;

public class ActionButtonReaction : MonoBehaviour
{
    public GameObject actionButton;

    ActionButton actionButtonScript;
    ObjectConstantRotation objConstantRotationScript;

    public bool initialScriptEnabled;



    void Start()
    {
        actionButtonScript = actionButton.GetComponent<ActionButton>();

        if (GetComponent<ObjectConstantRotation>() != null)
        {
          objConstantRotationScript = GetComponent<ObjectConstantRotation>();

          if (initialScriptEnabled)
          {
            objConstantRotationScript.enabled = true;
          }
          else
          {
            objConstantRotationScript.enabled = false;
          }
        }

    }

    // Update is called once per frame
    void Update()
    {

        // buttonPressed stays true through the whole slide-down, so these changes repeat on every
        // frame of it; actionButtonScript is cached in Start, which must have run first.
        if(actionButtonScript.buttonPressed)


        {
          
          if(gameObject.tag == "SOSG")
          {
              GetComponent<ObjectConstantRotation>().enabled = false;
          }

          if(gameObject.tag == "woodPlatform")
          {

            // Uses the reference cached in Start, which stays null if the object had no
            // ObjectConstantRotation then.
            objConstantRotationScript.enabled = true;

          }


        }


    }



}
