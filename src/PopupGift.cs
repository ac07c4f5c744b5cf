/*
 * Grants and displays the contents of a gift. Show resets the labels, adds each skill or gold
 * entry to the player's data, saves once and grows the popup from zero scale. The Ok button
 * shrinks it to zero, and iTween's completion calls Close, which hides it and closes the parent's
 * WindowGiftCode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class PopupGift : MonoBehaviour {
	public UIImageButton bntOk;
	public float timeShow;
	public UITextMesh amountZoro;
	public UITextMesh amountNami;
	public UITextMesh amountSanji;
	public UITextMesh amountGold;
	// Use this for initialization
	void Start () {
		bntOk.SetOnClick (() => {
			iTween.ScaleTo(gameObject,iTween.Hash("time",timeShow,"scale", Vector3.zero,"oncomplete", "Close"));
		});
	}
	void Close(){
		gameObject.SetActive(false);
		gameObject.transform.parent.GetComponent<WindowGiftCode>().Close(()=>{} );
	}
	public void Show(List<System.Object> arrGift){
		gameObject.SetActive (true);
		transform.localScale = Vector3.zero;
		// Kinds that this gift doesn't hold show 0.
		foreach (UITextMesh label in new[] { amountZoro, amountNami, amountSanji, amountGold }) label.SetText(" : 0");
		foreach (System.Collections.IDictionary dic in arrGift) {
			string type = (string)dic["type"];
			Debug.Log("type = " + type);
			// Amount is read through ToString, so a number or a numeric string both work. Text
			// that is not an integer makes int.Parse throw a FormatException.
			int coin = int.Parse(dic["amount"].ToString()) ;
			if(type=="skill")
			{
				string id = (string)dic["id"];
				Debug.Log("ID = " + id);
				switch(id){
				case "nami":
					amountNami.SetText(" : " +coin);
					// Two entries for the same skill both add to the count, but the label shows
					// only the last amount. Unknown ids and types are skipped.
					MonoSingleton<PlayerInfo>.Instance.mData.nami += coin;
					break;
				case "zoro":
					amountZoro.SetText(" : " +coin);
					MonoSingleton<PlayerInfo>.Instance.mData.zoro += coin;
					break;
				case "sanji":
					amountSanji.SetText(" : " +coin);
					MonoSingleton<PlayerInfo>.Instance.mData.sanji += coin;
					break;
				}
			}
			else if(type=="gold")
			{
				amountGold.SetText(" : " +coin);
				MonoSingleton<PlayerInfo>.Instance.mData.gold += coin;
			}
			
		}
		MonoSingleton<PlayerInfo>.Instance.mData.Save ();
		iTween.ScaleTo(gameObject,iTween.Hash("time",timeShow,"scale",Vector3.one,"easetype",iTween.EaseType.easeInOutBack));
	}
}
