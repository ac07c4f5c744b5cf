// Stand-in for the analytics plug-in: it sends nothing and logs what it was asked.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title) { Debug.Log("[analytics] screen " + title); }

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("[analytics] event " + category + " / " + action + " / " + label + " / " + value);
	}
}
