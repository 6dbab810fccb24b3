/*
 * After the scene loads, looks for the target among all sliders, falling back to the plain object
 * action, and positions it. It then sets the gauge's current value from source, its max, and its
 * width and height when positive, and runs settingCheck.
 */
using UnityEngine;

[System.Serializable]
public class JSONgauge : JSONbase
{
	public JSONobj obj;

	public int max;

	public int width;

	public int height;

	public override void onPostLoadScene()
	{
		if (obj != null)
		{
			GameObject targetObject = obj.applyActionByList(SceneRootInfo.findInSliderAll);
			if ((Object)targetObject == (Object)null)
			{
				targetObject = obj.onApplyAction();
			}
			if ((Object)targetObject != (Object)null)
			{
				replaceGauge(targetObject);
			}
		}
	}

	private void replaceGauge(GameObject targetObject)
	{
		obj.setPosition(targetObject);
		utlUIGauge component = targetObject.GetComponent<utlUIGauge>();
		if ((Object)component != (Object)null)
		{
			// source must be integer text, or int.Parse throws.
			component._current = int.Parse(obj.source);
			component._max = max;
			if (width > 0)
			{
				component._width = width;
			}
			if (height > 0)
			{
				component._height = height;
			}
			component.settingCheck();
		}
	}
}
