/*
 * Stretches an arm sprite from a start point to a target while moving a hand along the same line,
 * then pulls both back. Attack stores the start, duration and final scale, and Back reuses the
 * start and duration, so Attack must run before Back on the same object. When the outward move
 * ends, FinishAttack runs the Attack callback. When the return move ends, Finish runs the Back
 * callback and then deactivates the object.
 */
using UnityEngine;

public class AnimLuffyAttack : MonoBehaviour {

	public Transform _hand;
	public Transform _arm;
	public SpriteRenderer _armLuffy;
	public float widthArm;

	private Vector3 _from;
	private Vector3 _target;
	private float _time;
	private float _scaleX;

	private System.Action _FinishAttack;

	public float delay;

	// Use this for initialization
	void Start () {
		widthArm = 	_armLuffy.sprite.bounds.size.y;
	}

	public iTween.EaseType easeType = iTween.EaseType.easeInOutCubic;
	/// <summary>
	/// Turns the hand and arm toward the target; the angle is set, not added, so the object can
	/// attack again.
	/// </summary>
	public void Attack(Vector3 from, Vector3 target, float time,System.Action callBack)
	{
		this._FinishAttack = callBack;
		// The width is read again on each attack from the sprite's x size, which is the length
		// that the x scale stretches.
		widthArm = _armLuffy.sprite.bounds.size.x;
		_hand.localPosition = from;
		_arm.localPosition = from;
		Vector3 dis = target - from;
		// Atan2 gives the angle of the vector from start to target; from (0,0) to (0,3) yields 90
		// degrees, so the hand and arm both point up.
		float angle = Mathf.Atan2(dis.y, dis.x) * Mathf.Rad2Deg;
		_hand.localEulerAngles = new Vector3(0, 0, angle);
		_arm.localEulerAngles = new Vector3(0, 0, angle);

		Debug.Log ("Angle = " + angle);

		iTween.MoveTo(_hand.gameObject, iTween.Hash ("position", target,"easetype",easeType,"islocal",true, "time", time, "oncomplete", "FinishAttack", "oncompletetarget", this.gameObject));

		Vector3 midPoint = (from + target)/2;

		// The x scale is the distance over the sprite width, so a sprite 1 unit wide reaching 3
		// units away ends at scale 3; a zero width yields scale 0 instead of a division by zero.
		float distance = (float)System.Math.Sqrt((target - from).sqrMagnitude);
		float scale;
		if (widthArm != 0)
			scale = distance / widthArm;
		else
			scale = 0;

		Debug.Log ("Width Arm = " + widthArm + "  distance = " + distance + "  scale = " + scale);
		// Starting at x scale 0 makes the arm grow from nothing to full length with the same time
		// and ease as the hand.
		_arm.localScale = new Vector3(0,_arm.localScale.y,_arm.localScale.z);
		iTween.ScaleTo(_arm.gameObject, iTween.Hash ("x", scale,"easetype",easeType,"islocal",true, "time", time));

		this._from = from;
		this._target = target;
		this._time = time;
		this._scaleX = scale;
	}

	void FinishAttack()
	{
		if (_FinishAttack != null)
			_FinishAttack();
	}

	System.Action _FinishBack;
	public void Back(System.Action callBack)
	{
		_FinishBack = callBack;
		Debug.Log ("Back ");
		// The return is linear, takes half the outward time, starts after the delay, and shrinks
		// the arm to 0.1 rather than 0.
		iTween.MoveTo(_hand.gameObject, iTween.Hash ("delay",delay, "position", _from, "easetype", iTween.EaseType.linear,"islocal",true,  "time", _time/2, "oncomplete", "Finish", "oncompletetarget", this.gameObject));
		iTween.ScaleTo(_arm.gameObject, iTween.Hash ("delay",delay,"x", 0.1,"easetype", iTween.EaseType.linear,"islocal",true,  "time", _time/2));
	}
	
	void Finish()
	{
		if (_FinishBack != null)
			_FinishBack();
		this.gameObject.SetActive(false);
	}
}
