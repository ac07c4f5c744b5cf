/*
 * Strikes the cell two steps behind a ship and damages an enemy standing there. CalcTarget must
 * run before Fire. It stores the ship's cell and asks the board for the target in the opposite
 * direction, setting x to -1 when that target is off the grid. Fire spawns the effect at the
 * target and schedules OnFireCompleted, which applies damage, runs the callback and destroys this
 * object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EffectAttackBack : EffectAttack {
	public Vector2 from = new Vector2(0,0);
	public Vector2 to = new Vector2(0,3);

	public GameObject effect_SkillZoro;
	
	private System.Action _OnFireCompleted;
	
	public override void CalcTarget(TileRenderer tileCtrl)
	{
		Direction moveDirection = tileCtrl.nextMoveDirection;
		
		// Ship attack back
		from = new Vector2 (tileCtrl.x, tileCtrl.y);
		// Adding 4 on the eight-direction index reverses the move direction; direction 1 gives
		// index 5.
		int directionIdx = ((int)moveDirection + 4) % 8;
		Vector2 gridMov = Constant.GRID_MOVEMENT_BY_DIRECTIONS [directionIdx];
		
		to = from + gridMov * 2;
		to = MonoSingleton<GameBoard>.Instance.CalcTarget (tileCtrl, directionIdx, 2);
		
		if (! MonoSingleton<GameBoard>.Instance.IsValidGrid (to)) {
			to.x = -1;
		}
	}

	private float CANNON_VELOCITY = 15f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public override void Fire(System.Action callback)
	{
		_OnFireCompleted = callback;
		if (to.x >= 0) {
			Vector3 fromPos = MonoSingleton<GameBoard>.Instance.GridPosToLocalWorldPos (from);
			Vector3 toPos = MonoSingleton<GameBoard>.Instance.GridPosToLocalWorldPos (to);
			toPos.z = -2;

			GameObject goEffect = (GameObject)Instantiate (effect_SkillZoro);
			goEffect.transform.parent = MonoSingleton<GameBoard>.Instance.effectContainer.transform;
			goEffect.transform.localPosition = toPos;

			// Damage lands one second after the effect appears; with no valid target the callback
			// still runs, after 0.1 s.
			Invoke("OnFireCompleted", 1f);
		}
		else {
			Invoke("OnFireCompleted", 0.1f);
		}
	}

	public void OnFireCompleted()
	{
		// Check damage
		if (to.x >= 0) {
			TileInfo tileInfo = MonoSingleton<GameBoard>.Instance.GetTile (to);
			// A cell takes damage only if it holds exactly one renderer, that renderer is not in
			// an end state, and the cell is marked as an enemy.
			if (tileInfo.lstRenderers.Count == 1) 
			{
				TileRenderer tileCtrl = tileInfo.lstRenderers[0];
				if (!GameBoard.IsEndState(tileCtrl.state) && tileInfo.isEnemy)
				{
					tileCtrl.GetComponent<ShipAIController>().BeginDamage();
				}
			}
		}

		// Call back then destroy
		if (_OnFireCompleted != null) {
			_OnFireCompleted ();
		}
		
		Destroy (this.gameObject);
	}
}
