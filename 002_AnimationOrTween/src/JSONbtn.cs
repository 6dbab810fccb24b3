/*
 * After the scene loads, looks for the target among all buttons, falling back to the plain object
 * action, and restyles it. It sets position, label text, font, scale and color, picks the sprite
 * by source name and sizes the sprite and collider. It then toggles the button's behaviours and
 * assigns the link.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class JSONbtn : JSON_link_base
{
	public JSONobj obj;

	public int button_type;

	public string text;

	public int font_type = -1;

	public int font_size;

	public JSON_common.JSONColor color;

	public int width;

	public int height;

	public override void onPostLoadScene()
	{
		if (obj != null)
		{
			GameObject targetObject = obj.applyActionByList(SceneRootInfo.findInBtnAll);
			if ((Object)targetObject == (Object)null)
			{
				targetObject = obj.onApplyAction();
			}
			if ((Object)targetObject != (Object)null)
			{
				replaceBtn(targetObject);
			}
		}
	}

	private void replaceBtn(GameObject targetObject)
	{
		obj.setPosition(targetObject);
		UILabel component = targetObject.GetComponentInChildren<UILabel>();
		if ((Object)component != (Object)null)
		{
			if (!string.IsNullOrEmpty(text))
			{
				component.text = text;
			}
			JSONtext.replaceLabel(component, font_type);
			if (font_size != 0)
			{
				// font_size 0 keeps the label's current scale; any other value becomes the x and y
				// scale.
				component.transform.localScale = new Vector3(font_size, font_size, 0f);
			}
			if (color != null)
			{
				component.color = color;
			}
		}
		UISlicedSprite slicedSprite = targetObject.GetComponentInChildren<UISlicedSprite>();
		if ((bool)slicedSprite)
		{
			if (!string.IsNullOrEmpty(obj.source))
			{
				List<UIAtlas.Sprite> spriteList = slicedSprite.atlas.spriteList;
				// The loop does not stop at a match, so if several atlas sprites share the name,
				// the last one wins.
				foreach (UIAtlas.Sprite sprite in spriteList)
				{
					if (sprite.name.CompareTo(obj.source) == 0)
					{
						slicedSprite.sprite = sprite;
						slicedSprite.spriteName = obj.source;
					}
				}
			}
			if (width != 0 || height != 0)
			{
				// The collider takes the same width and height, so the click area follows the
				// visible size.
				slicedSprite.transform.localScale = new Vector3(width, height, 0f);
				BoxCollider boxCollider = targetObject.GetComponent<BoxCollider>();
				if ((bool)boxCollider)
				{
					boxCollider.size = slicedSprite.transform.localScale;
				}
			}
		}
		MonoBehaviour[] components = targetObject.GetComponents<MonoBehaviour>();
		foreach (MonoBehaviour monoBehaviour in components)
		{
			// True only when the enabled state differs from the target. Action 5 therefore
			// disables every enabled behaviour, and any other action enables every disabled one.
			if ((monoBehaviour.enabled || obj.action != 5) && (!monoBehaviour.enabled || obj.action == 5))
			{
				monoBehaviour.enabled = obj.action != 5;
			}
		}
		asignLink(targetObject);
	}
}
