/*
 * After a scene loads, resolves the target object and fills its popup-list component with items,
 * link targets and parameters, then picks the starting entry. Next it pushes the key and value of
 * the parameter at that entry to the link targets. The start selection is made while JSONredirect
 * links are disabled. Afterwards the forced shift of the shift info named by obj.source is
 * switched off.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONpop_list : JSONbase {
	public JSONobj			obj;
	public int				current;
	public string[]			item_list;
	public string[]			link_target;
	public JSONparams[]		param_list;
	
	public JSONpop_list() {
	}

	public override void onPostLoadScene()
	{
		if(obj != null)
		{
			GameObject	targetObject = obj.onApplyAction();

			if(targetObject != null)
			{
				replacePopList(targetObject);
				if(param_list != null)
				{
					// getCurrent maps the server's current value onto an index in param_list; a
					// current that matches no value and lies past the list pushes nothing.
					int	cur = getCurrent();
					if(cur < param_list.Length)
					{
						JSON_common.setPramToTargetLink(link_target, param_list[cur].key, param_list[cur].value);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The target is positioned first, so it is moved even when it has no utlUIPopupList component.
	/// </summary>
	private void replacePopList(GameObject targetObject)
	{
		obj.setPosition(targetObject);
		
		utlUIPopupList	pop_list = targetObject.GetComponent<utlUIPopupList>();
		if(pop_list != null)
		{
			// This name is looked up again in SystemDataShift at the end of this method.
			pop_list.shift_info = obj.source;
			if(link_target != null)
			{
				pop_list.link_target = link_target;
				if(param_list != null)
				{
					pop_list.param_list = param_list;
				}
			}
			
			if(item_list != null)
			{
				// Items are replaced only when item_list is present; a null list keeps the
				// component's existing items.
				pop_list.items.Clear();
				foreach(string item_name in item_list)
				{
					pop_list.items.Add(item_name);
				}
			}
			pop_list.beforeStartSelectInit();
			
			// disableLink and enableLink adjust a shared counter and must stay paired, or
			// JSONredirect._linkEnable stays false and later redirects are skipped.
			JSONredirect.disableLink();
			int	cur = getCurrent();
			pop_list.setStartSelection(cur);
			JSONredirect.enableLink();
			
			JSONshift_info	shift_info = SystemDataShift.searchShift(pop_list.shift_info);
			if(shift_info != null) shift_info._enableForceShift = false;
		}
	}

	/// <summary>
	/// Returns the index of the first parameter whose value parses to current, or current itself
	/// when none matches. With values "10","20","30": current 20 gives 1, and current 2 gives 2.
	/// </summary>
	private int getCurrent()
	{
		if(param_list != null)
		{
			for(int i=0; i<param_list.Length; ++i)
			{
				// int.Parse throws FormatException, so every parameter value must be a whole
				// number.
				if(int.Parse(param_list[i].value) == current)
				{
					return i;
				}
			}
		}

		return current;
	}
}
