/*
 * Shows the gold and unit counts a gold package gave: Show activates the popup and grows it from
 * zero scale, and the OK button shrinks it back before Close deactivates it.
 */
using UnityEngine;

/// <summary>
/// Shows what a bought gold package gave: gold and the helper units that come with it.
/// </summary>
public class PopupBuyGold : MonoBehaviour {
	public UIImageButton bntOk;
	public float timeShow;
	public UITextMesh amountGold;
	public UITextMesh amountZoro;
	public UITextMesh amountNami;
	public UITextMesh amountSanji;

	void Start () {
		bntOk.SetOnClick (() => {
			// iTween calls Close by name once the shrink ends, so the popup disappears only after
			// shrinking.
			iTween.ScaleTo(gameObject,iTween.Hash("time",timeShow,"scale", Vector3.zero,"oncomplete", "Close"));
		});
	}
	void Close(){
		gameObject.SetActive(false);
	}
	public void Show(GoldPackageConfig config){
		gameObject.SetActive (true);
		// Starts from zero so the grow tween runs fully on every show.
		transform.localScale = Vector3.zero;
		amountGold.SetText(" : " + config.goldAmount);
		amountZoro.SetText(" : " + config.zoroCount);
		amountNami.SetText(" : " + config.namiCount);
		amountSanji.SetText(" : " + config.sanjiCount);
		iTween.ScaleTo(gameObject,iTween.Hash("time",timeShow,"scale",Vector3.one,"easetype",iTween.EaseType.easeInOutBack));
	}
}
