/*
 * Overrides JSONload so parse end queues nothing; after the scene load, the normalized name and
 * version become a preload request.
 */
using UnityEngine;

//使用はJSONobjct_listのみに限定する
[System.Serializable]
public class JSONpreload : JSONload
{
	public JSONpreload()
	{
	}

	//JSONパース直後の処理
	public override void onPostLoadScene()
	{
		//◆ロードするリソース名称を整える//
		name = getLoadName(name);
		
		//ロードに追加する//
		SceneCommonRequest.addPreLoadRequest(name, ver);
	}

	//JSONパース終了時の処理
	public override void onParseEnd()
	{
	}
}
