/*
 * Drives the world map screen: on start it wires the life, gold, quit and chest buttons to load
 * and show windows, then sets every level node's state from the player's saved level. Each frame
 * it refreshes life, refill countdown and gold labels, and maps the back key to closing an open
 * window or asking to quit. Node levels come from child names such as Node_012, which GetNode
 * builds back from a number. WinAndContinue moves the ship icon to the current node and scrolls
 * the map after a win.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapController : MonoBehaviour {
	public MeWorldMapController myShipIcon;
	public UIButtonColor ruong;
	public UIButton bntBuyGold;
	public UIButton btnQuit;
	public GameObject bntBuyLife;
	public Transform nodeContainers;
	
	public UITextMesh lbLifeAmount;
	public UITextMesh lbLifeFilledTime;
	public UIButtonColor btnLifeBuy;
	
	public UITextMesh lbGoldAmount;
	
	public MapScroller mapScroller;
	/// <summary>
	/// Route lines indexed by map group; UpdateWorldMapLines starts at index 1 and never changes
	/// line[0].
	/// </summary>
	public GameObject[] line = new GameObject[10];
	/// <summary>
	/// Level just won; WinAndContinue compares the saved level against it.
	/// </summary>
	public int level_JustWin = 0;
	
	void Awake() {
		
	}
	
	[ContextMenu("UpdateWorldMapLines")]
	public void UpdateWorldMapLines() {
		// The map list is 0-based while levels start at 1, so level 1 reads entry 0.
		XLevel mXLevel = MonoSingleton<MapLoader>.Instance.GetMapList()[MonoSingleton<PlayerInfo>.Instance.mData.level-1];
		//Bat cac line can thiet
		for (int i = 1; i < line.Length; i++) {
			// Lines up to the current level's group are on: group 3 shows line[1] to line[3] and
			// hides the rest.
			if (mXLevel.group >= i) {
				line[i].SetActive(true);
			}else { 
				line[i].SetActive(false);
			}
		}
	}
	
	void Start () {
		//Bat dau tao ra worldmap
		UpdateWorldMapLines();
		btnLifeBuy.SetOnClick(delegate {
			MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
			WindowNoLife windowNoLife = 
					MonoSingleton<WindowManager>.Instance.Load<WindowNoLife>(WindowType.NO_LIFE);
			windowNoLife.Show();
			
				// Logs the shop click with the level as label and the whole seconds of fixed time
				// as value.
				MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent (
					"shop", "Click Refill life WorldMap", "" + MonoSingleton<PlayerInfo>.Instance.mData.level,
					(int)Time.fixedTime);
		});
		
		bntBuyGold.SetOnClick(delegate() {
				MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
				WindowBuyGold windowBuyGold = 
					MonoSingleton<WindowManager>.Instance.Load<WindowBuyGold>(WindowType.BUY_GOLD);
				windowBuyGold.Show();
				
					MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent (
						"shop-gold", "Click BuyGold WorldMap", "" + MonoSingleton<PlayerInfo>.Instance.mData.level,
						(int)Time.fixedTime);
				
			});
		btnQuit.SetOnClick(delegate {
			MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
			WindowQuit windowQuit = MonoSingleton<WindowManager>.Instance.Load<WindowQuit>(WindowType.QUIT);
			windowQuit.Show();
			
		});
		
		ruong.SetOnClick(delegate {
			MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
			Debug.Log ("Mo ruong!!!");
			WindowGiftCode windowGiftCode = MonoSingleton<WindowManager>.Instance.Load<WindowGiftCode>(WindowType.GIFT_CODE);
			windowGiftCode.Show ();
		});
		
		UpdateView();
	}
	
	void Update() {
		// The device's back button.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// The Escape key reports the device back button, handled like the context-menu
			// command.
			OnBackButtonPressed();
		}
		//Cap nhat thong tin life
		lbLifeAmount.SetText(MonoSingleton<PlayerInfo>.Instance.mData.GetLife() + "");
		
		// The refill countdown shows only while lives are below full.
		if (MonoSingleton<PlayerInfo>.Instance.mData.IsLifeFull()) {
			lbLifeFilledTime.gameObject.SetActive(false);
		}else {
			lbLifeFilledTime.gameObject.SetActive(true);
			int waitting = MonoSingleton<PlayerInfo>.Instance.mData.GetWatingTime();
			
			// Waiting seconds shown as minutes and two-digit seconds: 125 gives "+1 after 2:05".
			lbLifeFilledTime.SetText("+1 after " + waitting/60 + ":" + (waitting%60).ToString("D2"));
		}
		// The buy-life button appears only when no lives remain.
		if (MonoSingleton<PlayerInfo>.Instance.mData.GetLife() <= 0) {
			bntBuyLife.SetActive(true);
		}else {
			bntBuyLife.SetActive(false);
		}
		
		lbGoldAmount.SetText(MonoSingleton<PlayerInfo>.Instance.mData.gold + "");
	}
	
	
	[ContextMenu("OnBackButtonPressed")]
	public void OnBackButtonPressed() {
		// Back closes the first open window among PLACE, BUY_GOLD and CONFIRM, in that order; with
		// none open it shows an exit confirmation.
		if (MonoSingleton<WindowManager>.Instance.IsShow(WindowType.PLACE)) {
			MonoSingleton<WindowManager>.Instance.Close(WindowType.PLACE);
		}else if (MonoSingleton<WindowManager>.Instance.IsShow(WindowType.BUY_GOLD)) {
			MonoSingleton<WindowManager>.Instance.Close(WindowType.BUY_GOLD);
		}else if (MonoSingleton<WindowManager>.Instance.IsShow(WindowType.CONFIRM)) {
			MonoSingleton<WindowManager>.Instance.Close(WindowType.CONFIRM);
		}else {
			WindowConfirm confirm = MonoSingleton<WindowManager>.Instance.Load<WindowConfirm>(WindowType.CONFIRM);
			confirm.SetData("Do you want exit the game?", 
				delegate() {
					Application.Quit();
					Debug.Log("user thoat app Application.Quit();");
				},
				delegate() {
					Debug.Log("User ko tat app");
				});
			confirm.Show();
		}
	}

	public void UpdateView() {
		int level = MonoSingleton<PlayerInfo>.Instance.mData.level;
		List<XLevel> maps = MonoSingleton<MapLoader>.Instance.GetMapList();
		//Max level
		int levelMax = ((level -1) / 10 + 1)*10;
		
		// levelMax rounds the level up to the end of its block of ten, so levels 1 to 10 give 10
		// and level 11 gives 20; nodes above it are hidden.
		foreach (Transform node in nodeContainers) {
			// Every child name needs the level after a five-character prefix, as in Node_007;
			// int.Parse throws on any other name.
			string nodeName = node.name.Substring(5);
			int nodeLevel = int.Parse(nodeName);
			if (nodeLevel > levelMax) {
				//hide
				node.gameObject.SetActive(false);
			}else {
				// Nodes above the level show as locked, the level's own node is current, and lower
				// ones are conquered.
				if (nodeLevel > level) {
					//show
					node.gameObject.SetActive(true);
					node.GetComponentInChildren<PlaceButton>().State = NodeState.SHOW;
				}else if (nodeLevel == level) {
					node.gameObject.SetActive(true);
					node.GetComponentInChildren<PlaceButton>().State = NodeState.CURRENT;
				}else {
					node.gameObject.SetActive(true);
					node.GetComponentInChildren<PlaceButton>().State = NodeState.CONQUERED;
				}
			}
		}
		lbGoldAmount.SetText(MonoSingleton<PlayerInfo>.Instance.mData.gold + "");
		
		UpdateWorldMapLines();
	}
	
	
	public Transform GetNode(int level) {
		// D3 pads to three digits, so level 7 looks up Node_007; FindChild gives null when no such
		// child exists.
		string nodeName = "Node_" + level.ToString("D3");
		Transform node = nodeContainers.FindChild(nodeName);
		return node;
	}
	
	public void WinAndContinue() {
		int currentLevel = MonoSingleton<PlayerInfo>.Instance.mData.level;
		//Level vua win
		if (currentLevel <= level_JustWin + 1) {
			// Reached only when the saved level is at most one past level_JustWin, so
			// level_JustWin 4 allows levels up to 5.
			List<XLevel> maps = MonoSingleton<MapLoader>.Instance.GetMapList();
			XLevel mXLevel = maps[currentLevel-1];
			Debug.Log("Level = " + currentLevel + " - Groups: " + mXLevel.group);
			
			//Lay placeButton
			Transform node = GetNode(currentLevel);
			//Icon nhay sang node moi
			myShipIcon.Move(node);
				
			//Scroll map den node tiep theo
				Transform placeButtonNext = GetNode(level_JustWin + 1);
				// Centers the map on the node after the won level, using its local position inside
				// nodeContainers.
				mapScroller.ScrollToMakeCenter(placeButtonNext.localPosition, 0.5f);
		}
	}
}
