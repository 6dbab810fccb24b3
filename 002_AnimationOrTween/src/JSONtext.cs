/*
 * After a scene loads, finds the target among all scene labels or falls back to the normal lookup,
 * then sets text, font, scale and color. The static helpers load a font by index from NGUIFontPath
 * and build a new label.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONtext : JSONbase {
	public JSONobj			obj;
	public int				font_size;
	public JSON_common.JSONColor		color;
	public int				is_id;
	public int				font_type = -1;

	public JSONtext() {
	}

	public override void onPostLoadScene()
	{
		//テキストラベル
		if(obj != null)
		{
			// The label search runs first; onApplyAction runs only when no label matches.
			GameObject	targetObject = obj.applyActionByList(SceneRootInfo.findInLabelAll);
			
			if(targetObject == null)
			{
				targetObject = obj.onApplyAction();
			}
			
			if(targetObject != null)
			{
				replaceFont(targetObject);
			}
		}
	}

	private void replaceFont(GameObject targetObject)
	{
		obj.setPosition(targetObject);
		
		UILabel	label = targetObject.GetComponent<UILabel>();
		if(label != null)
		{
			label.text = obj.source;
			replaceLabel(label, font_type);
			// font_size becomes the x and y scale with z at 0; a size of 0 keeps the current
			// scale.
			if(font_size != 0) label.transform.localScale = new Vector3(font_size, font_size, 0.0f);
			if(color != null) label.color = color;
		}
	}

	public static void replaceLabel(UILabel label, int font_type)
	{
		// Only indexes 1 to 8 load a font; 0 and the default -1 keep the label's current font.
		if(font_type > 0 && font_type < 9)
		{
			string		font_path = JSON_common.NGUIFontPath[font_type];
			label.font = Resources.Load(font_path, typeof(UIFont)) as UIFont;
		}
	}

	public static GameObject createLabel(int font_type)
	{
		GameObject	new_label = new GameObject("new_font");
		new_label.transform.position = Vector3.zero;
		new_label.transform.localRotation = Quaternion.identity;
		// New labels start at scale 28.
		new_label.transform.localScale = new Vector3(28, 28, 1.0f);
		UILabel	adder = new_label.AddComponent<UILabel>();
		// Out-of-range values become 1, but 0 passes through and replaceLabel then loads no font.
		if(font_type < 0 || font_type >= 9)
		{
			font_type = 1;
		}
		
		replaceLabel(adder, font_type);
		
		return new_label;
	}
}
