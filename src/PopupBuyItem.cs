/*
 * Popup that sells a pack of one skill for gold. Show stores the skill and its config, fills the
 * description, sprites, amount and gold price, and keeps a callback. The gold button then runs
 * StartTransaction, which checks the balance, spends the price and refreshes the world map if it
 * is active. OnEndTransaction adds the pack to the player's count on success, saves, reports the
 * outcome to the callback and closes the popup. Show must run before the button is clicked,
 * because the transaction reads _skill and _config.
 */
using UnityEngine;
using System;

public class PopupBuyItem : MonoBehaviour {
	public Transform _container;
	public UITextMesh lbDes;
	public SpriteRenderer character;
	public SpriteRenderer icon;
	public UITextMesh lbAmount;
	public UITextMesh lbPrice_Coin;
	public UITextMesh lbPrice_Gold;
	public UIImageButton close;
	public UIButton buy_gold;
	public Vector3 posBntCoin = new Vector3(1.2f,-0.8f,0);
	public Vector3 posBntGold = new Vector3(1.2f,-0.1f,0);
	/// <summary>
	/// Indexed by the skill's enum value in Show, so every skill shown needs an enum value below
	/// the array length; ICONS follows the same rule.
	/// </summary>
	public Sprite[] CHARACTERS = new Sprite[6];
	public Sprite[] ICONS = new Sprite[6];
	private Skill _skill;
	private SkillItemConfig _config;
	/// <summary>
	/// Receives true after a pack is granted and false when the purchase did not go through.
	/// </summary>
	private Action<bool> _callback;
	
	// Use this for initialization
	void Start () {
		close.SetOnClick (() => {
			Close ();
		});
		buy_gold.SetOnClick (() => {
			StartTransaction ();
		});
	}
	void StartTransaction(){
		Debug.Log ("StartTransaction");
		// Stays false for any skill other than the three cases, so OnEndTransaction grants nothing
		// and reports false.
		bool result = false;
		switch (_skill) {
		case Skill.ZORO:
			// A balance equal to the price is enough. Example: gold 500 and priceGold 300 spend
			// 300, leaving 200, and the pack is then granted in OnEndTransaction.
			if(MonoSingleton<PlayerInfo>.Instance.mData.gold>=_config.priceGold)
			{
				MonoSingleton<PlayerInfo>.Instance.mData.UseGold((int)_config.priceGold);
				MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Buy Skill Zoro Success",""+MonoSingleton<PlayerInfo>.Instance.mData.level,(long)Time.fixedTime);
				
				// The world map view is redrawn only while it is active, so a visible map reflects
				// the changed gold.
				if(MonoSingleton<SceneManager>.Instance._gameWorldMap.gameObject.activeSelf)
				{
					MonoSingleton<SceneManager>.Instance._gameWorldMap.UpdateView();
				}
				result = true;
			}
			else
			{
				result = false;
				// The message's Ok callback opens the buy-gold window, while the transaction
				// itself ends with false right away.
				MonoSingleton<WindowManager>.Instance.ShowMessage("Sorry! You not enought gold! \n Please buy gold, now!","Ok",()=>{
					WindowBuyGold windowBuyGold  = MonoSingleton<WindowManager>.Instance.Load<WindowBuyGold>(WindowType.BUY_GOLD);
					windowBuyGold.ShowBuyGold(()=>{
						
					});
				});
				MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Buy Skill Zoro Not Gold",""+MonoSingleton<PlayerInfo>.Instance.mData.level,(long)Time.fixedTime);
				
			}
			break;
		case Skill.NAMI:
			if(MonoSingleton<PlayerInfo>.Instance.mData.gold>=_config.priceGold)
			{
				MonoSingleton<PlayerInfo>.Instance.mData.UseGold((int)_config.priceGold);
				MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Buy Skill Nami Success - GOLD",""+MonoSingleton<PlayerInfo>.Instance.mData.level,(long)Time.fixedTime);
				
				if(MonoSingleton<SceneManager>.Instance._gameWorldMap.gameObject.activeSelf)
				{
					MonoSingleton<SceneManager>.Instance._gameWorldMap.UpdateView();
				}
				result = true;
			}
			else
			{
				result = false;
				MonoSingleton<WindowManager>.Instance.ShowMessage("Sorry! You not enought gold! \n Please buy gold, now!","Ok",()=>{
					WindowBuyGold windowBuyGold  = MonoSingleton<WindowManager>.Instance.Load<WindowBuyGold>(WindowType.BUY_GOLD);
					windowBuyGold.ShowBuyGold(()=>{
						
					});
				});
				MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Buy Skill Nami Not Gold",""+MonoSingleton<PlayerInfo>.Instance.mData.level,(long)Time.fixedTime);
				
			}
			break;
		case Skill.SANJI:
			if(MonoSingleton<PlayerInfo>.Instance.mData.gold>=_config.priceGold)
			{
				MonoSingleton<PlayerInfo>.Instance.mData.UseGold((int)_config.priceGold);
				MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Buy Skill Sanji Success - GOLD",""+MonoSingleton<PlayerInfo>.Instance.mData.level,(long)Time.fixedTime);
				
				if(MonoSingleton<SceneManager>.Instance._gameWorldMap.gameObject.activeSelf)
				{
					MonoSingleton<SceneManager>.Instance._gameWorldMap.UpdateView();
				}
				result = true;
			}
			else
			{
				result = false;
				MonoSingleton<WindowManager>.Instance.ShowMessage("Sorry! You not enought gold! \n Please buy gold, now!","Ok",()=>{
					WindowBuyGold windowBuyGold  = MonoSingleton<WindowManager>.Instance.Load<WindowBuyGold>(WindowType.BUY_GOLD);
					windowBuyGold.ShowBuyGold(()=>{
						
					});
				});
				MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Buy Skill Sanji Not Gold",""+MonoSingleton<PlayerInfo>.Instance.mData.level,(long)Time.fixedTime);
				
			}
			break;
		}
		// Runs on both branches, so the popup closes and the callback fires whether or not gold
		// was spent.
		OnEndTransaction (result);
	}

