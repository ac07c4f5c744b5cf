/*
 * Counts objects whose renderer is visible to any camera, renames each with a Draw_ prefix, and
 * logs the total object count and the visible count.
 */
using UnityEngine;

public class DrawCall : MonoBehaviour
{
	GameObject[] allObjects = new GameObject[0];
	int drawcalls = 0;

	[ContextMenu("Print current DrawCall")]
	void Start ()
	{
		allObjects = FindObjectsOfType<GameObject> ();
		Debug.LogWarning (allObjects.Length);
		for (int i = 0; i < allObjects.Length; i++) {
			Renderer rend = allObjects [i].GetComponent<Renderer> ();
			if (rend != null) {
				if (rend.isVisible) {
					allObjects [i].name = "Draw_" + allObjects [i].name;
					drawcalls++;
	
				}
			}
		}
		Debug.Log (drawcalls);
		// The reset lets a rerun from the context menu count from zero.
		drawcalls = 0;
	}

}
