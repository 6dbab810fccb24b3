// Stand-in for NGUI 2's UIDraggablePanel: scrolls the contents of the clipped UIPanel on its object.
// The panel moves while its clip area stays put on screen. Dragging by touch is not modelled.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	// Moves the contents by 'relative' (panel units); the clip area is shifted back so it stays in place.
	public void MoveRelative(Vector3 relative)
	{
		UIPanel p = panel;
		Transform t = transform;
		Vector3 ls = t.localScale;
		t.localPosition = t.localPosition + new Vector3(relative.x * ls.x, relative.y * ls.y, 0f);
		if (p != null)
		{
			Vector2 c = p.clipCenter;
			p.clipCenter = new Vector2(c.x - relative.x, c.y - relative.y);
		}
	}

	// Scrolls back to the start: the contents' top-left corner on the clip area's top-left corner.
	public void ResetPosition()
	{
		UIPanel p = panel;
		if (p == null || p.clipping == UIDrawCall.Clipping.None)
		{
			return;
		}
		bool any = false;
		Vector2 min = Vector2.zero;
		Vector2 max = Vector2.zero;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			Vector2 a;
			Vector2 b;
			if (w.FindPanel() != p || !w.GetRect(transform, out a, out b))
			{
				continue;
			}
			min = any ? new Vector2(Mathf.Min(min.x, a.x), Mathf.Min(min.y, a.y)) : a;
			max = any ? new Vector2(Mathf.Max(max.x, b.x), Mathf.Max(max.y, b.y)) : b;
			any = true;
		}
		if (!any)
		{
			return;
		}
		Vector2 center = p.clipCenter;
		Vector2 size = p.clipArea;
		float dx = (center.x - size.x * 0.5f) - min.x;
		float dy = (center.y + size.y * 0.5f) - max.y;
		MoveRelative(new Vector3(dx, dy, 0f));
	}
}
