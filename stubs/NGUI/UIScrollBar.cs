// Stand-in for NGUI 2's UIScrollBar: places and sizes its bar from scrollValue and barSize; alpha fades it.
// The bar (foreground) is barSize of the track (background); at alpha 0 the collider is switched off.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public UISprite background;
	public UISprite foreground;
	public Direction direction = Direction.Horizontal;

	[SerializeField] float mScroll = 0f;
	[SerializeField] float mSize = 1f;
	[SerializeField] float mAlpha = 1f;

	// 0 = left (or top) end, 1 = right (or bottom) end.
	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mScroll != v)
			{
				mScroll = v;
				UpdateBar();
			}
		}
	}

	// Bar length as a fraction of the track.
	public float barSize
	{
		get { return mSize; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mSize != v)
			{
				mSize = v;
				UpdateBar();
			}
		}
	}

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = Mathf.Clamp01(value);
			SetAlpha(background, mAlpha);
			SetAlpha(foreground, mAlpha);
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = mAlpha > 0.001f;
			}
		}
	}

	static void SetAlpha(UISprite s, float a)
	{
		if (s != null)
		{
			Color c = s.color;
			c.a = a;
			s.color = c;
		}
	}

	// Sizes and places the foreground inside the background (siblings, both sized by their scale).
	void UpdateBar()
	{
		if (background == null || foreground == null)
		{
			return;
		}
		Transform bg = background.cachedTransform;
		Transform fg = foreground.cachedTransform;
		Vector2 bgPivot = background.pivotFraction;
		Vector2 fgPivot = foreground.pivotFraction;
		Vector3 scale = fg.localScale;
		Vector3 pos = fg.localPosition;
		if (direction == Direction.Horizontal)
		{
			float track = bg.localScale.x;
			float bar = track * mSize;
			float left = bg.localPosition.x - bgPivot.x * track + (track - bar) * mScroll;
			scale.x = bar;
			pos.x = left + fgPivot.x * bar;
		}
		else
		{
			float track = bg.localScale.y;
			float bar = track * mSize;
			float top = bg.localPosition.y + (1f - bgPivot.y) * track - (track - bar) * mScroll;
			scale.y = bar;
			pos.y = top - (1f - fgPivot.y) * bar;
		}
		fg.localScale = scale;
		fg.localPosition = pos;
	}
}
