// Stand-in for NGUI 2's UISlider: a 0..1 value that stretches its foreground and notifies a receiver.
// The foreground becomes fullSize times the value; eventReceiver gets functionName with the new value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	// The slider whose notification is being sent.
	public static UISlider current;

	// Stretched to fullSize times the value along the slider's direction.
	public Transform foreground;
	public Direction direction = Direction.Horizontal;
	public Vector2 fullSize = new Vector2(200f, 20f);
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (rawValue != v)
			{
				rawValue = v;
				UpdateForeground();
				Notify();
			}
		}
	}

	void UpdateForeground()
	{
		if (foreground == null)
		{
			return;
		}
		Vector3 s = foreground.localScale;
		if (direction == Direction.Horizontal)
		{
			s.x = fullSize.x * rawValue;
		}
		else
		{
			s.y = fullSize.y * rawValue;
		}
		foreground.localScale = s;
	}

	void Notify()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			UISlider previous = current;
			current = this;
			eventReceiver.SendMessage(functionName, rawValue, SendMessageOptions.DontRequireReceiver);
			current = previous;
		}
	}
}
