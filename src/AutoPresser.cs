/*
 * Loops a pressing gesture: Play sets a path from targetPress to a point 0.05 left and down, and
 * BeginMove tweens there with iTween. MoveEnd waits delayHand before HideHand hides the renderer,
 * and BeginMove runs again one second later. Stop removes the tween and cancels pending Invokes,
 * which ends the cycle.
 */
using UnityEngine;

public class AutoPresser : HandController
{
    public Vector3 targetPress;
    protected Vector3 fromW;
    protected Vector3 toW;
    public Renderer handRenderer;
    protected float velocity = 5f;

    private float delayHand = 0.2f;
	
    public override void Play(){
        fromW = targetPress;
        toW = targetPress + new Vector3(-0.05f,-0.05f,0f);
        velocity = 50f;
        handRenderer = GetComponentInChildren<Renderer>();
        BeginMove();
    }
	
    public override void Stop(){
        if (gameObject.GetComponent<iTween>() != null) {
            Destroy(gameObject.GetComponent<iTween>());
        }
        CancelInvoke();
    }

    protected void BeginMove(){
        handRenderer.enabled = true;
        float distance = (fromW - toW).magnitude;

        transform.localPosition = fromW;
        // The duration is distance over velocity, about 0.0707 / 50 ≈ 0.0014 seconds.
        iTween.MoveTo(gameObject, iTween.Hash("time", distance / velocity, "easetype", iTween.EaseType.easeInOutSine, "position", toW, "oncomplete", "MoveEnd"));
    }
    private void MoveEnd(){
        Invoke("HideHand", delayHand);
    }
    private void HideHand(){
        handRenderer.enabled = false;
        Invoke("BeginMove", 1f);
    }

    public override void Hide(){
        gameObject.SetActive(false);
    }
}
