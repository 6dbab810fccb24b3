/*
 * After a scene loads, resolves the target object, sets its timer label's scale and color, starts
 * the timer from obj.source and disables the timer color component.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONtimer : JSONbase {
	public JSONobj			obj;
	public int				font_type;
	public int				font_size;
	public JSON_common.JSONColor		color;
	
	public JSONtimer() {
	}

	public override void onPostLoadScene()
	{
		if(obj != null)
		{
			GameObject	targetObject = obj.onApplyAction();
			
			if(targetObject == null)
			{
				targetObject = obj.onApplyAction();
			}
			
			if(targetObject != null)
			{
				replaceTimer(targetObject);
			}
		}
	}

	private void replaceTimer(GameObject targetObject)
	{
		utlUITimer	timer = targetObject.GetComponent<utlUITimer>();
		// With no timer or a null source, nothing changes, not even the position.
		if(timer != null && obj.source != null)
		{
			UILabel	label = timer.GetComponent<UILabel>();
			
			obj.setPosition(targetObject);
			// The label is taken from the timer's own object; a font_size of 0 keeps the scale.
			if(font_size != 0) label.transform.localScale = new Vector3(font_size, font_size, 0.0f);
			if(color != null) label.color = color;
			
			// obj.source must parse as an integer, for example "90" gives 90.
			timer.SetStartTime(int.Parse(obj.source));
			
			//タイマーカラーは未使用(継続中は使われていないため)なのでスクリプトをオフる(針との不具合回避)
			utlUITimerColor		timer_color = targetObject.GetComponent<utlUITimerColor>();
			if(timer_color != null)
			{
				timer_color.enabled = false;
			}
		}
	}
}
