/*
 * Runs the gift code window: the submit button hides the text field and starts a KoPClient
 * coroutine that sends the typed code, and OnGiftCodeResponse handles the reply. On success, the
 * code's serial is appended to a dot-separated list stored under the oldCode PlayerPrefs key, and
 * the returned gifts go to popupGift. Otherwise the window closes and the server's message is
 * shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class WindowGiftCode : WindowBase
{
    public UIImageButton bntSubmit;
    public UITextEdit giftCode2;
    public UIButton bntClose;
    public string demoCode;
    public PopupGift popupGift;
    // Use this for initialization
    void Start()
    {
        giftCode2.gameObject.SetActive(true);
        bntSubmit.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            // The text field stays hidden after a submit until Show turns it back on.
            giftCode2.gameObject.SetActive(false);
            StartCoroutine(MonoSingleton<KoPClient>.Instance.RequestGiftCode(giftCode2.text, OnGiftCodeResponse));
        });
        bntClose.SetOnClick(() =>
        {
            MonoSingleton<AudioController>.Instance.PlaySound(AudioType.BUTTON_CLICK);
            Close(() =>
            {
                MonoSingleton<SceneManager>.Instance.Show(GameScreen.WorldMap, true);
            });
        });
    }
    public override WindowType windowType
    {
        get
        {
            return WindowType.GIFT_CODE;
        }
    }

    public void OnGiftCodeResponse(int error, IDictionary dictionary)
    {
        // error_code is parsed from its string form, so a missing key or a non-numeric value
        // throws here.
        int errorCode = int.Parse(dictionary["error_code"].ToString());
        Debug.Log("errorCode" + errorCode);
        if (errorCode == 0)
        {
            IDictionary data = (IDictionary)dictionary["data"];
            IDictionary info = (IDictionary)data["info"];
            List<System.Object> gift = (List<System.Object>)data["gift"];
            foreach (System.Object o in gift)
            {
                Debug.Log(o);
            }
            string net = (string)info["serial"];
            // Appends to the stored list, e.g. a stored ".A1" with serial B2 becomes ".A1.B2".
            string olds = PlayerPrefs.GetString("oldCode") + "." + net;
            PlayerPrefs.SetString("oldCode", olds);
            PlayerPrefs.Save();
            Debug.Log("old Code : "+ PlayerPrefs.GetString("oldCode"));

            popupGift.Show(gift);
        }
        else
        {
            // An empty delegate is still non-null, so FinishClose deactivates the window after the
            // slide-out.
            Close(delegate
            {

            });
            string msg = (string)dictionary["msg"];
            MonoSingleton<WindowManager>.Instance.ShowMessage(msg, "", () =>
            {

            });
        }

    }
    public override void Show()
    {
        base.Show();
        background.gameObject.SetActive(true);
        giftCode2.gameObject.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
