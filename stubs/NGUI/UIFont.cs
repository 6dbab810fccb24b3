// Stand-in for NGUI 2's UIFont: a bitmap font asset (a prefab component); only its material is kept.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] Material mMat;
	[SerializeField] UIAtlas mAtlas;

	// The atlas's material when the font lives in an atlas, else its own.
	public Material material
	{
		get { return (mAtlas != null) ? mAtlas.spriteMaterial : mMat; }
	}
}
