/*
 * Damages the ships around a tile with a short two-part effect. CalcTarget records the tile and
 * gets the surrounding positions from the board. Fire spawns two copies of the effect at the
 * player's ship, the second turned 120 degrees, and schedules OnFireCompleted after 0.505 s.
 * OnFireCompleted removes both copies and damages each listed tile that holds one renderer not in
 * an end state. It then runs the callback and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SanjiAttack : EffectAttack
{
	public Vector2 from = new Vector2(0,0);
	public List<Vector2> to;

	public GameObject effect_SkillSanji;
	private System.Action _OnFireCompleted;
	private GameObject goSkill;
	private GameObject goSkill_1;

	public override void CalcTarget(TileRenderer tileCtrl)
	{
		from = new Vector2 (tileCtrl.x, tileCtrl.y);
		// getShipAround is passed y first and then x, the reverse of the (x, y) order stored in
		// from.
		to = MonoSingleton<GameBoard> .Instance.getShipAround(tileCtrl.y,tileCtrl.x);
	}
	public override void Fire(System.Action callback)
	{
		_OnFireCompleted = callback;

		goSkill = (GameObject)Instantiate (effect_SkillSanji);
		goSkill_1 = (GameObject)Instantiate (effect_SkillSanji);
		goSkill.transform.parent = MonoSingleton<GameBoard>.Instance.effectContainer.transform;
		goSkill.transform.localPosition = MonoSingleton<GameBoard>.Instance.myShip.transform.localPosition;
		
		goSkill_1.transform.parent = MonoSingleton<GameBoard>.Instance.effectContainer.transform;
		goSkill_1.transform.localPosition = MonoSingleton<GameBoard>.Instance.myShip.transform.localPosition;
		goSkill_1.transform.rotation = Quaternion.Euler (0, 0, 120);
		
		Invoke("OnFireCompleted", 0.505f);
	}

	public void OnFireCompleted()
	{
		if (goSkill != null) Destroy(goSkill);
		if (goSkill_1 != null) Destroy(goSkill_1);
		if (to.Count > 0) {
			for(int i = 0; i < to.Count; i++)
			{
				TileInfo tileInfo = MonoSingleton<GameBoard>.Instance.GetTile1 (to[i]);
				if (tileInfo.lstRenderers.Count == 1) 
				{
					TileRenderer tileRender = tileInfo.lstRenderers[0];
					if (!GameBoard.IsEndState(tileRender.state)) 
					{
						tileRender.GetComponent<ShipAIController>().BeginDamage();
					}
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
