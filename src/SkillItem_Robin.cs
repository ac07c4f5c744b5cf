/*
 * Each frame, shows the player's stored Robin supporter count as "xN", and shows the plus sprite
 * only when the count is zero or less.
 */
using UnityEngine;

public class SkillItem_Robin : MonoBehaviour {
	public SpriteRenderer spritePlus;
	public UITextMesh lbAmount;
	private bool disable;
	
	void Start()
	{
		spritePlus.enabled = true;
	}
	// Update is called once per frame
	void Update () {
		int amountSkill_Robin = MonoSingleton<PlayerInfo>.Instance.mData.supporterRobin;
		lbAmount.gameObject.SetActive(true);
		if (amountSkill_Robin > 0)
		{
			lbAmount.SetText("x" + amountSkill_Robin);
			spritePlus.enabled = false;
		}
		else
		{
			spritePlus.enabled = true;
			lbAmount.SetText("x" + 0);
		}
	}
}
