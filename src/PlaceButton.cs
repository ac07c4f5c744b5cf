/*
 * A map node button that displays one level's progress: assigning State swaps the node sprite,
 * enables or disables the button and lights one star per earned star. While the node is CURRENT,
 * Update runs a repeating pulse, fading a flash sprite's alpha and scaling that sprite's parent
 * from it. Clicking loads the place window, hands it placeLevel, shows it and plays the click
 * sound.
 */
using UnityEngine;
public enum NodeState{
	HIDE,
	SHOW,
	CURRENT,
	CONQUERED
}
public class PlaceButton : MonoBehaviour {
	public int placeLevel;
	public TextMesh levelNumber;
	public SpriteRenderer spritePlace;
	public UIButtonColor btnPlace;
	public Sprite refSpriteSHOW;
	public Sprite refSpriteCURRENT;
	public Sprite refSpriteCONQUERED;
	public Sprite refSpriteCONQUERED3Star;
	/// <summary>
	/// Backing field; assign through State so the sprite, button and stars refresh together.
	/// </summary>
	private NodeState _state;
	
	public SpriteRenderer[] starRender = new SpriteRenderer[3];
	public NodeState State {
		get {
			return _state;
		}
		set {
			_state = value;
			UpdateState();
		}
	}
	private void UpdateState() {
		// Stays 0 unless a CONQUERED level has a score, so the final loop hides every star for
		// HIDE, SHOW and CURRENT.
		int stars = 0;
		switch (_state) {
			// HIDE leaves sprite and button untouched but still has its stars turned off by the
			// final loop.
			case NodeState.HIDE:
				
				break;
			case NodeState.SHOW:
				spritePlace.sprite = refSpriteSHOW;
				btnPlace.isEnabled = false;
				
				for (int i = 0; i < starRender.Length; i++) {
					starRender[i].enabled = false;
				}
				break;
			case NodeState.CURRENT:
				spritePlace.sprite = refSpriteCURRENT;
				btnPlace.isEnabled = true;
				
				for (int i = 0; i < starRender.Length; i++) {
					starRender[i].enabled = false;
				}
				break;
			case NodeState.CONQUERED:
				spritePlace.sprite = refSpriteCONQUERED;
				btnPlace.isEnabled = true;
				
				// A level with no stored score yields null, and the node then shows no stars.
				UserScore us = MonoSingleton<PlayerInfo>.Instance.mData.GetUserScore(placeLevel);
				
				if (us != null) {
					stars = us.starCount;
					// Three or more stars switch to the three-star sprite; starCount 3 also lights
					// all three star renderers below.
					if (stars >= 3) {
						spritePlace.sprite = refSpriteCONQUERED3Star;
					}
				}
				
				break;
		}
		for (int i = 0; i < starRender.Length; i++) {
			if (i < stars) {
				starRender[i].enabled = true;
			}else {
				starRender[i].enabled = false;
			}
		}
	}
	void Start () {
	}
	
	public GameObject blueFlash;
	public float smooth = 10.5f;
	public float delay = 1.15f;
	private float alpha = 1.0f;
	private bool tang = false;
	private float eslapTime = 0;
	
	// Update is called once per frame
	void Update () {
		float scale = 0;
		SpriteRenderer sr = blueFlash.GetComponent<SpriteRenderer>();
		if (State == NodeState.CURRENT) {
			if (!tang) {
				// Lerp toward 0 removes a share of the remaining alpha each frame; once under 0.25
				// the pulse holds until delay seconds pass, then alpha jumps back to 1.
				alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * smooth);
				if (alpha < 0.25) {
					tang = true;
				}
			}else {	
				eslapTime += Time.deltaTime;
				if (eslapTime >= delay) {
					// Subtracting delay instead of zeroing keeps the overshoot for the next cycle.
					eslapTime -= delay;
					alpha = 1f;
					tang = false;
				}
			}
			
			// Scale grows as alpha fades: alpha 1 gives 0.5, clamped up to 0.65, and alpha 0.25
			// gives 1.25, clamped down to 1.2.
			scale = Mathf.Clamp(1.5f - alpha, 0.65f, 1.2f);
			
			
		}else {
			// Any other state sets alpha 0, and scale stays 0, so the flash's parent collapses.
			alpha = 0;
		}
		blueFlash.transform.parent.localScale = new Vector3(scale, scale, 1);
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
		
	}
	
	public void InitPlaceButton() {
		
	}
	
	private void OnClick() {
		// The window is loaded before SetData so it receives this node's level before Show.
		WindowPlace windowPlace = MonoSingleton<WindowManager>.Instance.Load<WindowPlace>(WindowType.PLACE);
		windowPlace.SetData(placeLevel);
		windowPlace.Show();
		MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
	}
	
}
