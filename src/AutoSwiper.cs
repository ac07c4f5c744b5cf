/*
 * Animates a hand swiping across the board in a repeating loop while a line trails behind it. Play
 * turns a fixed grid cell and a point four grid units away in the chosen direction into world
 * positions, then BeginMove tweens the hand between them. iTween calls TweenSwipeUpdate each frame
 * to stretch the line, and MoveEnd at the end. MoveEnd and HideHand chain through Invoke back into
 * BeginMove, so the loop keeps going until Stop removes the tween and cancels pending invokes.
 */
using UnityEngine;

public class AutoSwiper : HandController
{
	public LineRenderer swipeLine;
	public SpriteRenderer handRenderer;
	public Direction direction;
	private float delayHand = 0.2f;

	protected Vector3 fromW;
	protected Vector3 toW;
	protected float velocity = 10;

	#region implemented abstract members of HandController
	
	public override void Play ()
	{
		Vector2 vectorNeighbor = Constant.GRID_MOVEMENT_BY_DIRECTIONS [(int)direction];
		Vector2 fromGrid = new Vector2 (5,3);
		// Dividing by the magnitude makes the swipe four grid units long whatever the neighbor
		// vector's length; a vector of (0,1), for example, gives toGrid (5,7).
		Vector2 toGrid = fromGrid + vectorNeighbor * 4 / vectorNeighbor.magnitude; 
		this.fromW = MonoSingleton<GameBoard>.Instance.GridPosToWorldPos (fromGrid);
		this.toW = MonoSingleton<GameBoard>.Instance.GridPosToWorldPos (toGrid);
		this.BeginMove ();
	}
	
	public override void Stop()
	{
		// Removing the iTween component stops the hand mid-move; CancelInvoke drops a hide or
		// restart that is already scheduled.
		if (this.gameObject.GetComponent<iTween> () != null) {
			GameObject.Destroy (this.gameObject.GetComponent<iTween> ());
			
		}
		CancelInvoke ();
	}
	
	#endregion

	protected void BeginMove ()
	{
		// Both ends start at fromW, so the line starts with zero length and then follows the hand
		// as TweenSwipeUpdate moves end 1.
		swipeLine.SetPosition (0, fromW);
		swipeLine.SetPosition (1, fromW);
		swipeLine.enabled = true;
		handRenderer.enabled = true;

		// Duration is distance over velocity, so a world distance of 4 at velocity 10 takes 0.4 s,
		// after the 0.4 s delay.
		float distance = (fromW - toW).magnitude;
		this.transform.localPosition = fromW;
		iTween.MoveTo (gameObject, iTween.Hash(
			"delay", 0.4f, 
			"time", distance/velocity  ,
			"easetype", iTween.EaseType.easeInOutSine, 
			"position", toW,
			
			"onupdate", "TweenSwipeUpdate",						
			"oncomplete", "MoveEnd")
		);
	}

	private void TweenSwipeUpdate(){
		swipeLine.SetPosition (1, transform.position);

	}
	private void MoveEnd(){
		// The hand stays visible for delayHand (0.2 s) after stopping, then HideHand waits 1 s
		// more before BeginMove restarts from fromW.
		Invoke ("HideHand", delayHand);
	}
	private void HideHand(){
		handRenderer.enabled = false;
		swipeLine.enabled = false;
		Invoke ("BeginMove", 1);
	}

	/// <summary>
	/// Hide only turns off the renderers and the object; the tutorial's EndStep calls Stop first
	/// when the object is active.
	/// </summary>
	public override void Hide()
	{
		this.handRenderer.enabled = false;
		this.swipeLine.enabled = false;
		this.gameObject.SetActive (false);
	}
}
