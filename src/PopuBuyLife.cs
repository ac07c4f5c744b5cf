/*
 * Popup that refills lives for a fixed 20000 gold. Show activates the container and prints the
 * price. The buy button closes the popup first. It then either spends the gold, logs the purchase
 * and refills lives, or shows a message that leads to the buy-gold window. Confirming the success
 * message returns to the world map and closes the window two levels up.
 */
using UnityEngine;

public class PopuBuyLife : MonoBehaviour {
	public Transform _container;
	public UIImageButton bntClose;
	public UIImageButton bntBuy;
	public UITextMesh textCoinBuyLife;
	// Use this for initialization
	void Start () {
		bntClose.SetOnClick (() => {
			Close ();
		});
		bntBuy.SetOnClick (() => {
			Close ();
			// A balance of exactly 20000 is enough, since the check is >=.
			if(MonoSingleton<PlayerInfo>.Instance.mData.gold>=20000)
			{
				MonoSingleton<PlayerInfo>.Instance.mData.UseGold(20000);
				MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Buy Life Success - GOLD",""+MonoSingleton<PlayerInfo>.Instance.mData.level,(long)Time.fixedTime);
				
				MonoSingleton<PlayerInfo>.Instance.mData.FillFullLife();
				MonoSingleton<WindowManager>.Instance.ShowMessage("Refill success!","Ok",()=>{
					MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap,true);
					// The grandparent of this object must carry a WindowNoLife component for this
					// call to work.
					transform.parent.parent.gameObject.GetComponent<WindowNoLife>().CloseWindowNoLife();
				});
			}
			else
			{
				MonoSingleton<WindowManager>.Instance.ShowMessage("Sorry! You not enought gold! \n Please buy gold, now!","Ok",()=>{
					WindowBuyGold windowBuyGold  = MonoSingleton<WindowManager>.Instance.Load<WindowBuyGold>(WindowType.BUY_GOLD);
					windowBuyGold.ShowBuyGold(()=>{
						
					});
				});
				MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Buy Life - No GOLD",""+MonoSingleton<PlayerInfo>.Instance.mData.level,(long)Time.fixedTime);
				
			}
		});
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void Close(){
		Debug.Log("Close");
		_container.gameObject.SetActive(false);
	}
	public void Show(){
		_container.gameObject.SetActive(true);
		textCoinBuyLife.SetText(""+20000);
	}
}
