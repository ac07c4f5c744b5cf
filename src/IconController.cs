using UnityEngine;

public class IconController : MonoBehaviour {
	/// <summary>
	/// Public so Unity serializes it and it can be set per icon in the Inspector.
	/// </summary>
	public int levelUnlock;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
