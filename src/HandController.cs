/*
 * Base for hint animations that can be started, stopped while running, and hidden.
 */
using UnityEngine;

public abstract class HandController : MonoBehaviour {
	
	public abstract void Play();
	public abstract void Stop();
	public abstract void Hide();
}
