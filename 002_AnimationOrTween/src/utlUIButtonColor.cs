using UnityEngine;

/// <summary>
/// ボタンカラー: NGUI's UIButtonColor (hover / pressed tint) plus a disabled colour, shown while
/// this component is turned off (e.g. SceneCompositeBase switches it off to make a button look
/// inactive, and back on afterwards).
/// </summary>
public class utlUIButtonColor : UIButtonColor
{
	// 無効時の色
	public Color disabled = new Color(0.5f, 0.5f, 0.5f, 1f);

	void OnEnable()
	{
		// Back to the colour the widget had before any tint (taken here the first time, so always
		// before the disabled colour is shown).
		setColor(defaultColor);
	}

	void OnDisable()
	{
		setColor(disabled);
	}

	// Sets the target's widget colour at once, stopping a tint that is still fading.
	void setColor(Color c)
	{
		GameObject go = target;
		TweenColor tc = go.GetComponent<TweenColor>();
		if (tc != null)
		{
			tc.enabled = false;
		}
		UIWidget w = go.GetComponent<UIWidget>();
		if (w == null)
		{
			w = go.GetComponentInChildren<UIWidget>();
		}
		if (w != null)
		{
			w.color = c;
		}
	}
}
