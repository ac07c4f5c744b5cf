/*
 * A confirmation window for leaving the app. Accept plays a click and quits, and Cancel closes the
 * window and returns to the world map. Show places the panel at y 10 and slides it to y 0 with an
 * overshoot ease.
 */
using UnityEngine;

public class WindowQuit : WindowBase
{

    public UIImageButton bntAccept;
    public UIImageButton bntCancle;

    public float timeMoveWindow = 1;

    public override WindowType windowType
    {
        get
        {
            return WindowType.QUIT;
        }
    }
    
    void Start()
    {
        bntAccept.SetOnClick(() =>
                             {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            Debug.Log("Quit");
            Application.Quit();
        });

        bntCancle.SetOnClick(() =>
                             {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            Close(() =>
            {
                MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap, true);
            });
        });
    }

    void Update()
    {    
            
    }

    public override void Show()
    {
        base.Show();
        // The panel takes this window's x and z, so only its height changes during the slide.
        mainWindow.transform.position = new Vector3(transform.position.x, 10, transform.position.z);
        iTween.MoveTo(mainWindow, iTween.Hash("y", 0, "time", timeMoveWindow, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "FinishShow"));
    }

    public override void Close(System.Action callBack)
    {
		base.Close(callBack);
    }
}
