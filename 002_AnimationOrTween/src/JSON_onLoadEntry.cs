/// <summary>
/// シーンの読み込み予約: a scene the player can't load yet comes as an asset bundle. Its download is
/// queued here, so the scene can be loaded in onLoadScene.
/// </summary>
public static class JSON_onLoadEntry
{
	public static void entry( JSONscene scene )
	{
		FileManager._instance.addLoadRequestGET( scene.name + GeneralFileExtInfo._gAssetBundleExtention, scene.cache != 0, scene.ver );
	}
}
