// Stand-in for NGUI 2's UIButtonColor: tints a widget while its button is hovered or pressed.
// The widget is tweenTarget's (else this object's); it is tweened back to its own colour afterwards.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	// Object whose widget is tinted (null = this object).
	public GameObject tweenTarget;
	public Color hover = new Color(0.9f, 0.9f, 0.9f, 1f);
	public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);

	// Seconds each colour change takes.
	public float duration = 0.2f;

	// The target's colour before any tint, taken the first time it is needed.
	[System.NonSerialized] Color mDefault;
	[System.NonSerialized] bool mHasDefault = false;

	public Color defaultColor
	{
		get
		{
			TakeDefault();
			return mDefault;
		}
		set
		{
			mDefault = value;
			mHasDefault = true;
		}
	}

	protected GameObject target
	{
		get { return (tweenTarget != null) ? tweenTarget : gameObject; }
	}

	void TakeDefault()
	{
		if (!mHasDefault)
		{
			UIWidget w = target.GetComponent<UIWidget>();
			if (w == null)
			{
				w = target.GetComponentInChildren<UIWidget>();
			}
			mDefault = (w != null) ? w.color : Color.white;
			mHasDefault = true;
		}
	}

	// Messages reach disabled behaviours too, so the handlers check enabled themselves.
	protected virtual void OnPress(bool isPressed)
	{
		if (enabled)
		{
			TakeDefault();
			TweenColor.Begin(target, duration, isPressed ? pressed : mDefault);
		}
	}

	protected virtual void OnHover(bool isOver)
	{
		if (enabled)
		{
			TakeDefault();
			TweenColor.Begin(target, duration, isOver ? hover : mDefault);
		}
	}
}
