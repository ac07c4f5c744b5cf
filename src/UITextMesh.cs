using UnityEngine;

/// <summary>
/// A label: SetText writes into the TextMesh on the same object.
/// </summary>
public class UITextMesh : MonoBehaviour {
	public void SetText(string text) {
		GetComponent<TextMesh>().text = text;
	}
}
