/*
 * After the scene loads, applies the object action and runs every data shift registered for the
 * object's source. When a call message is set, it also switches each child area animation to IN
 * and resets every child call component, inactive ones included, with that message.
 */
using UnityEngine;

[System.Serializable]
public class JSONCall : JSONbase
{
	public string call_msg;

	public int is_new;

	public JSONobj obj;

	public override void onPostLoadScene()
	{
		if (obj != null)
		{
			GameObject gameObject = obj.onApplyAction();
			for (int i = 0; i < SystemDataShift.getShiftInfoLength(obj.source); i++)
			{
				SystemDataShift.doShiftOffsetOfTop(obj.source, i);
			}
			if ((bool)gameObject && call_msg.Length > 0)
			{
				utlVirtualAreaAnimation[] areaAnimations = gameObject.GetComponentsInChildren<utlVirtualAreaAnimation>();
				foreach (utlVirtualAreaAnimation areaAnimation in areaAnimations)
				{
					areaAnimation.setAnimationTYPE(utlVirtualAreaAnimation.TYPE.IN);
				}
				utlUICall[] calls = gameObject.GetComponentsInChildren<utlUICall>(true);
				foreach (utlUICall call in calls)
				{
					call.Reset(call_msg);
				}
			}
		}
	}
}
