// Stand-in for NGUI 2's UIPanel: collects the widgets below it into draw calls, leaving out those outside its clip area.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;

	// Clip area in the panel's local space: centre and size. A size of 0 on an axis means the screen's size
	// in pixels on that axis (a UI root makes local units pixels).
	[SerializeField] Vector2 mClipCenter = Vector2.zero;
	[SerializeField] Vector2 mClipSize = Vector2.zero;

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	internal Vector2 clipCenter
	{
		get { return mClipCenter; }
		set { mClipCenter = value; }
	}

	// The clip size actually used (0 replaced by the screen size).
	internal Vector2 clipArea
	{
		get
		{
			return new Vector2((mClipSize.x > 0f) ? mClipSize.x : Screen.width, (mClipSize.y > 0f) ? mClipSize.y : Screen.height);
		}
	}

	// What the panel would draw now: one draw call per material among its visible widgets.
	// Empty when the panel is off or every widget is empty or clipped away.
	public List<UIDrawCall> drawCalls
	{
		get
		{
			List<UIDrawCall> list = new List<UIDrawCall>();
			if (!enabled || !gameObject.activeInHierarchy)
			{
				return list;
			}
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				if (!w.enabled || w.FindPanel() != this || !IsVisible(w))
				{
					continue;
				}
				Material mat = w.material;
				UIDrawCall dc = list.Find(d => d.material == mat);
				if (dc == null)
				{
					dc = new UIDrawCall(mat);
					list.Add(dc);
				}
				dc.widgets.Add(w);
			}
			return list;
		}
	}

	// True when the widget has an area and, with clipping on, overlaps the clip area.
	internal bool IsVisible(UIWidget w)
	{
		Vector2 min;
		Vector2 max;
		if (!w.GetRect(transform, out min, out max))
		{
			return false;
		}
		if (mClipping == UIDrawCall.Clipping.None)
		{
			return true;
		}
		Vector2 size = clipArea;
		if (max.x <= mClipCenter.x - size.x * 0.5f || min.x >= mClipCenter.x + size.x * 0.5f)
		{
			return false;
		}
		if (max.y <= mClipCenter.y - size.y * 0.5f || min.y >= mClipCenter.y + size.y * 0.5f)
		{
			return false;
		}
		return true;
	}
}
