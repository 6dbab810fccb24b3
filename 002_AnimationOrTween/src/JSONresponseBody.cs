/*
 * Root of the response body; it forwards each lifecycle phase to its child arrays in a fixed order
 * and skips null arrays. Pre-load runs assets, resident loads, loads, scenes, then the base. Load
 * runs scenes and then the base. Post-load runs scenes, the base, boss events, then link entries.
 * onPreParseEnd forwards to the load entries, and onParseEnd registers the shift infos.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONresponseBody : JSON_maindata_base {
	public JSONbase_url[]		base_url;
	public JSONpage_info		page_info;
	public JSONresident_load[]	resident_load;
	public JSONload[]			load;
	public JSONasset[]			asset;
	public JSONscene[]			scene;
	public JSONlnc[]			lnc;
	public JSONshift_info[]		shift_info;

	public JSONresponseBody() {
	}

	/// <summary>
	/// Asset and resident-load pre-loads run before the ordinary loads and the scenes.
	/// </summary>
	public override void onPreLoadScene()
	{
		if(asset != null)
		{
			foreach(JSONasset j in asset)
			{
				j.onPreLoadScene();
			}
		}

		if(resident_load != null)
		{
			foreach(JSONresident_load r in resident_load)
			{
				r.onPreLoadScene();
			}
		}

		//ロードJSON
		if(load != null)
		{
			foreach(JSONload j in load)
			{
				j.onPreLoadScene();
			}
		}

		//シーンJSON
		if(scene != null)
		{
			foreach(JSONscene j in scene)
			{
				j.onPreLoadScene();
			}
		}

		base.onPreLoadScene();
	}

	public override void onLoadScene()
	{
		//シーンJSON
		if(scene != null)
		{
			foreach(JSONscene j in scene)
			{
				j.onLoadScene();
			}
		}

		base.onLoadScene();
	}
	
	public override void onPostLoadScene()
	{
		//シーンJSON
		if(scene != null)
		{
			foreach(JSONscene j in scene)
			{
				j.onPostLoadScene();
			}
		}

		// boss_event is declared on the base type; its entries run after the base post-load and
		// before the link entries.
		base.onPostLoadScene();
		
		//イベント管理
		if(boss_event != null)
		{
			foreach(var v in boss_event)
			{
				v.onPostLoadScene();
			}
		}
		
		//リンク管理
		if(lnc != null)
		{
			foreach(var v in lnc)
			{
				v.onPostLoadScene();
			}
		}
	}

	/// <summary>
	/// Not an override; JSONuberData.parseEnd calls it before the recursive onParseEnd pass.
	/// </summary>
	public void onPreParseEnd()
	{
		if(load != null)
		{
			foreach (JSONload j in load)
			{
				j.onPreParseEnd();
			}
		}
	}

	public override void onParseEnd()
	{
		if(shift_info != null)
		{
			// The whole array is handed to SystemDataShift, where pop lists, switch lists and
			// redirects look up entries by name.
			SystemDataShift.addShiftInfo(shift_info);
		}
	}
}
