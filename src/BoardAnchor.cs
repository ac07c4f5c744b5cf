/*
 * At Start, also in the editor, sets the object's height to the midpoint of two camera-relative
 * bounds chosen by the screen's aspect ratio.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoardAnchor : MonoBehaviour {

	public float top = 1f;
	public float bot = -0.5f;
	public float top_ipad = -0.5f;
	public float bot_ipad = -1f;

	private float top_cur = 1f;
	private float bot_cur = 0.5f;
	
	void Start () {
		AdjustScreen();
	}

	void AdjustScreen(){
		// A height/width of at least 1.4 (1920x1080 gives about 1.78) picks top and bot; squarer
		// screens such as 4:3 (1.33) get the ipad pair.
		if (((float)Screen.height / Screen.width) >=1.4f){
			top_cur = top;
			bot_cur = bot;
		} else {
			top_cur = top_ipad;
			bot_cur = bot_ipad;
		}
		transform.position = new Vector3 (transform.position.x, Camera.main.orthographicSize * (top_cur + bot_cur) / 2f, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
