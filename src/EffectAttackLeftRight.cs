/*
 * Fires two cannon shots sideways from a ship and damages what each shot reaches. CalcTarget
 * stores the ship's cell and asks the board for a target three steps away on each side. Fire moves
 * each bullet in a straight line at CANNON_VELOCITY and, by method name, schedules
 * OnFireCompleted0 or OnFireCompleted1 for when that bullet lands. Each landing goes through
 * OnCheckDamage, which counts finished shots; after the last one it calls OnFireCompleted and asks
 * the board to check the match result. Setting testFire fires once with no callback.
 */
using UnityEngine;

public class EffectAttackLeftRight : EffectAttack {
	public Vector2 from = new Vector2(0,0);
	public Vector2 to_right = new Vector2(0,3);
	public Vector2 to_left = new Vector2(0,3);

	public Transform left;
	public Transform right;
	public bool testFire;

	private int fireCount;
	private int fireCountCompleted;
	private System.Action _OnFireCompleted;

	public override void CalcTarget(TileRenderer tileCtrl)
	{
		Direction moveDirection = tileCtrl.nextMoveDirection;
		
		// Ship attack left/right
		from = new Vector2 (tileCtrl.x, tileCtrl.y);
		// Adding 6 or 2 on the eight-direction index turns two steps either way; direction 0 gives
		// 6 for the right target and 2 for the left.
		int directionIdx = ((int)moveDirection + 6) % 8;
		
		to_right = MonoSingleton<GameBoard>.Instance.CalcTarget (tileCtrl, directionIdx, 3);
		Debug.Log (to_right);

		directionIdx = ((int)moveDirection + 2) % 8;
		to_left = MonoSingleton<GameBoard>.Instance.CalcTarget (tileCtrl, directionIdx, 3);
		Debug.Log (to_left);
	}

	private float CANNON_VELOCITY = 10f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (testFire) {
			testFire = false;
			this.Fire (null);
		}
	}

	public override void Fire(System.Action callback)
	{
		Vector3 fromPos = MonoSingleton<GameBoard>.Instance.GridPosToLocalWorldPos(from);

		_OnFireCompleted = callback;
		
		transform.localPosition = Vector3.zero;
		fireCount = 0;
		fireCountCompleted = 0;
		// Index 0 is the left shot and index 1 the right, matching the OnFireCompleted0 and
		// OnFireCompleted1 names.
		float[] dureFire = new float[2];
		Transform[] bullets = new Transform[]{left, right};
		Vector2[] allDestination = new Vector2[]{to_left, to_right};

		for(int i=0;i<allDestination.Length; i++) {
			Vector2 des = allDestination[i];
			if(des.x >= 0) {
				fireCount++;
				// Flight time is grid distance over speed: a target 3 cells away at speed 10 lands
				// after 0.3 s.
				dureFire[i] = (float)System.Math.Sqrt ((allDestination [i] - from).sqrMagnitude) / CANNON_VELOCITY;
				Vector3 toPos = MonoSingleton<GameBoard>.Instance.GridPosToLocalWorldPos(allDestination[i]);
				toPos.z = 0;
				
				bullets [i].localPosition = fromPos;
				
				iTween.MoveTo (bullets [i].gameObject, iTween.Hash ("time", dureFire [i], "easetype", iTween.EaseType.linear, "islocal", true, "position", toPos));
				// Invoke builds the method name from the index, so OnFireCompleted0 and
				// OnFireCompleted1 below must keep these names.
				Invoke ("OnFireCompleted"+i.ToString(), dureFire [i]);
			}
			else {
				bullets[i].gameObject.SetActive(false);
			}
		}
		// With no valid target on either side, the effect still ends and runs the callback after
		// 0.1 s.
		if (fireCount == 0) {
			Invoke("OnFireCompleted", 0.1f);
		}
	}

	public void OnFireCompleted0(){
		OnCheckDamage (0);
	}
	
	public void OnFireCompleted1(){
		OnCheckDamage (1);
	}

	public void OnCheckDamage(int i)
	{
		Transform[] bullets = new Transform[]{left, right};
		bullets[i].gameObject.SetActive (false);

		Vector2[] allDestination = new Vector2[]{to_left, to_right};
		Vector2 des = allDestination[i];
		if (des.x >= 0) {
			TileInfo tileInfo = MonoSingleton<GameBoard>.Instance.GetTile (des);
			if (tileInfo.lstRenderers.Count == 1) 
			{
				TileRenderer tileRender = tileInfo.lstRenderers[0];
				if (!GameBoard.IsEndState(tileRender.state)) 
				{
					Debug.Log ("Fire finish");
					tileRender.GetComponent<ShipAIController>().BeginDamage();
				}
			}
		}

		fireCountCompleted++;
		// fireCount counts only the shots actually fired, so when one side is skipped, the other
		// shot alone ends the effect.
		if (fireCountCompleted >= fireCount) {
			OnFireCompleted ();
			MonoSingleton<GameBoard>.Instance.CheckMatchResult();
		}
	}

	public void OnFireCompleted()
	{
		Debug.Log ("OnFireCompleted");
		if (_OnFireCompleted != null) {
			_OnFireCompleted ();
		}
		Destroy (this.gameObject);
	}
}
