using UnityEngine;

/// <summary>
/// A text field the player types into.
/// </summary>
public class UITextEdit : MonoBehaviour {
	public string text = string.Empty;
}
