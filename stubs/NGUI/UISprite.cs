// Stand-in for NGUI 2's UISprite: a widget showing one sprite of an atlas; keeps atlas and sprite name, draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas != value)
			{
				mAtlas = value;
				// A sprite without a name takes the new atlas's first sprite.
				if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0)
				{
					sprite = mAtlas.spriteList[0];
				}
				MarkAsChanged();
			}
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			string v = value ?? "";
			if (mSpriteName != v)
			{
				mSpriteName = v;
				MarkAsChanged();
			}
		}
	}

	// The atlas's entry for spriteName (null if the atlas has none of that name); setting it sets the name.
	public UIAtlas.Sprite sprite
	{
		get { return (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null; }
		set { spriteName = (value != null) ? value.name : ""; }
	}

	public override Material material
	{
		get { return (mAtlas != null) ? mAtlas.spriteMaterial : null; }
	}
}
