/*
 * Moves the object horizontally toward posXTo at a speed that covers the span in a random time.
 * Once it passes posXTo it jumps back to posXFrom with a new random height and time.
 */
using UnityEngine;

public class TiaMovement : MonoBehaviour {

	public float posXFrom=6.5f;
	public float posXTo=-6.5f;

	public float maxY = 0.75f;
	public float minY = -0.75f;

	public float maxTime = 2.0f;
	public float minTime = 1.0f;

	public float maxDelay = 0.2f;
	public float minDelay = 0f;

	private float posY;
	private float delay;
	private float time;

	// Use this for initialization
	void Start () {
		// These lines override the inspector values, so every pass takes between 0.2 and 0.55 s.
		maxTime = 0.55f;
		minTime = 0.2f;
		maxDelay = 1.0f;
		posY = Random.Range (minY, maxY);

		time = Random.Range (minTime, maxTime);

		delay = Random.Range (minDelay, maxDelay);
	}
	
	// Update is called once per frame
	void Update () {
			// With the default span of -13, a time of 0.5 gives a speed of -26 units per second.
			float speed=(posXTo-posXFrom)/time;
			// The two-argument Vector3 sets z to 0, and the first pass starts from the object's
			// placed x, not posXFrom.
			transform.localPosition=new Vector3(transform.localPosition.x+speed*Time.deltaTime,posY);
			int direction=speed>0?1:-1;
			// Multiplying by the sign lets one test catch overshoot in either direction; moving
			// left, x = -6.6 gives 6.6 > 6.5.
			if (transform.localPosition.x*direction>posXTo*direction){
				Restart(posXFrom);
			}
	}

	void Restart(float posX){
		posY = Random.Range (minY, maxY);
		
		time = Random.Range (minTime, maxTime);
		
		delay = Random.Range (minDelay, maxDelay);
		transform.localPosition = new Vector3 (posX, posY);
	}
}
