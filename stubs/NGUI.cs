// Stand-in for the touch UI plug-in: the UI camera with the current touch, and buttons that run the
// action set with SetOnClick when the OnClick message reaches them while enabled. The host sends
// OnClick, OnPress, OnDragStart, OnDrag(delta) and OnDragEnd as the touch system does.
using System;
using UnityEngine;

public class UICamera : Behaviour
{
	public class MouseOrTouch { public Vector2 pos; }

	public static Camera mainCamera { get { return Camera.main; } }
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	/// <summary>Sends a touch event to TARGET as the touch system does: a disabled button gets none.</summary>
	public static bool Notify(GameObject target, string message, object value)
	{
		UIButtonColor button = target.GetComponent<UIButtonColor>();
		if (!target.activeInHierarchy || (button != null && !button.isEnabled)) return false;
		target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public bool isEnabled = true;
	Action onClick;

	public void SetOnClick(Action action) { onClick = action; }

	void OnClick()
	{
		if (isEnabled && onClick != null) onClick();
	}
}

public class UIButton : UIButtonColor { }

public class UIImageButton : UIButtonColor { }
