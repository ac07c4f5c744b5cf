/*
 * Draws an IMGUI debug panel that shows the player's lives and waiting time, with buttons that use
 * or add one life in the shared PlayerInfo data.
 */
using UnityEngine;

public class GUILifeTest : MonoBehaviour
{

	void OnGUI ()
	{
		string label = string.Format ("Life: {0} waiting: {1}", MonoSingleton<PlayerInfo>.Instance.mData.GetLife (), MonoSingleton<PlayerInfo>.Instance.mData.GetWatingTime ());

		GUILayout.TextField (label);

		if (GUILayout.Button ("Use Life")) {
			MonoSingleton<PlayerInfo>.Instance.mData.UseLife (1);
		}
		if (GUILayout.Button ("Mua Life")) {
			MonoSingleton<PlayerInfo>.Instance.mData.AddLife (1);
		}
	}
}
