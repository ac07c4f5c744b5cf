/*
 * Sends a gift code, together with the code stored under the oldCode key in PlayerPrefs, as a GET
 * query and passes the JSON reply, parsed into a dictionary, to a callback. RequestGiftCode is a
 * coroutine, so callers start it with StartCoroutine; the object survives scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;
using MiniJSON;

public class KoPClient : MonoSingleton<KoPClient> {
    public string host = "http://giftcode.example/giftcode";

    void Awake() {
        DontDestroyOnLoad (this);
    }

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// The callback gets status -1 when the request reports an error and 0 otherwise; the body is
    /// parsed as JSON in both cases.
    /// </summary>
    public IEnumerator RequestGiftCode(string code, Action<int, IDictionary> callback) {
        Debug.Log ("RequestRemoteConfig");
        string oldCode = PlayerPrefs.GetString ("oldCode");
        string URL = host + "/gift.php?code=" + Uri.EscapeDataString(code) + "&oldCode=" + Uri.EscapeDataString(oldCode);
        Debug.Log (URL);

        WWW w = new WWW(URL);

        // Suspends the coroutine until the download finishes.
        yield return w;
        Debug.Log (w.text);

        if (w.error != null) {
            IDictionary response = (IDictionary)Json.Deserialize(w.text);
            callback.Invoke(-1, response);
        } else {
            IDictionary response = (IDictionary)Json.Deserialize(w.text);
            callback.Invoke(0, response);
        }
    }
}
