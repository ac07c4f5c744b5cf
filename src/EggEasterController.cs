/*
 * Counts clicks on this object and, after CLICK_MAX clicks with no gap longer than TIME_OUT
 * seconds, asks for confirmation before resetting the player's saved data and reloading scene 0.
 */
using UnityEngine;

public class EggEasterController : MonoBehaviour
{
    int clickCount = 0;

    float timeOut = 0;
    public float TIME_OUT;
    public int CLICK_MAX;

    // Use this for initialization
    void Start()
    {
    }
	
    // Update is called once per frame
    void Update()
    {
        timeOut -= Time.deltaTime;
        // When the countdown runs out between clicks, the count drops back to zero and the
        // countdown restarts.
        if (timeOut < 0)
        {
            clickCount = 0;
            timeOut = TIME_OUT;
        }
    }

    void OnClick()
    {
        clickCount++;
        Debug.Log("Click Egg:" + clickCount);
        if (clickCount >= CLICK_MAX)
        {
            MonoSingleton<WindowManager>.Instance.ShowMessage("Erase all!", "Xóa hết", () =>
            {
                MonoSingleton<PlayerInfo>.Instance.mData.Reset();
                Application.LoadLevel(0);
            });
            clickCount = 0;
        }
        timeOut = TIME_OUT;
    }
}
