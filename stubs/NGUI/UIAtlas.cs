// Stand-in for NGUI 2's UIAtlas: a named list of sprites on one material; can forward to a replacement atlas.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	// One sprite of the atlas: its name and its rectangles on the texture.
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	// Units of the sprite rectangles.
	public enum Coordinates
	{
		Pixels,
		TexCoords,
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();
	[SerializeField] Coordinates mCoordinates = Coordinates.Pixels;
	[SerializeField] UIAtlas mReplacement;

	// When set, this atlas reads and writes everything through the replacement.
	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			// A chain that leads back here would loop, so it is refused.
			for (UIAtlas a = value; a != null; a = a.mReplacement)
			{
				if (a == this)
				{
					Debug.LogError("UIAtlas " + name + ": that replacement leads back to this atlas");
					return;
				}
			}
			mReplacement = value;
		}
	}

	public Material spriteMaterial
	{
		get { return (mReplacement != null) ? mReplacement.spriteMaterial : material; }
		set
		{
			if (mReplacement != null)
			{
				mReplacement.spriteMaterial = value;
			}
			else
			{
				material = value;
			}
		}
	}

	public List<Sprite> spriteList
	{
		get
		{
			if (mReplacement != null)
			{
				return mReplacement.spriteList;
			}
			if (sprites == null)
			{
				sprites = new List<Sprite>();
			}
			return sprites;
		}
		set
		{
			if (mReplacement != null)
			{
				mReplacement.spriteList = value;
			}
			else
			{
				sprites = value ?? new List<Sprite>();
			}
		}
	}

	public Coordinates coordinates
	{
		get { return (mReplacement != null) ? mReplacement.coordinates : mCoordinates; }
		set
		{
			if (mReplacement != null)
			{
				mReplacement.coordinates = value;
			}
			else
			{
				mCoordinates = value;
			}
		}
	}

	// The first sprite with that name, or null.
	public Sprite GetSprite(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName))
		{
			return null;
		}
		foreach (Sprite s in spriteList)
		{
			if (s != null && s.name == spriteName)
			{
				return s;
			}
		}
		return null;
	}
}
