/*
 * Reports app events to analytics. Awake enables gaV3, disables gaWP and caches gaV3's analytics
 * component, so Awake must run before Start and OnApplicationQuit use it. Start logs a screen view
 * only on local-area reachability and keeps the screen from sleeping.
 */
using UnityEngine;
[ExecuteInEditMode]
public class MGApplication : MonoSingleton<MGApplication>
{
    public static string AppName = "King of Pirates";

    public GameObject gaWP;
    public GameObject gaV3;

    [HideInInspector]
    public GoogleAnalyticsV3 googleAnalytics;

    void Awake()
    {
        gaWP.SetActive(false);
        gaV3.SetActive(true);
        googleAnalytics = gaV3.GetComponent<GoogleAnalyticsV3>();
    }

    // Use this for initialization
    void Start ()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            googleAnalytics.LogScreen("GamePlay");
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    void OnApplicationQuit()
    {
        // The first-quit event is sent once: the flag is cleared and saved first, so later quits
        // send only the plain exit event. Both events carry the player level as text and the
        // elapsed seconds truncated to an int.
        if (PlayerInfo.Instance.mData.IsFirstQuit())
        {
            PlayerInfo.Instance.mData.isFirstQuit = false;
            PlayerInfo.Instance.mData.Save();
            googleAnalytics.LogEvent("game", "First exit", string.Empty + PlayerInfo.Instance.mData.level, (int) Time.fixedTime);
        }
        googleAnalytics.LogEvent("game", "exit", string.Empty + PlayerInfo.Instance.mData.level, (int)Time.fixedTime);
        
    }
}
