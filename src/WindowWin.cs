/*
 * The result window for both wins and losses. SetData must run before Show: it fills the labels,
 * star sprites and badge flags, hides the stars that will pop in, and shows only the buttons for
 * the outcome. Show drops the panel in from y 10, then ShowStar scales the stars in one by one.
 * Each star's finish calls PlaySoundStar, and the last earned star reveals the badges. Close
 * refreshes the banner ad and may show a full-screen ad before the base close.
 */
using UnityEngine;

public class WindowWin : WindowBase {
	public SpriteRenderer [] imgStars = new SpriteRenderer[3];
	public Transform [] transRewards = new Transform[3];
	public SpriteRenderer [] rewardImages = new SpriteRenderer[3];
	public UITextMesh [] rewardLabels = new UITextMesh[3];
	public UITextMesh lbTitle;
	public UITextMesh lbReason;
	public UITextMesh lbMoves;
	public UIImageButton btnClose;
	public UIButtonColor btnLose_Try;
	public UIButtonColor btnWin_Replay;
	public UIButtonColor btnWin_NextPlay;
	public SpriteRenderer achievementFirstPass;
	public SpriteRenderer achievementNewRecord;
	
	public float timeMoveWindow = 1;
	
	public Sprite prefabStarOn;
	public Sprite prefabStarOff;


	public int lastTotalMove;
	bool isFirstPass;
	bool isNewRecord;
	int levelWin;
	int numberStar;
	bool isWinCur;

	public override WindowType windowType {
		get {
			return WindowType.WIN;
		}
	}


	void Start () {
		btnClose.SetOnClick (()=>{
			MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
			Close(()=>{
				MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap,false);
				MonoSingleton<SceneManager>.Instance._gameWorldMap.WinAndContinue();
			});
		});

		btnLose_Try.SetOnClick (()=>{
			MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
			Close(()=>{
				WindowPlace placeWindow = MonoSingleton<WindowManager>.Instance.Load<WindowPlace>(WindowType.PLACE);
				placeWindow.SetData(levelWin);
				placeWindow.Show();
			});
		});

