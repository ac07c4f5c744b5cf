/*
 * Sets a uniform x and y scale once at Start from the main camera's orthographic size and height.
 */
using UnityEngine;

public class FixHeightScaler : MonoBehaviour {
	public float height;
	void Start () {
		this.UpdateScale();
	}
	
	void UpdateScale() {
		// For example, orthographicSize 5 and height 500 give 5 * 200 / 500 = 2.
		float scale = Camera.main.orthographicSize * 200f / height;
		this.transform.localScale = new Vector3 (scale, scale, 1);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
