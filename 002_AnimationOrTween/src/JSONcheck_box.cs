/*
 * After the scene loads, applies the object action, positions the result and hands link_target and
 * param to its checkbox component if one is present.
 */
using UnityEngine;

[System.Serializable]
public class JSONcheck_box : JSONbase
{
	public JSONobj obj;

	public string[] link_target;

	public JSONparams param;

	public override void onPostLoadScene()
	{
		if (obj != null)
		{
			GameObject targetObject = obj.onApplyAction();
			if ((Object)targetObject != (Object)null)
			{
				replaceCheckBox(targetObject);
			}
		}
	}

	private void replaceCheckBox(GameObject targetObject)
	{
		obj.setPosition(targetObject);
		utlUICheckbox component = targetObject.GetComponent<utlUICheckbox>();
		if ((Object)component != (Object)null)
		{
			component.link_target = link_target;
			component.param = param;
		}
	}
}
