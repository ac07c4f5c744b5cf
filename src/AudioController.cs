using UnityEngine;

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
