/*
 * Plays a stretching-arm attack from a ship to cells three steps away on its left and right, and
 * damages enemies there. CalcTarget picks the two targets the same way EffectAttackLeftRight does.
 * Fire puts the hat at the ship, starts an AnimLuffyAttack for each valid side, and schedules a
 * damage check by name for when each arm arrives. Once every started arm has arrived, FinishAttack
 * sends both arms back. Their Back callbacks count returns; when fireCount arms have returned,
 * OnFireCompleted runs the callback and destroys this object.
 */
using UnityEngine;

public class LuffyAttack : EffectAttack {
	public Vector2 from = new Vector2(0,0);
	public Vector2 to_right = new Vector2(0,3);
	public Vector2 to_left = new Vector2(0,3);
	
	public AnimLuffyAttack left;
	public AnimLuffyAttack right;

	public float HAND_VELOCITY = 10f;

	private int fireCount;
	private int fireCountCompleted;
	private int fireDisable;

	public Transform luffyHat;

	private int finishAttack;
	private System.Action _OnFireCompleted;

	// Use this for initialization
	void Start () {
	
	}


	public override void CalcTarget(TileRenderer tileCtrl)
	{
		Direction moveDirection = tileCtrl.nextMoveDirection;
		
		// Ship attack left/right
		from = new Vector2 (tileCtrl.x, tileCtrl.y);
		int directionIdx = ((int)moveDirection + 6) % 8;
		
		to_right = MonoSingleton<GameBoard>.Instance.CalcTarget (tileCtrl, directionIdx, 3);
		Debug.Log (to_right);
		
		directionIdx = ((int)moveDirection + 2) % 8;
		to_left = MonoSingleton<GameBoard>.Instance.CalcTarget (tileCtrl, directionIdx, 3);
		Debug.Log (to_left);
	}
	public override void Fire(System.Action callback)
	{
		Vector3 fromPos = MonoSingleton<GameBoard>.Instance.GridPosToLocalWorldPos(from);
		
		luffyHat.localPosition = fromPos;

		_OnFireCompleted = callback;

		transform.localPosition = Vector3.zero;
		fireCount = 0;
		fireCountCompleted = 0;
		float[] dureFire = new float[2];
		AnimLuffyAttack[] bullets = new AnimLuffyAttack[]{left, right};
		Vector2[] allDestination = new Vector2[]{to_left, to_right};
		
		for(int i=0;i<allDestination.Length; i++) {
			Vector2 des = allDestination[i];
			if(des.x >= 0) {
				fireCount++;
				float disFire = (float)System.Math.Sqrt ((allDestination [i] - from).sqrMagnitude);
				// Travel time is distance over HAND_VELOCITY: 3 cells at speed 10 gives 0.3 s. The
				// same time drives the arm animation and the scheduled damage check.
				dureFire [i] = disFire / HAND_VELOCITY;
				Vector3 toPos = MonoSingleton<GameBoard>.Instance.GridPosToLocalWorldPos(allDestination[i]);
				toPos.z = 0;
				
				// The arm's callback counts arrivals; only when all fired arms have arrived do the
				// arms start back together.
				bullets[i].Attack(fromPos, toPos, dureFire[i], delegate() {
					fireCountCompleted++;
					if(fireCountCompleted >= fireCount)
					{
						FinishAttack();
					}
				});

				Invoke ("OnFireCompleted"+i.ToString(), dureFire [i]);
			}
			else {
				// A side with no target is hidden; once both sides are hidden, the attack ends at
				// once with no animation.
				bullets[i].gameObject.SetActive(false);
				fireDisable++;
				if (fireDisable >= bullets.Length)
				{
					OnFireCompleted();
				}
			}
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
		Vector2[] allDestination = new Vector2[]{to_left, to_right};
		Vector2 des = allDestination[i];
		if (des.x >= 0) {
			TileInfo tileInfo = MonoSingleton<GameBoard>.Instance.GetTile (des);
			if (tileInfo.lstRenderers.Count == 1) 
			{
				TileRenderer tileRender = tileInfo.lstRenderers[0];
				// Unlike the cannon effect, only tiles marked as enemy take damage here, and no
				// match-result check follows.
				if (!GameBoard.IsEndState(tileRender.state) && tileInfo.isEnemy) 
				{
					tileRender.GetComponent<ShipAIController>().BeginDamage();
				}
			}
		}
	}

	public void FinishAttack()
	{
		AnimLuffyAttack[] bullets = new AnimLuffyAttack[]{left, right};
		for(int i=0; i<bullets.Length; i++)
		{
			bullets[i].Back(delegate()
			{
				finishAttack ++;
			    // finishAttack counts Back callbacks against fireCount, the number of arms
			    // actually fired.
			    if (finishAttack >= fireCount)
				{
						OnFireCompleted();
				}
			});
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
