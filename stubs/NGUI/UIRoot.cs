// Stand-in for NGUI 2's UIRoot: scales the UI so that one local unit is one pixel of the chosen screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// True: use the real screen height; false: use manualHeight.
	public bool automatic = true;
	public int manualHeight = 720;

	// The height in pixels the UI is laid out for.
	public int activeHeight
	{
		get
		{
			if (automatic || manualHeight <= 0)
			{
				return Screen.height;
			}
			return manualHeight;
		}
	}

	void Start()
	{
		ApplyScale();
	}

	void Update()
	{
		ApplyScale();
	}

	// The UI camera spans 2 units vertically, so a scale of 2 / height makes units pixels.
	void ApplyScale()
	{
		int h = activeHeight;
		if (h > 0)
		{
			float s = 2f / h;
			Transform t = transform;
			Vector3 ls = t.localScale;
			if (ls.x != s || ls.y != s || ls.z != s)
			{
				t.localScale = new Vector3(s, s, s);
			}
		}
	}
}
