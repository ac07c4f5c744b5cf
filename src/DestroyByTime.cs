/*
 * Destroys this GameObject lifetime seconds after Start runs.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour {
	public float lifetime = 2;

	void Start () {
		Destroy (gameObject, lifetime);
	}
}
