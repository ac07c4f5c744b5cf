/*
 * Switches between screens that are child objects of this manager and keeps a stack of shown
 * screen names for going back. Show finds the child by name, shows or hides the ad banner for the
 * world map and gameplay screens, pushes the name and activates the screen. ActiveCurrentScreen
 * hides both known screens, enables the current one and sends it UpdateView. On first play, Start
 * first turns music and sound on; it then marks first play done, saves the player data and writes
 * the starting rating values before showing the world map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SceneManager : MonoSingleton<SceneManager>
{
	public WorldMapController _gameWorldMap;
	public GamePlayController _gamePlay;

	private Transform currentScreenTranform;

	private Stack<string> stacks  = new Stack<string>();

	void Start()
	{
		if (MonoSingleton<PlayerInfo>.Instance.mData.IsFirstPlay()) {
			MonoSingleton<PlayerInfo>.Instance.mData.music = 1;
			MonoSingleton<PlayerInfo>.Instance.mData.sound = 1;
			MonoSingleton<PlayerInfo>.Instance.mData.Save ();
		}
		if (MonoSingleton<PlayerInfo>.Instance.mData.IsFirstPlay())
		{
			Show (GameScreen.WorldMap, true);		
			
			MonoSingleton<PlayerInfo>.Instance.mData.MarkFirstPlay();
			MonoSingleton<PlayerInfo>.Instance.mData.isFirstQuit = true;
			MonoSingleton<PlayerInfo>.Instance.mData.Save();
			PlayerPrefs.SetInt("leveRated",GameplayConfig.LEVEL_FIRST_RATE);
			PlayerPrefs.SetString("oldCode",string.Empty);
		}
		else
		{
			Show (GameScreen.WorldMap, true);
		}
	}

	public void Show(string sName, bool immediately = false)
	{
		currentScreenTranform = transform.FindChild (sName);
		Debug.Log ("Scene hien tai: " + sName);
		if (currentScreenTranform == null) {
			Debug.LogError("screen " + sName + " not found");
			return;
		}

		if (sName == GameScreen.WorldMap) {
			MonoSingleton<GoogleAds_KoP>.Instance.ShowBanner();
		}
		else if (sName == GameScreen.GamePlay) {
			Debug.Log ("Show GameScreen GamePlay");
			MonoSingleton<GoogleAds_KoP>.Instance.HideBanner();
			Debug.Log("Ratio = " + (float)Screen.height / Screen.width);
			// On tall screens, where height is at least 1.5 times the width (1920 by 1080 gives
			// about 1.78), the banner stays on during gameplay.
			if ((float)Screen.height / Screen.width >= 1.5F) {
				MonoSingleton<GoogleAds_KoP>.Instance.ShowBanner();
			}
		}
		stacks.Push (sName);
		ActiveCurrentScreen ();
	}
	
	public void ActiveCurrentScreen()
	{
		_gameWorldMap.gameObject.SetActive (false);
		_gamePlay.gameObject.SetActive (false);
		
		if(currentScreenTranform != null) {
			currentScreenTranform.gameObject.SetActive (true);
			currentScreenTranform.gameObject.SendMessage ("UpdateView", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Back()
	{
		if (stacks.Count < 2) {
			Debug.LogWarning("screen stacks is empty.");
			return;
		}

		// Pops the current screen and then the one before it, because Show pushes that name again.
		stacks.Pop ();
		string sName = stacks.Pop();


		Show (sName);
	}
}
