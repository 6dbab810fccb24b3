/*
 * Element types for scene JSON data that act on parse and load events. Achievement entries feed
 * the mother-base data and UI, an asset entry queues a bundle download, and a background entry
 * sets the camera color.
 */
using UnityEngine;
using System;


// SCENE_required_data
[Serializable] public class JSONachieve : JSONbase
{
	public JSONachieve_info[] achieve_info_list;
	public override void onParseEnd()
	{
		// Null or empty lists are ignored, so no data is created for them.
		if ( achieve_info_list == null )
		{
			return;
		}
		if ( achieve_info_list.Length <= 0 )
		{
			return;
		}
		SceneMotherBaseData.createData( achieve_info_list );
	}

	public override void onPostLoadScene()
	{
		if ( achieve_info_list == null )
		{
			return;
		}
		if ( achieve_info_list.Length <= 0 )
		{
			return;
		}
		// After loading, the camera aim and the UI list copy each run only if the named object and
		// its component exist.
		GameObject go_mgr = SceneRootInfo.findByName( "MotherBaseManager" );
		if ( go_mgr != null )
		{
			SceneMotherBase smb = go_mgr.GetComponent<SceneMotherBase>();
			if ( smb != null )
			{
				smb.playCameraAim();
			}
		}
		GameObject go = SceneRootInfo.findByName( "_MotherBaseUIManager" );
		if ( go != null )
		{
			SceneMotherBaseAchive uimgr = go.GetComponent<SceneMotherBaseAchive>();
			if ( uimgr != null )
			{
				uimgr.copyList( achieve_info_list );
			}
		}
	}
}
[Serializable] public class JSONachieve_info
{
	public string	plant_sign;
	public int		plant_no;
	public string	plant_name;
	public string	desc;
	public string	progress_desc;
	public int		progress_type;
	public string	progress;
	public string	bonus;
	public int		is_complete;
}

// JSON_asset
[Serializable] public class JSONasset : JSONbase
{
	public string name;
	public int cache;
	public int ver;
	public override void onPreLoadScene()
	{
	}
	public override void onParseEnd()
	{
		FileManager fm = FileManager._instance;
		// Queues the name plus the bundle extension; any nonzero cache value asks for caching.
		fm.addLoadRequestGET( name+GeneralFileExtInfo._gAssetBundleExtention , cache==0?false:true , ver );
	}
}
[Serializable] public class JSONback_ground : JSONbase
{
	public JSON_common.JSONColor color;
	public override void onPostLoadScene()
	{
		if( color!=null)
		{
			GeneralBgCamera.setColor( color );
		}
	}
}
