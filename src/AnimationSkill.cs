/*
 * Shows a skill banner for a fixed time and then casts the chosen skill on the game board. Show
 * clamps the banner's height and resets the icon to posX_From. It then slides the icon 60% of the
 * way in half of timeAppear, and FinishAppear finishes the slide after a delay. Update counts
 * elapsed time while the banner is visible, calls the GameBoard cast method that matches skill,
 * and hides. For ROBIN, a star on the board also spins and grows, and FinishScale turns it back
 * and shrinks it.
 */
using UnityEngine;

public class AnimationSkill : MonoBehaviour {

	public float timeAppear = 0.3f;
	public GameObject skill_Icon;
	public Skill skill;
	private bool hasAppear;
	private float timeAppearCurrent;
	public GameBoard gameBoard;

	public float Max_Local_Pos;
	public float Min_Local_Pos;

	public float posX_From;
	public float posX_To;

	public GameObject bgSkill;

	public GameObject magicStar;

	// Use this for initialization
	void Start () {
		// The banner starts hidden; only Show activates it.
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

		if (hasAppear) {
			timeAppearCurrent += Time.deltaTime;
			
			if (timeAppearCurrent >= timeAppear) {
				// Hide runs right after the cast and clears hasAppear, so each Show casts the
				// skill once.
				timeAppearCurrent -= timeAppear;
				
				switch (skill) {
				case Skill.ZORO : {
					gameBoard.CastSkillZoro ();
					break;
				}
				case Skill.NAMI : {
					gameBoard.CastSkillNami();
					break;
				}
				case Skill.SANJI : {
					gameBoard.CastSkillSanji ();
					break;
				}
				case Skill.ROBIN :{
					gameBoard.CastSkillRobin();
					break;
				}
				}
				
				Hide ();
			}
		}
	}

	public void Show(Vector2 _localPosition)
	{
		SpriteRenderer spriteBGR = bgSkill.GetComponent<SpriteRenderer> ();
		float heightBgr = spriteBGR.sprite.bounds.size.y * bgSkill.transform.localScale.y;
		Debug.Log ("Height " + heightBgr);


		// The clamp keeps the whole background inside the limits; with Min 0, Max 10 and a
		// background height of 2, the centre stays between 1 and 9.
		float localPosY = Mathf.Clamp (_localPosition.y, Min_Local_Pos+heightBgr/2, Max_Local_Pos-heightBgr/2);
		transform.localPosition = new Vector3 (this.transform.localPosition.x, localPosY, this.transform.localPosition.z);

		skill_Icon.transform.localPosition = new Vector3 (posX_From, skill_Icon.transform.localPosition.y, skill_Icon.transform.localPosition.z);

		this.gameObject.SetActive (true);
		hasAppear = true;

		// With timeAppear 0.3, the first slide reaches 60% of the way in 0.15 s; FinishAppear then
		// waits 0.075 s and covers the rest in 0.075 s, for 0.3 s in all.
		float curX = Mathf.Lerp (posX_From, posX_To, 0.6f);

		float curTime = Mathf.Lerp (0,timeAppear,0.5f);

		if (skill == Skill.ROBIN)
		{
			magicStar.SetActive(true);
			magicStar.transform.position = GameObject.Find ("1_board").transform.position;
			iTween.RotateTo(magicStar, iTween.Hash ("z", 150f,"time", 1f, "oncompletetarget", this.gameObject));
			iTween.ScaleTo(magicStar, iTween.Hash ("x", 5f,"y", 5f, "time", 1f, "oncompletetarget", this.gameObject,"oncomplete","FinishScale"));
		}
		iTween.MoveTo (this.skill_Icon, iTween.Hash (
			"x", curX, 
			"time", curTime, 
			"oncompletetarget", this.gameObject,
			"oncomplete","FinishAppear")); 

	}

	public void FinishScale()
	{
		iTween.RotateTo(magicStar, iTween.Hash ("z", 0f,"time", 1f, "oncompletetarget", this.gameObject));
		iTween.ScaleTo(magicStar, iTween.Hash ("x", 0.5f,"y", 0.5f, "time", 1f, "oncompletetarget", this.gameObject));
	}

	public void FinishAppear()
	{
		Debug.Log ("vao ham Finish Appear");
		
		float curTime = Mathf.Lerp (0,timeAppear,0.25f);
		iTween.MoveTo (this.skill_Icon, iTween.Hash (
			"delay",curTime,
			"x", posX_To, 
			"time", curTime
			)); 
	}

	public void Hide(){
		this.gameObject.SetActive (false);
		hasAppear = false;
	}
}
