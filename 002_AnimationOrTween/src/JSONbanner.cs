/*
 * After the scene loads, runs the object's post-load step, then rebuilds the target banner. Its
 * list's items are activated, each direct child is hidden and registered under its name with the
 * scene root, and the source's data shifts are applied. Finally the list is reset and the banner
 * interval is set.
 */
using UnityEngine;

public class JSONbanner : JSONbase
{
	public JSONobj obj;

	public int interval = 5000;

	public override void onPostLoadScene()
	{
		if (obj != null)
		{
			obj.onPostLoadScene();
			GameObject targetObject = obj.getTargetObject();
			if ((Object)targetObject != (Object)null)
			{
				replaceBanner(targetObject);
			}
		}
	}

	private void replaceBanner(GameObject targetObject)
	{
		utlUIListBase component = targetObject.GetComponent<utlUIListBase>();
		if ((Object)component != (Object)null)
		{
			component.activeAll();
		}
		for (int num = targetObject.transform.GetChildCount() - 1; num >= 0; num--)
		{
			Transform child = targetObject.transform.GetChild(num);
			child.gameObject.active = false;
			SceneRootInfo.addHideWithName(child.name, child.gameObject);
		}
		for (int i = 0; i < SystemDataShift.getShiftInfoLength(obj.source); i++)
		{
			SystemDataShift.doShiftOffsetOfTop(obj.source, i);
		}
		if ((Object)component != (Object)null)
		{
			component.reset();
		}
		utlUIBanner banner = targetObject.GetComponent<utlUIBanner>();
		if ((Object)banner != (Object)null)
		{
			// interval is in milliseconds; the default 5000 becomes 5 seconds.
			banner.interval = (float)interval * 0.001f;
		}
	}
}
