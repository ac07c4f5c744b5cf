/*
 * Shows the Luffy skill panel and its cancel button at a clamped height. After timeAppear seconds,
 * counted only while no tutorial runs, it asks the game board to cancel the skill. Show places and
 * activates the panel, and Hide deactivates both parts and stops the timer.
 */
using UnityEngine;

public class SkillLuffy : MonoBehaviour {
	public Transform skill_luffy;
	public Transform btnCancel;

	public float timeAppear = 0.3f;

	private bool hasAppear;
	private float timeAppearCurrent;
	public GameBoard gameBoard;
	
	public float Max_Local_Pos;
	public float Min_Local_Pos;
	
	public GameObject bgSkill;

	// Use this for initialization
	void Start () {
	skill_luffy.gameObject.SetActive(false);
	btnCancel.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		// No time is counted while the tutorial runs, so the panel stays open for as long as the
		// tutorial needs.
		if (hasAppear && !MonoSingleton<TutorialController>.Instance.IsRunningTutorial()) 
		{
			timeAppearCurrent += Time.deltaTime;
			
			if (timeAppearCurrent >= timeAppear) {
				timeAppearCurrent -= timeAppear;
				
				gameBoard.CancelSkillLuffy(false);
			}
		}
	}

	public void Show(Vector2 _localPosition)
	{
		
		SpriteRenderer spriteBGR = bgSkill.GetComponent<SpriteRenderer> ();
		float heightBgr = spriteBGR.sprite.bounds.size.y * bgSkill.transform.localScale.y;
		Debug.Log ("Height " + heightBgr);
		
		// Clamping the centre half a background height inside each limit keeps the whole
		// background between Min_Local_Pos and Max_Local_Pos.
		float localPosY = Mathf.Clamp (_localPosition.y, Min_Local_Pos+heightBgr/2, Max_Local_Pos-heightBgr/2);
		skill_luffy.localPosition = new Vector3 (this.skill_luffy.localPosition.x, localPosY, this.skill_luffy.localPosition.z);
		
		skill_luffy.gameObject.SetActive (true);
		btnCancel.gameObject.SetActive(true);
		hasAppear = true;
	}

	public void Hide(){
		skill_luffy.gameObject.SetActive (false);
		btnCancel.gameObject.SetActive(false);
		hasAppear = false;
	}

	
}