	void StartTransactionCoin(){
		Debug.Log ("StartTransaction");
		bool result = false;
		switch (_skill) {
		case Skill.ZORO:
			break;
		case Skill.NAMI:
			OnePF.OpenIAB.purchaseProduct("buy_skill_namj","");
			MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Click Buy Skill Nami",""+MonoSingleton<PlayerInfo>.Instance.mData.level,(long)Time.fixedTime);
				
			break;
		case Skill.SANJI:
			result = true;
			break;
		}
		OnEndTransaction (result);
	}
	void OnEndTransaction(bool success){
		if (success) {
			switch (_skill) {
			case Skill.ZORO:
				MonoSingleton<PlayerInfo>.Instance.mData.zoro += _config.amount;
				break;
			case Skill.NAMI:
				MonoSingleton<PlayerInfo>.Instance.mData.nami += _config.amount;
				break;
			case Skill.SANJI:
				MonoSingleton<PlayerInfo>.Instance.mData.sanji += _config.amount;
				break;
			}
			// Saving happens only when a count changed; a failed purchase writes nothing.
			MonoSingleton<PlayerInfo>.Instance.mData.Save();
		}
		// A null callback is allowed and is skipped.
		if (_callback != null) {
			_callback.Invoke(success);
		}
		Close ();
	}
	public void Close(){
		Debug.Log ("Close");
		_container.gameObject.SetActive (false);
	}
	public void Show(Skill skill,SkillItemConfig config,Action<bool> callback){
		_skill = skill;
		_config = config;
		_container.gameObject.SetActive (true);
		lbDes.SetText (config.des);
		character.sprite = CHARACTERS [(int)skill];
		icon.sprite = ICONS [(int)skill];
		// Example: an amount of 3 shows as x3.
		lbAmount.SetText ("x" + config.amount);
		// Formats priceGold with its default string form.
		string priceGold = string.Format ("{0}", config.priceGold);
		lbPrice_Gold.SetText (priceGold);
		this._callback = callback;
	}
}
