using UnityEngine;

public class WorldMapHUDAnchorBottom : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Align();
	}
	
	/// <summary>
	/// Puts the object on the bottom edge of an orthographic main camera centered at y 0.
	/// </summary>
	private void Align() {
		float y = -Camera.main.orthographicSize;
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
		
	}
	// Update is called once per frame
	void Update () {
	}
}