		btnWin_NextPlay.SetOnClick (()=>{
			MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
			Close(()=>{
				// When levelWin equals the saved level minus one, the world map flow takes over;
				// otherwise the next level's window opens directly. For example, with a saved
				// level of 5, winning level 4 goes to the map and winning level 2 opens level 3.
				if(levelWin== MonoSingleton<PlayerInfo>.Instance.mData.level - 1)
				{
					MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap,false);
					MonoSingleton<SceneManager>.Instance._gameWorldMap.WinAndContinue();
					return;
				}
				WindowPlace placeWindow = MonoSingleton<WindowManager>.Instance.Load<WindowPlace>(WindowType.PLACE);
				placeWindow.SetData(levelWin+1);
				placeWindow.Show();
			});
		});
		
		btnWin_Replay.SetOnClick (()=>{
			MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
			Close(()=>{
				MonoSingleton<GameBoard>.Instance.RestartGame();
			});
		});


	}

	public override void Show()
	{
		base.Show();
		mainWindow.transform.position = new Vector3(mainWindow.transform.position .x, 10, mainWindow.transform.position.z);
		iTween.MoveTo(mainWindow,iTween.Hash("y",0,"time",timeMoveWindow,"easetype",iTween.EaseType.easeOutBack,"oncomplete","ShowStar","oncompletetarget",gameObject));

	}

	[ContextMenu("ShowStar")]
	public void ShowStar()
	{
		for(int i = 0 ; i < 3 ; i+=1)
		{
			// Star i waits i*0.25 s and then scales for 0.25 s, so the three pop in back to back;
			// oncompleteparams passes i to PlaySoundStar.
			iTween.ScaleTo(imgStars[i].gameObject,iTween.Hash("delay",i*0.25f,"scale",Vector3.one,"time",0.25f,"easetype",iTween.EaseType.easeInOutQuart,"oncomplete","PlaySoundStar","oncompleteparams",i,"oncompletetarget",gameObject));
		}
	}

	void AppearFirstPass() {
		Debug.Log ("isf" + isFirstPass);
		Debug.Log ("isfnew" + isNewRecord);
		// Each badge's visibility follows its flag, and only the visible badges slide to their
		// final y and play the sound.
		achievementFirstPass.gameObject.SetActive (isFirstPass);
		achievementNewRecord.gameObject.SetActive (isNewRecord);
		if (isFirstPass) {
			iTween.MoveTo(achievementFirstPass.gameObject,iTween.Hash("y",-0.9f,"time",0.3f,"easetype",iTween.EaseType.easeInOutBack,"oncomplete","PlaySoundFirstPass","oncompletetarget",gameObject));
		}
		if (isNewRecord) {
			iTween.MoveTo(achievementNewRecord.gameObject,iTween.Hash("y",2.1f,"time",0.3f,"easetype",iTween.EaseType.easeInOutBack,"oncomplete","PlaySoundFirstPass","oncompletetarget",gameObject));
		}
	}

	void PlaySoundFirstPass(){
		Debug.Log ("First Pass");
		MonoSingleton<AudioController>.Instance.PlaySound(AudioType.FIRST_PASS);
	}

	void PlaySoundStar(int star)
	{
		// Only earned stars play a sound, each with its own clip, and the last earned star also
		// brings in the badges. For example, with numberStar 2, star 0 plays STAR1, star 1 plays
		// STAR2 and calls AppearFirstPass, and star 2 is silent. With numberStar 0 nothing plays
		// and the badges stay hidden.
		if (star < numberStar) {
			Debug.Log ("PlaySound");
			if(star == numberStar-1){
				AppearFirstPass();
			}
			Debug.Log ("Play Sound "+star);
			switch(star)
			{
			case 0:
				MonoSingleton<AudioController>.Instance.PlaySound (AudioType.STAR1_APPEAR);
				break;
			case 1:
				MonoSingleton<AudioController>.Instance.PlaySound (AudioType.STAR2_APPEAR);
				break;
			case 2:
				MonoSingleton<AudioController>.Instance.PlaySound (AudioType.STAR3_APPEAR);
				break;
			}
		}
	}

	public override void Close(System.Action callBack)
	{	
		// The banner is destroyed, requested again and hidden each time the window closes.
		MonoSingleton<GoogleAds_KoP>.Instance.DestroyBanner ();
		MonoSingleton<GoogleAds_KoP>.Instance.RequestMyBanner ();
		MonoSingleton<GoogleAds_KoP>.Instance.HideBanner ();
		Debug.Log ("MOVE LAST " + lastTotalMove);
		// The full-screen ad needs both a saved level of at least 6 and at least 5 moves in the
		// last game; for example, level 7 with 12 moves shows it, but level 7 with 3 moves does
		// not.
		if (MonoSingleton<PlayerInfo>.Instance.mData.level >= 6 && lastTotalMove >= 5) {
					MonoSingleton<GoogleAds_KoP>.Instance.ShowFullScreen ();
				}
		base.Close(callBack);
	}

	public void SetData(int level,bool isWin,int reason,int star,int moves, bool isFirstWin,bool isMakeHighRecord)
	{
		lastTotalMove = moves;
		isWinCur = isWin;
		if(isWin)
		{
			lbTitle.SetText(string.Format("Level {0} completed",level));
		}
		else
		{
			lbTitle.SetText(string.Format("Level {0} failed",level));
		}
		levelWin = level;
		// On a loss, reason 1 reads as death and any other value as running out of moves.
		if(isWin)
		{
			lbReason.SetText("You kill all enemies!");
		}
		else if(reason==1)
		{
			lbReason.SetText("You died");
		}
		else
		{
			lbReason.SetText("You out of moves");
		}
		numberStar = star;
		for(int i = 0 ; i < 3 ; i++)
		{
			// Earned stars get the on sprite and start at zero scale for ShowStar. Unearned stars
			// get the off sprite and are also hidden when 1 or 2 stars were earned, but keep their
			// current scale when none were earned.
			if(i<=star -1)
			{
				imgStars[i].sprite = prefabStarOn;
				imgStars[i].gameObject.transform.localScale = new Vector3(0,0,0);
			}
			else 
			{
				if(star >= 1 && star < 3)	
				{
					imgStars[i].gameObject.transform.localScale = new Vector3(0,0,0);
				}
				imgStars[i].sprite = prefabStarOff;
			}
		}
		lbMoves.SetText(moves.ToString());


		//set achievement
		achievementFirstPass.gameObject.SetActive (false);
		achievementNewRecord.gameObject.SetActive (false);
		isFirstPass = isFirstWin;
		isNewRecord = isMakeHighRecord;
		// The badges are reset to positions off their final places so AppearFirstPass can slide
		// them to y -0.9 and 2.1.
		achievementFirstPass.gameObject.transform.position = new Vector3 (-0.25f, 3.5f, 0f);
		achievementNewRecord.gameObject.transform.position = new Vector3 (-0.25f, -1.5f, 0f);
		//set visible button
        btnWin_NextPlay.gameObject.SetActive(isWin);
        btnWin_Replay.gameObject.SetActive(isWin);
        btnLose_Try.gameObject.SetActive(!isWin);
	}

	public void SetReward(string life,int gold,int multiGold,int skillId,int skillAmount)
	{
		rewardLabels[0].SetText(life);
		string str = gold.ToString();
		// multiGold is shown as a percentage, so 2 gives "(+200%)"; values of 1 or less add
		// nothing.
		if(multiGold>1)
			str += string.Format(" (+{0}%) ",multiGold*100);
		rewardLabels[1].SetText(str);
	}
}
