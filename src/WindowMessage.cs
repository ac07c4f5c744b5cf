/*
 * A single-button message window. SetData shows the text and stores a callback. Pressing OK plays
 * a click, closes the window and then runs the callback if one was given.
 */
using UnityEngine;

public class WindowMessage : WindowBase
{

    public UITextMesh uiLabel;
    public UIImageButton buttonOk;

    public System.Action _callback;

    public override WindowType windowType
    {
        get
        {
            return WindowType.MESSAGE;
        }
    }

    void Start()
    {
        buttonOk.SetOnClick(() =>
                {
                    ClickCallback();
                });
    }

    void ClickCallback()
    {
        MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
        Close(() =>
            {
                if (_callback != null)
                {
                    _callback();
                }
            });
    }

    public void SetData(string message, string buttonText, System.Action callback)
    {
        uiLabel.SetText(message);
        _callback = callback;
    }
}
