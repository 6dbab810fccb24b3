/*
 * After a scene loads, finds the target among all sliders or falls back to the normal lookup,
 * positions it and sets the gauge from obj.source and the size and delta fields.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONtimer_gauge : JSON_link_base {
	public JSONobj			obj;
	public int				max;			//ゲージの最大表示値
	public int				width;			//ゲージの横サイズ
	public int				height;			//ゲージの高さ
	public int				delta;			//ゲージの増減分
	public int				sec;			//ゲージ増減を秒換算してサブミットする基準
	
	public JSONtimer_gauge() {
	}

	public override void onPostLoadScene()
	{
		if(obj != null)
		{
			GameObject	targetObject = obj.applyActionByList(SceneRootInfo.findInSliderAll);
			
			if(targetObject == null)
			{
				targetObject = obj.onApplyAction();
			}
			
			if(targetObject != null)
			{
				replaceTimerGauge(targetObject);
			}
		}
	}

	private void replaceTimerGauge(GameObject targetObject)
	{
		// Positioning happens even when no gauge component is present.
		obj.setPosition(targetObject);
		
		utlUITimerGauge	timer_gauge = targetObject.GetComponent<utlUITimerGauge>();
		if(timer_gauge != null && obj.source != null)
		{
			// The first argument is parsed from obj.source with int.Parse and throws on a
			// non-numeric value.
			timer_gauge.SetGaugeParameter(int.Parse(obj.source), max, width, height);
			timer_gauge._delta = delta;
			timer_gauge._delta_submitSec = sec;
		}
	}
}
