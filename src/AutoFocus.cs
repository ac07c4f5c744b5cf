/*
 * Makes the object pulse in size at a fixed spot: Play places it at targetFocus and restarts at
 * scale 1, then each frame Update grows or shrinks it, reversing direction whenever it leaves the
 * scaleFrom to scaleTo range.
 */
using UnityEngine;

public class AutoFocus : HandController
{
    public Vector3 targetFocus;
    public float scaleFrom = 1.0f;
    public float scaleTo = 2.0f;
    public float scaleVelocity = 3.0f;
	private float currentScale;
    private bool running = true;

    public override void Play()
    {
        running = true;
        currentScale = 1f;
        transform.position = targetFocus;
    }
	
    public override void Stop(){
        running = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (running) {
            if (currentScale > scaleTo)
            {
                // Only the sign flips, so scale can overshoot a bound by one frame's step before
                // turning back.
                scaleVelocity = -Mathf.Abs(scaleVelocity);
            }
            else if (currentScale < scaleFrom)
            {
                scaleVelocity = Mathf.Abs(scaleVelocity);
            }
            currentScale += Time.deltaTime * scaleVelocity;
            transform.localScale = new Vector3(currentScale, currentScale);
        }
    }
    public override void Hide(){
        gameObject.SetActive(false);
    }
}
