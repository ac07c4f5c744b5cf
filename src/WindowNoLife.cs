/*
 * Shown when the player has no lives left. The window scales in from 0.2 with an overshoot tween
 * and refreshes the life count and refill countdown every frame. Its buttons open the buy-life
 * popup or close the window back to the world map.
 */
using UnityEngine;

public class WindowNoLife : WindowBase
{

    public UIImageButton bntClose;
    public UIImageButton bntRefill;


    public PopuBuyLife buyLife;

    public UITextMesh countLife;

    public UITextMesh lbLifeFilledTime;

    public float timeScaleWindow = 1;

    public override WindowType windowType
    {
        get
        {
            return WindowType.NO_LIFE;
        }
    }

    void Start()
    {
        bntClose.SetOnClick(() =>
        {
            Close(() =>
                {
                    MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap, true);
                });
        });

        bntRefill.SetOnClick(() =>
                             {
            buyLife.Show();
        });
    }

    void Update()
    {
        int watingTime = MonoSingleton<PlayerInfo>.Instance.mData.GetWatingTime();
        // The waiting time is in seconds and is split into minutes and zero-padded seconds; for
        // example, 125 shows "+1 after 2:05".
        lbLifeFilledTime.SetText("+1 after " + (watingTime / 60) + ":" + (watingTime % 60).ToString("00"));
        countLife.SetText(MonoSingleton<PlayerInfo>.Instance.mData.GetLife() + " / 7");
    }

    public override void Show()
    {
        base.Show();
        mainWindow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        iTween.ScaleTo(mainWindow, iTween.Hash("scale", Vector3.one, "time", timeScaleWindow, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "FinishShow"));
    }

    public void CloseWindowNoLife()
    {
        Close(() =>
        {
            MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap, true);
        });
    }

}
