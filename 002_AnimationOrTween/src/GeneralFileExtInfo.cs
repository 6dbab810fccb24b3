/*
 * Holds shared read-only file-name extensions, each with its leading dot, for asset bundles,
 * prefabs, scenes, text, assets and meta files.
 */
using UnityEngine;

public class GeneralFileExtInfo
{
	public static readonly string	 _gAssetBundleExtention	= ".unity3d";
	public static readonly string	 _gPrefabExtention = ".prefab";
	public static readonly string	 _gSceneExtention = ".unity";
	public static readonly string	 _gTextExtention = ".txt";
	public static readonly string	 _gAssetExtention = ".asset";
	public static readonly string	 _gMetaExtention = ".meta";
}
