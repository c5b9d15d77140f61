/*
 * Pulses the object's uniform scale between minScale and maxScale at scaleSpeed units per second,
 * using initialScale as the running current scale rather than a fixed start value.
 */
using UnityEngine;

public class ScaleChanger : MonoBehaviour
{
    public float initialScale;
    public float minScale;
    public float maxScale;
    public float scaleSpeed;

    private bool grow = false;
    // Update is called once per frame
    void Update()
    {
        if (grow == false)
        {
            initialScale -= scaleSpeed * Time.deltaTime;
        }
        else
        {
            initialScale += scaleSpeed * Time.deltaTime;
        }

        // The direction flips after the step, so the scale can pass a limit by up to one frame's
        // step before turning.
        if(initialScale <= minScale)
        {
            grow = true;
        }

        if (initialScale >= maxScale)
        {
            grow = false;
        }

        transform.localScale = new Vector3(initialScale, initialScale, initialScale);
    }
}
