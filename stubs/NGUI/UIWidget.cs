// Stand-in for NGUI 2's UIWidget: the base of labels and sprites; holds colour, depth and pivot, draws nothing.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	// Which point of the widget sits on its transform's position.
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth = 0;

	// Set by MarkAsChanged, cleared by OnUpdate.
	[System.NonSerialized] protected bool mChanged = true;

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				MarkAsChanged();
			}
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot != value)
			{
				mPivot = value;
				MarkAsChanged();
			}
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				MarkAsChanged();
			}
		}
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	// Material the widget would be drawn with (draw calls are grouped by it).
	public virtual Material material
	{
		get { return null; }
	}

	// Size in local units before the transform's scale; sprites are 1x1 and are sized by their scale.
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	public void MarkAsChanged()
	{
		mChanged = true;
	}

	// Brings the widget up to date after a change; returns true when something had changed.
	public virtual bool OnUpdate()
	{
		bool changed = mChanged;
		mChanged = false;
		return changed;
	}

	// Pivot as fractions of the size: x 0 = left edge, 1 = right edge; y 0 = bottom edge, 1 = top edge.
	internal Vector2 pivotFraction
	{
		get
		{
			float x = 0.5f;
			float y = 0.5f;
			switch (mPivot)
			{
				case Pivot.TopLeft: x = 0f; y = 1f; break;
				case Pivot.Top: y = 1f; break;
				case Pivot.TopRight: x = 1f; y = 1f; break;
				case Pivot.Left: x = 0f; break;
				case Pivot.Right: x = 1f; break;
				case Pivot.BottomLeft: x = 0f; y = 0f; break;
				case Pivot.Bottom: y = 0f; break;
				case Pivot.BottomRight: x = 1f; y = 0f; break;
			}
			return new Vector2(x, y);
		}
	}

	// The widget's rectangle in the local space of 'space' (min and max corners).
	// Returns false when the widget has no area (e.g. an empty label).
	internal bool GetRect(Transform space, out Vector2 min, out Vector2 max)
	{
		min = Vector2.zero;
		max = Vector2.zero;
		Vector2 size = relativeSize;
		if (size.x <= 0f || size.y <= 0f)
		{
			return false;
		}
		Vector2 p = pivotFraction;
		float x0 = -p.x * size.x;
		float y0 = -p.y * size.y;
		Transform t = cachedTransform;
		for (int i = 0; i < 4; ++i)
		{
			Vector3 local = new Vector3(x0 + ((i & 1) != 0 ? size.x : 0f), y0 + ((i & 2) != 0 ? size.y : 0f), 0f);
			Vector3 world = t.TransformPoint(local);
			Vector3 v = (space != null) ? space.InverseTransformPoint(world) : world;
			if (i == 0)
			{
				min = new Vector2(v.x, v.y);
				max = min;
			}
			else
			{
				min = new Vector2(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y));
				max = new Vector2(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y));
			}
		}
		return true;
	}

	// The UIPanel that draws this widget: the nearest one on this object or its parents.
	internal UIPanel FindPanel()
	{
		Transform t = cachedTransform;
		while (t != null)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null)
			{
				return p;
			}
			t = t.parent;
		}
		return null;
	}
}
