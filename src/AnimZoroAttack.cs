/*
 * Each frame, scrolls the main texture on this object's renderer by adding uvAnimationRate times
 * the frame time to an offset that starts at (1, -1), so the speed does not depend on frame rate.
 */
using UnityEngine;

public class AnimZoroAttack : MonoBehaviour {
	public float scrollSpeed;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 1.0f );
	private Vector2 uvOffset = new Vector2( 1f, -1f );
	public Mesh mesh;
	public Texture skill_Zoro_Left;
	public Texture skill_Zoro_Right;

	// Use this for initialization
	void Start () {
		mesh =  GetComponent<MeshFilter>().mesh;
	}
	
	// Update is called once per frame
	void Update () {
		SwapUV ();
	}
	void SwapUV()
	{
		Debug.Log ("uv Offset" + uvOffset);
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		GetComponent<Renderer>().material.SetTextureOffset( "_MainTex", uvOffset );
	}
}
