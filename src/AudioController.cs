using UnityEngine;

/// <summary>
/// The values index audioClip, so the array order must match these numbers.
/// </summary>
public enum AudioType
{
	ShootingCannon_Ship_Fire = 0,
	Going_in_the_water_1 = 1,
	Attack_by_mushroom_2=2,
	Attack_with_big_sword=3,
	Get_Item=4,
	Win=5,
	Cannon_but_not_fire=6,
}

public class AudioController : MonoSingleton<AudioController> {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	public AudioClip[] audioClip;
	public void PlaySound(AudioType audioType)
	{
		// Needs an AudioSource on this object; an AudioType with no clip in the array throws.
		GetComponent<AudioSource>().PlayOneShot(audioClip[(int)audioType]);
		
	}
	
}
