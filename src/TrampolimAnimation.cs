/*
 * Bobs the trampoline's height between minScaleY and maxScaleY by growingSpeed per physics step.
 * The next value is checked before it is applied, so a limit is never passed. The step that flips
 * direction leaves the scale unchanged, so 0.3 to 0.4 at 0.01 takes about ten steps.
 */
using UnityEngine;

public class TrampolimAnimation : MonoBehaviour
{
    private float newYScale;
    public float maxScaleY = 0.4f;
    public float minScaleY = 0.3f;
    private bool growing = true;
    public float growingSpeed = 0.01f;

    private void FixedUpdate()
    {
        if(growing == true)
        {
            newYScale = transform.localScale.y + growingSpeed;
            if (newYScale <= maxScaleY)
            {
                transform.localScale = new Vector3(transform.localScale.x, newYScale, transform.localScale.z);
            }
            else
            {
                growing = false;
            }
        }
        else
        {
            newYScale = transform.localScale.y - growingSpeed;
            if (newYScale >= minScaleY)
            {
                transform.localScale = new Vector3(transform.localScale.x, newYScale, transform.localScale.z);
            }
            else
            {
                growing = true;
            }
        }
    }
}
