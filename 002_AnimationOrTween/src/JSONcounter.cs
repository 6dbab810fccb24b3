/*
 * After the scene loads, applies the object action and writes source into the label, with optional
 * scale and color. It then configures any counter component: its value from the label text, its
 * limit, its step delta and its submit interval sec.
 */
using UnityEngine;

[System.Serializable]
public class JSONcounter : JSONbase
{
	public JSONobj obj;

	public int font_type;

	public int font_size;

	public JSON_common.JSONColor color;

	public int limit;

	public int sec = 1;

	public int delta;

	public override void onPostLoadScene()
	{
		if (obj != null)
		{
			GameObject targetObject = obj.onApplyAction();
			if ((Object)targetObject != (Object)null)
			{
				replaceCounter(targetObject);
			}
		}
	}

	private void replaceCounter(GameObject targetObject)
	{
		obj.setPosition(targetObject);
		UILabel component = targetObject.GetComponent<UILabel>();
		if ((Object)component != (Object)null)
		{
			component.text = obj.source;
			if (font_size != 0)
			{
				component.transform.localScale = new Vector3(font_size, font_size, 0f);
			}
			if (color != null)
			{
				component.color = color;
			}
		}
		utlUICounter counter = targetObject.GetComponent<utlUICounter>();
		if ((Object)counter != (Object)null)
		{
			if ((Object)component != (Object)null)
			{
				// The label text must parse as a float, so source must be numeric when a counter
				// is present.
				counter._value = float.Parse(component.text);
			}
			counter._limit = limit;
			counter._step = delta;
			counter._delta_submit_sec = sec;
		}
	}
}
