// Stand-in for NGUI 2's UIButtonMessage: on a chosen touch event, sends functionName to target (or to its own object).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	// Which event sends the message.
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	// Messages reach disabled behaviours too, so each handler checks enabled itself.
	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
		{
			Send();
		}
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
		{
			Send();
		}
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick)
		{
			Send();
		}
	}

	// The receiver gets the button's GameObject as the argument.
	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject go = (target != null) ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
