/*
 * The pre-level window. SetData fills in the level number, target and earned stars, and Show
 * refreshes the skill items and scales the panel in. Play hands over to the game board with the
 * chosen skills; with no lives left, it instead logs an analytics event and opens the out-of-lives
 * window. Both closing and being blocked by lives clear the skill selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowPlace : WindowBase
{
    public Dictionary<Skill, SkillItemConfig> ITEMS = new Dictionary<Skill, SkillItemConfig>()
	{
		{ Skill.ZORO, new SkillItemConfig("Back Slash", "Kill enemies in back side", 1, true, 2000, 0) },
		{ Skill.NAMI, new SkillItemConfig("Teleport", "Shift to safe area", 1, false, 10000, 0) },
		{ Skill.SANJI, new SkillItemConfig("Nitro", "Destroy ship around your ship", 1, false, 15000, 0) },
    };

    public PopupBuyItem popupBuyItem;

    public UIButton bntClose;
    public UIButton bntPlay;

    public UITextMesh lbTitle;
    public UITextMesh lbTarget;

    public SkillItem[] skillItems = new SkillItem[3];
    public float timeScaleWindow = 1;
    Color colorTarget;

    public SpriteRenderer[] stars = new SpriteRenderer[3];

    public Sprite spriteActiveStar;
    public Sprite spritePassiveStar;
    public int _level;

    public override WindowType windowType
    {
        get
        {
            return WindowType.PLACE;
        }
    }

    void Start()
    {
        // Skill state is reset once, when the component first starts, not on every Show.
        MonoSingleton<PlayerInfo>.Instance.mData.ResetSkill();

        bntClose.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            Close(() =>
                  {
                MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap, true);
                MonoSingleton<PlayerInfo>.Instance.mData.UnSelectSkill();
            });
        });

        bntPlay.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            Close(() =>
            {
                // Lives are checked inside the close callback, so this window is already closing
                // when the out-of-lives window is opened.
                if (MonoSingleton<PlayerInfo>.Instance.mData.GetLife() <= 0)
                {
                    MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("shop","Popup Out Of Life",MonoSingleton<PlayerInfo>.Instance.mData.level+"",(long)Time.fixedTime);
                    WindowNoLife windowNoLife = MonoSingleton<WindowManager>.Instance.Load<WindowNoLife>(WindowType.NO_LIFE);
                    windowNoLife.Show();
                    MonoSingleton<PlayerInfo>.Instance.mData.UnSelectSkill();
                    return;
                }
                MonoSingleton<SceneManager>.Instance.Show(GameScreen.GamePlay, true);
                
                // skillItems indices 0, 1 and 2 feed the three ActiveSkill flags in that order, so
                // the array order in the inspector must match.
                bool zoroOn = skillItems[0].selected;
                bool namiOn = skillItems[1].selected;
                bool sanjiOn = skillItems[2].selected;
                MonoSingleton<SceneManager>.Instance._gamePlay.gameBoard.ActiveSkill(zoroOn, namiOn, sanjiOn);
                // Skills are activated before StartGame receives the level stored by SetData.
                MonoSingleton<SceneManager>.Instance._gamePlay.gameBoard.StartGame(_level);
            });
        });
    }

    void Update()
    {
        // Every frame the background is put back at the world origin and stretched to 200 by 300
        // behind the window.
        background.gameObject.transform.position = Vector3.zero;
        background.gameObject.transform.localScale = new Vector3(200, 300, 1);

    }

    public void UpdateUI()
    {
        for (int i = 0; i < skillItems.Length; i++)
        {
            skillItems[i].UpdateUIWhenBuySucces();
        }
    }

    public override void Show()
    {
        // Item UIs are refreshed before the base Show, so the window appears with the current
        // purchase state.
        UpdateUI();
        base.Show();

        mainWindow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        iTween.ScaleTo(mainWindow, iTween.Hash("scale", Vector3.one, "time", timeScaleWindow, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "FinishShow"));
    }

    public override void Close(System.Action callBack)
    {
        base.Close(callBack);
    }

    public void SetData(int level)
    {
        _level = level;
        lbTitle.SetText("Level " + level);
        // The map list is indexed from zero while levels start at 1, so level 1 reads entry 0; a
        // level past the end of the list throws.
        lbTarget.SetText("Targets : " + MonoSingleton<MapLoader>.Instance.GetMapList()[level - 1].starNo1);
        int starCount = 0;
		UserScore userScore = MonoSingleton<PlayerInfo>.Instance.mData.GetUserScore(level);
		if(userScore!= null)
		{
			starCount = userScore.starCount;
		}
        // With a starCount of 2, stars 0 and 1 get the active sprite and star 2 the passive one;
        // with no saved score, all three are passive.
        for (int i = 0; i < 3; i++)
        {
            if (i < starCount)
            {
                stars[i].sprite = spriteActiveStar;
            }
            else
                stars[i].sprite = spritePassiveStar;
        }   
    }
}
