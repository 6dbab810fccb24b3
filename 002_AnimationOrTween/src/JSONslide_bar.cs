/*
 * After a scene loads, resolves the target object, sets its slider maximum and passes this whole
 * object to the slider. It then pushes param_name with obj.source to the link targets when the
 * source is not empty.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONslide_bar : JSONbase {
	public JSONobj			obj;
	public int				font_type;
	public int				font_size;
	public JSON_common.JSONColor		color;
	public int				max;
	public int				limit;
	public JSONobjct_list	obj_list;
	
	public JSONparams[]		param_list;
	public JSONparams[]		variable_list;
	
	public string			buffData;
	
	public string			attack_func;
	public string			defense_func;
	
	public string[]			link_target;
	public string			param_name;

	public JSONparams[]			param;

	public int				type;

	public JSONslide_bar() {
	}
	
	public override void onPostLoadScene()
	{
		if(obj != null)
		{
			GameObject	targetObject = obj.onApplyAction();

			if(targetObject != null)
			{
				replaceBpSlider(targetObject);

				if(!string.IsNullOrEmpty(obj.source))
				{
					JSON_common.setPramToTargetLink(link_target, param_name, obj.source);
				}
			}
		}
	}

	private void replaceBpSlider(GameObject targetObject)
	{
			utlUIBpSlider	bp_slider = targetObject.GetComponent<utlUIBpSlider>();
			// A Unity object converts to false when the component is missing or destroyed. The
			// target is not repositioned here.
			if(bp_slider)
			{
				bp_slider._max = max;
				bp_slider.setBpSlider(this);
			}
	}
}
