/*
 * After a scene loads, configures the paging list on the target object much as the popup list
 * does, applies shift offsets and pushes the current parameter to the link targets. Here current
 * is used directly as the parameter index.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONsw_list : JSONbase {
	public JSONobj		obj;
	public int			current;
	public string[]		link_target;
	public JSONparams[]	param_list;
	
	public JSONsw_list() {
	}

	public override void onPostLoadScene()
	{
		if(obj != null)
		{
			GameObject	targetObject = obj.onApplyAction();
			
			if(targetObject != null)
			{
				//switchリストのセット
				replaceSwList(targetObject);
				//リンクデータをセット
				if(param_list != null && current < param_list.Length)
				{
					// Unlike the popup list there is no value lookup, so a current at or beyond
					// the list length pushes nothing.
					JSON_common.setPramToTargetLink(link_target, param_list[current].key, param_list[current].value);
				}
			}
		}
	}
	
	private void replaceSwList(GameObject targetObject)
	{
		obj.setPosition(targetObject);
		
		utlUIPagingList	sw_list = targetObject.GetComponent<utlUIPagingList>();
		if(sw_list != null)
		{
			sw_list.shift_info = obj.source;
			if(link_target != null)
			{
				sw_list.link_target = link_target;
				if(param_list != null)
				{
					sw_list.param_list = param_list;
				}
			}

			//すべてをアクティブに
			sw_list.activeAll();
			// Links are locked while the current tab is set, and the counter must be released
			// right after.
			JSONredirect.disableLink();
			//指定されたナンバーのタブをアクティブに
			sw_list.setCurrentNo(current);
			JSONredirect.enableLink();
			
			//追加で指定
			for(int i=0; i<SystemDataShift.getShiftInfoLength(obj.source); ++i)
			{
				// Offsets are applied for every index and then for 0 again, so with 3 entries the
				// order is 0, 1, 2, 0 and index 0 is applied last.
				SystemDataShift.doShiftOffsetOfTop(obj.source, i);
			}
			
			SystemDataShift.doShiftOffsetOfTop(obj.source, 0);
			
			JSONshift_info	shift_info = SystemDataShift.searchShift(sw_list.shift_info);
			if(shift_info != null) shift_info._enableForceShift = false;
				
				// The reset runs after all shift changes and the forced-shift switch-off.
				sw_list.reset();
		}
	}
}
