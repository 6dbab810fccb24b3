// Stand-in for NGUI 2's UILabel: a text widget that keeps its text, font and line width; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineWidth = 0;

	// Never null: null is stored as an empty string.
	public string text
	{
		get { return mText; }
		set
		{
			string v = value ?? "";
			if (mText != v)
			{
				mText = v;
				MarkAsChanged();
			}
		}
	}

	public UIFont font
	{
		get { return mFont; }
		set
		{
			if (mFont != value)
			{
				mFont = value;
				MarkAsChanged();
			}
		}
	}

	// Maximum line width in pixels (0 = no wrapping).
	public int lineWidth
	{
		get { return mMaxLineWidth; }
		set
		{
			if (mMaxLineWidth != value)
			{
				mMaxLineWidth = value;
				MarkAsChanged();
			}
		}
	}

	public override Material material
	{
		get { return (mFont != null) ? mFont.material : null; }
	}

	// Printed size in font units, taking each character as one unit wide and each line as one unit high.
	public override Vector2 relativeSize
	{
		get
		{
			if (string.IsNullOrEmpty(mText))
			{
				return Vector2.zero;
			}
			// Characters that fit in lineWidth at the current scale.
			int perLine = 0;
			if (mMaxLineWidth > 0)
			{
				float scale = cachedTransform.localScale.x;
				perLine = (scale > 0f) ? Mathf.Max(1, (int)(mMaxLineWidth / scale)) : 0;
			}
			int width = 0;
			int lines = 0;
			foreach (string line in mText.Split('\n'))
			{
				int len = line.TrimEnd('\r').Length;
				if (perLine > 0 && len > perLine)
				{
					lines += (len + perLine - 1) / perLine;
					width = Mathf.Max(width, perLine);
				}
				else
				{
					lines += 1;
					width = Mathf.Max(width, len);
				}
			}
			return new Vector2(width, lines);
		}
	}
}
