using UnityEngine;

public class EmptyScene : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        // Moves straight on to the scene at build index 1.
        Application.LoadLevel(1);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
