using UnityEngine;

/// <summary>
/// Draws a rope from this object to the metal ball.
/// </summary>
public class Pendulum : MonoBehaviour {

    private LineRenderer lineRenderer;
    public GameObject metalBall;

    // Use this for initialization
    void Start () {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, metalBall.transform.position);
    }
	
	// Update is called once per frame
	void Update () {
        // Only the ball end is updated, so the anchor must not move after Start.
        lineRenderer.SetPosition(1, metalBall.transform.position);
    }
}
