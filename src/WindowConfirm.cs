/*
 * Shows a yes/no dialog: SetData sets the message and two callbacks, and each button closes the
 * window and runs its callback once the close animation ends. A button whose callback is null does
 * nothing; only the cancel button plays the click sound.
 */
using UnityEngine;
using System;

public class WindowConfirm : WindowBase {

    public UITextMesh uiLabel;
    public UIImageButton buttonOk;
    public UIImageButton buttonCancel;

    Action _okCallback;
    Action _cancelCallback;

    public override WindowType windowType {
        get { return WindowType.CONFIRM; }
    }

    void Start() {
        buttonOk.SetOnClick(() =>
        {
            if (_okCallback != null) {
                Close(() =>
                {
                    _okCallback();
                });
            }
        });

        buttonCancel.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);

            if (_cancelCallback != null) {
                Close(() =>
                {
                    _cancelCallback();
                });
            }
        });
    }

    public void SetData(string message, Action OKcallback, Action CancelCallback) {
        uiLabel.SetText(message);
        _okCallback = OKcallback;
        _cancelCallback = CancelCallback;
    }
}
