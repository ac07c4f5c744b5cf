/*
 * Base for attack effects: CalcTarget picks grid targets from a tile, then Fire plays the effect
 * and reports the end through the callback.
 */
using UnityEngine;

public abstract class EffectAttack : MonoBehaviour {
	public abstract void CalcTarget(TileRenderer tileCtrl);
	
	public abstract void Fire (System.Action callback);
}
