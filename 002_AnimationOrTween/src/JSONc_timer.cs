/*
 * After the scene loads, applies the object action and checks whether source holds a start time
 * and the target has a timer or colored timer. If so, it disables the plain timer and adds a
 * colored timer when missing. It then positions and styles the label and passes in the start time
 * and the color thresholds.
 */
using UnityEngine;

[System.Serializable]
public class JSONc_timer : JSONbase
{
	public JSONobj obj;

	public int font_type;

	public int font_size;

	public JSON_common.JSONColor color;

	public JSONchange_color[] color_list;

	public override void onPostLoadScene()
	{
		if (obj != null)
		{
			GameObject gameObject = obj.onApplyAction();
			if ((Object)gameObject == (Object)null)
			{
				gameObject = obj.onApplyAction();
			}
			if ((Object)gameObject != (Object)null)
			{
				replaceTimer(gameObject);
			}
		}
	}

	private void replaceTimer(GameObject targetObject)
	{
		if (!string.IsNullOrEmpty(obj.source))
		{
			utlUITimer timer = targetObject.GetComponent<utlUITimer>();
			utlUITimerColor timerColor = targetObject.GetComponent<utlUITimerColor>();
			if (!((Object)timer == (Object)null) || !((Object)timerColor == (Object)null))
			{
				if ((Object)timer != (Object)null)
				{
					timer.enabled = false;
				}
				if ((Object)timerColor == (Object)null)
				{
					timerColor = targetObject.AddComponent<utlUITimerColor>();
				}
				UILabel label = timerColor.GetComponent<UILabel>();
				obj.setPosition(targetObject);
				if (font_size != 0)
				{
					label.transform.localScale = new Vector3(font_size, font_size, 0f);
				}
				if (color != null)
				{
					label.color = color;
				}
				// source must be integer text; int.Parse throws otherwise.
				timerColor.SetStartTime(int.Parse(obj.source));
				timerColor.setChangeColorList(color_list);
			}
		}
	}
}
