/*
 * A fold-out settings menu: clicking moves its items between stored positions and a collapsed
 * origin with iTween, and it hides itself after elapstime_Hide seconds without a settings press.
 * The sound and music buttons flip a 0/1 flag in player data, save it, refresh the banned icons
 * and enable or disable two audio sources. isTweening blocks further toggles until an Invoke fires
 * just after the 0.6 second move ends.
 */
using UnityEngine;

public class SettingPanel : MonoBehaviour {
	public GameObject[] items;
	private bool isShow = false;
	/// <summary>
	/// Target local positions for Show, matched to items by index, so it needs at least as many
	/// entries as items.
	/// </summary>
	public Vector3[] colapssePosYs;
	private bool isTweening = false;

	public UIButtonColor btnSound;
	public UIButtonColor btnMusic;
	public GameObject soundBanned;
	public GameObject musicBanned;
	
	public AudioSource musicGameplay;
	public AudioSource musicGame;
	
	/// <summary>
	/// Thoi gian tu dong an bang nay
	/// </summary>
	public float elapstime_Hide = 2f;
	/// <summary>
	/// Seconds since the menu opened or a setting was last pressed; Update hides the menu when it
	/// reaches elapstime_Hide.
	/// </summary>
	private float timeHideCur = 0;
	
	// Use this for initialization
	void Start () {
		btnSound.SetOnClick(delegate {
			//Reset thoi diem an
			timeHideCur = 0;
			
			MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
			// 1 minus the flag flips it, 1 becomes 0 and 0 becomes 1, and it is saved before the
			// view refreshes.
			MonoSingleton<PlayerInfo>.Instance.mData.sound = 1 - MonoSingleton<PlayerInfo>.Instance.mData.sound;
			MonoSingleton<PlayerInfo>.Instance.mData.Save();
			UpdateView();
			TurnMusic();
		});
		btnMusic.SetOnClick(delegate {
			//Reset thoi diem an
			timeHideCur = 0;
			
			MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
			MonoSingleton<PlayerInfo>.Instance.mData.music = 1 - MonoSingleton<PlayerInfo>.Instance.mData.music;
			MonoSingleton<PlayerInfo>.Instance.mData.Save();
			TurnMusic();
			UpdateView();
		});
		UpdateView();
		TurnMusic();
	}
	
	private void TurnMusic() {
		musicGameplay.enabled = 1 == MonoSingleton<PlayerInfo>.Instance.mData.music;
		// musicGameplay follows the music flag and musicGame follows the sound flag; a flag of 1
		// enables its source.
		musicGame.enabled = 1 == MonoSingleton<PlayerInfo>.Instance.mData.sound;
	}
	
	public void UpdateView() {
		soundBanned.SetActive(MonoSingleton<PlayerInfo>.Instance.mData.sound == 0);
		musicBanned.SetActive(MonoSingleton<PlayerInfo>.Instance.mData.music == 0);
		
	}
	
	public void Show() {
		isShow = true;
		isTweening = true;
		for (int i = 0; i < items.Length; i++) {
			items[i].SetActive(true);
			// Stopping the tween named after the item first keeps an earlier show or hide tween
			// from still moving it.
			iTween.StopByName(items[i], items[i].name);
			iTween.MoveTo(items[i], iTween.Hash("name", items[i].name, "islocal", true,
				"position", colapssePosYs[i],
				"time", 0.6f));
		}
		// 0.61 seconds lands just after the 0.6 second tween, so isTweening clears once items
		// reach their place.
		Invoke("EndShow", 0.61f);	
		UpdateView();
	}
	
	public void Hide() {
		isShow = false;
		isTweening = true;
		for (int i = 0; i < items.Length; i++) {
			// Items stay active while sliding back and are only deactivated in EndHide.
			items[i].SetActive(true);
			iTween.StopByName(items[i], items[i].name);
			iTween.MoveTo(items[i], iTween.Hash("name", items[i].name, "islocal", true,
				"position", new Vector3(0, 0, -2),
				"time", 0.6f));
		}
		Invoke("EndHide", 0.61f);
	}
	
	private void EndShow() {
		isTweening = false;
	}
	
	private void EndHide() {
		isTweening = false;
		for (int i = 0; i < items.Length; i++) {
			items[i].SetActive(false);
		}
	}
	
	public void OnClick() {
		MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
		// Clicks during a move still play the sound but do not toggle the menu.
		if (isTweening) return;
		
		if (isShow) {
			Hide();
		}else {
			Show();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isShow) {
			timeHideCur += Time.deltaTime;
			if (timeHideCur >= elapstime_Hide) {
				// Hide sets isShow false, so it runs once; the else branch then resets the timer
				// on the next frame.
				Hide();
			}
		}else {
			timeHideCur = 0;
		}
	}
}
