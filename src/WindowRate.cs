/*
 * Asks the player to rate the game. Show reads the stored rating key, scales the panel in, and
 * then grows a "click here" marker. Close logs a no-rate event and returns to the world map. OK
 * logs a rated event; unless the key is already 1, it sets the key to 1, opens the Android store
 * link and grants giftGold.
 */
using UnityEngine;

public class WindowRate : WindowBase
{
    public string linkRate_Android = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
    public string linkRate_iOS = "https://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=YOUR_APP_ID&mt=8";
    public string linkRate_WindowPhone = "http://www.windowsphone.com/en-us/store/app/king-of-pirates/YOUR_APP_ID";

    public UIImageButton bntClose;
    public UIImageButton bntOK;

    public int giftGold;

    public float timeScaleWindow = 1;
    public int levelRate;
    public Transform clickHere;

    Color colorTarget;

    public SpriteRenderer defaultThumbnail;
    public Sprite rateAndroidThumbnail;
    public Sprite rateiOSThumbnail;
    public Sprite rateiWP8Thumbnail;

    public override WindowType windowType
    {
        get
        {
            return WindowType.RATE;
        }
    }

    void Start()
    {
        

        DisplayGuideImages();

        bntClose.SetOnClick(() =>
                             {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            Close(() =>
            {
                MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("Rate","No Rate",MonoSingleton<PlayerInfo>.Instance.mData.level+"",(long)Time.fixedTime);
                MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap, true);
            });
        });

        bntOK.SetOnClick(() =>
                             {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            Close(() =>
            {
                // The same key holds the level at which the prompt reappears; storing 1 here means
                // later OK presses skip the link and the gold.
                if (PlayerPrefs.GetInt("leveRated", 0) != 1)
                {
                    PlayerPrefs.SetInt("leveRated", 1);
                    Application.OpenURL(linkRate_Android);
                    // Gold is saved right after it is added, so the reward persists.
                    MonoSingleton<PlayerInfo>.Instance.mData.gold += giftGold;
                    MonoSingleton<PlayerInfo>.Instance.mData.Save();
                }
            });
            // The rated event is logged on the click itself, before the close finishes and whether
            // or not the reward is granted.
            MonoSingleton<MGApplication>.Instance.googleAnalytics.LogEvent("Rate","rated",MonoSingleton<PlayerInfo>.Instance.mData.level+"",(long)Time.fixedTime);
        });
    }

    void DisplayGuideImages()
    {
            // The Android thumbnail is set without any platform check.
            defaultThumbnail.sprite = rateAndroidThumbnail;
    }

    public override void Show()
    {
        levelRate = PlayerPrefs.GetInt("leveRated");
        base.Show();

        mainWindow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        iTween.ScaleTo(mainWindow, iTween.Hash("scale", Vector3.one, "time", timeScaleWindow, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "ShowClickHere", "oncompletetarget", gameObject));
        // The marker starts at zero scale. oncompletetarget routes the tween's completion to this
        // object, so ShowClickHere grows the marker to double size once the panel has finished
        // scaling.
        clickHere.localScale = Vector3.zero;
    }

    public void ShowClickHere()
    {
        iTween.ScaleTo(clickHere.gameObject, iTween.Hash("time", 0.2f, "scale", Vector3.one * 2f, "easetype", iTween.EaseType.easeInOutQuart, "oncompletetarget", gameObject));
    }
}
