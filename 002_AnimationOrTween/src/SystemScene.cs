/*
 * Loads scenes by name, either replacing the current scene or adding to it. Each method first asks
 * FileManager._instance for the resource named after the scene plus the asset-bundle extension. It
 * then loads the level whatever that lookup returns.
 */
using UnityEngine;

/** シーン読み込みを共通化する */
public static class SystemScene
{
public static void loadLevel(string sceneName)
{
	FileManager manager 										= FileManager._instance;
	GeneralResourceFile res = manager.getResource(sceneName + GeneralFileExtInfo._gAssetBundleExtention );
	if (res != null && res.assetBundle != null)
	{
	}
Application.LoadLevel(sceneName);
}
public static void loadLevelAdditive(string sceneName)
{
	FileManager manager 										= FileManager._instance;
	GeneralResourceFile res = manager.getResource(sceneName + GeneralFileExtInfo._gAssetBundleExtention );
	if (res != null && res.assetBundle != null)
	{
	}
Application.LoadLevelAdditive(sceneName);
}
} // end of class
