using UnityEngine;

/// <summary>
/// Spawns effect_skill at (0, 0, -2) once every timeEffect seconds.
/// </summary>
public class ZoroAttack : MonoBehaviour
{
	
	public GameObject effect_skill;
	public float timeEffect;
	float timeCur=0;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeCur += Time.deltaTime;
		if (timeCur >= timeEffect) {
			GameObject.Instantiate (effect_skill, new Vector3 (0, 0, -2), Quaternion.identity);
			// Subtracting instead of resetting keeps the leftover time, so the spacing between
			// spawns does not drift.
			timeCur -= timeEffect;
		}
	}
	
}
