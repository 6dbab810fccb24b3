// Stand-in for NGUI 2's TweenColor: tweens the colour of the widget (or light) on its object from 'from' to 'to'.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// The colour of the widget on this object (or below it), else of its light.
	public Color color
	{
		get
		{
			UIWidget w = FindWidget();
			if (w != null)
			{
				return w.color;
			}
			Light l = GetComponent<Light>();
			return (l != null) ? l.color : Color.white;
		}
		set
		{
			UIWidget w = FindWidget();
			if (w != null)
			{
				w.color = value;
				return;
			}
			Light l = GetComponent<Light>();
			if (l != null)
			{
				l.color = value;
			}
		}
	}

	UIWidget FindWidget()
	{
		UIWidget w = GetComponent<UIWidget>();
		return (w != null) ? w : GetComponentInChildren<UIWidget>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	// Tweens go's colour from what it is now to 'color' over duration seconds (at once when duration <= 0).
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
