// Stand-in for NGUI 2's UICamera: the UI's touch input, with the stand-in's Tap(go) as the way taps arrive.
// There is no screen to touch; Tap sends the press, release and click messages NGUI would send to go.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// One touch (or the mouse): where it is and how far it moved last.
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
	}

	// The touch whose event is being sent (null between events).
	public static MouseOrTouch currentTouch;

	// The last touch that sent an event.
	public static MouseOrTouch lastTouch;

	// Sends funcName (with obj) to go if go is active; a missing receiver is fine.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Stand-in entry point: a tap on go, as NGUI delivers it: OnPress(true), OnPress(false), OnClick;
	// Input reports the touch (GetMouseButtonDown/Up(0)) during the next frame.
	// Returns false (and sends nothing) unless go is active in the hierarchy, has an enabled collider
	// and its UI takes input (see AcceptsInput).
	public static bool Tap(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return false;
		}
		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled)
		{
			return false;
		}
		if (!AcceptsInput(go))
		{
			return false;
		}
		MouseOrTouch touch = new MouseOrTouch();
		touch.pos = ScreenPosition(go);
		touch.delta = Vector2.zero;
		currentTouch = touch;
		lastTouch = touch;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		currentTouch = null;
		Engine.PressMouse();
		return true;
	}

	// The UI an object belongs to is its nearest ancestor (or itself) that holds a UICamera somewhere below it.
	// That UI takes input while at least one of those UICameras is enabled on an active object, which is how
	// the game blocks input by turning UICameras off. An object with no UICamera above it always takes input.
	static bool AcceptsInput(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UICamera[] cams = t.GetComponentsInChildren<UICamera>(true);
			if (cams.Length == 0)
			{
				continue;
			}
			foreach (UICamera cam in cams)
			{
				if (cam.enabled && cam.gameObject.activeInHierarchy)
				{
					return true;
				}
			}
			return false;
		}
		return true;
	}

	// Where go would be on the screen: under a UIRoot one local unit of the root is one pixel of its
	// active height, with the origin at the centre of the screen.
	static Vector2 ScreenPosition(GameObject go)
	{
		Transform t = go.transform;
		Transform space = null;
		float scale = 1f;
		for (Transform p = t.parent; p != null; p = p.parent)
		{
			UIRoot root = p.GetComponent<UIRoot>();
			if (root != null)
			{
				space = p;
				if (root.activeHeight > 0)
				{
					scale = (float)Screen.height / root.activeHeight;
				}
				break;
			}
		}
		Vector3 v = (space != null) ? space.InverseTransformPoint(t.position) : t.position;
		return new Vector2(Screen.width * 0.5f + v.x * scale, Screen.height * 0.5f + v.y * scale);
	}
}
