/*
 * Shows the Zoro skill panel with a cancel button, slides the character in, and casts the skill
 * once timeAppear seconds have passed. Show clamps the panel's height, puts the character at
 * posX_From and moves it 60% of the way to posX_To in half of timeAppear. FinishAppear waits a
 * quarter of timeAppear and then finishes the slide. Update counts time while the panel is visible
 * and, when the time runs out, calls the board's CastSkillZoro and hides.
 */
using UnityEngine;

public class SkillZoro : MonoBehaviour {
	public Transform skill_zoro;
	public Transform btnCancel;

	public GameObject Zoro;

	public float timeAppear = 0.3f;

	private bool hasAppear;
	private float timeAppearCurrent;
	public GameBoard gameBoard;
	
	public float Max_Local_Pos;
	public float Min_Local_Pos;

	public float posX_From;
	public float posX_To;

	public GameObject bgSkill;

	// Use this for initialization
	void Start () {
		skill_zoro.gameObject.SetActive(false);
		btnCancel.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (hasAppear) {
			timeAppearCurrent += Time.deltaTime;
			
			if (timeAppearCurrent >= timeAppear) {
				// Hide runs right after the cast and clears hasAppear, so each Show casts the
				// skill once.
				timeAppearCurrent -= timeAppear;
				
				gameBoard.CastSkillZoro ();
				
				Hide ();
			}
		}
	}

	public void Show(Vector2 _localPosition)
	{

		SpriteRenderer spriteBGR = bgSkill.GetComponent<SpriteRenderer> ();
		float heightBgr = spriteBGR.sprite.bounds.size.y * bgSkill.transform.localScale.y;
		Debug.Log ("Height " + heightBgr);


		// Clamping the centre half a background height inside each limit keeps the whole
		// background within the allowed range.
		float localPosY = Mathf.Clamp (_localPosition.y, Min_Local_Pos+heightBgr/2, Max_Local_Pos-heightBgr/2);
		skill_zoro.localPosition = new Vector3 (this.skill_zoro.localPosition.x, localPosY, this.skill_zoro.localPosition.z);

		Zoro.transform.localPosition = new Vector3 (posX_From, Zoro.transform.localPosition.y, Zoro.transform.localPosition.z);

		skill_zoro.gameObject.SetActive (true);
		btnCancel.gameObject.SetActive(true);
		hasAppear = true;

		float curX = Mathf.Lerp (posX_From, posX_To, 0.6f);

		float curTime = Mathf.Lerp (0,timeAppear,0.5f);

		iTween.MoveTo (this.Zoro, iTween.Hash (
			"x", curX, 
			"time", curTime, 
			"oncompletetarget", this.gameObject,
			"oncomplete","FinishAppear")); 
	}

	public void FinishAppear()
	{
		Debug.Log ("vao ham Finish Appear");
		
		float curTime = Mathf.Lerp (0,timeAppear,0.25f);
		iTween.MoveTo (this.Zoro, iTween.Hash (
			"delay",curTime,
			"x", posX_To, 
			"time", curTime
			)); 
	}

	public void Hide(){
		skill_zoro.gameObject.SetActive (false);
		btnCancel.gameObject.SetActive(false);
		hasAppear = false;
	}

	
}
