/*
 * Handles bundles that should stay loaded. onParseEnd classifies a bundle by name as a UI atlas,
 * sound or load-tips bundle. It then asks that system's version check whether setup is needed; if
 * so it queues a resident load, and if not it falls back to NONE. onPreLoadScene then sets up the
 * matching system from the fetched bundle and frees it by name. onParseEnd must run first, because
 * _type starts as NONE and onPreLoadScene ignores NONE.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONresident_load : JSONload
{
	//列挙
	public enum TYPE {
		NONE,
		//常駐設定対象
		UI,
		Effect,
		Sound,
		LoadTips,
	}
	
	private	TYPE	_type;

	public JSONresident_load()
	{
		_type = TYPE.NONE;
	}

	public override void onPreLoadScene()
	{
		if(_type == TYPE.NONE)
		{
			return;
		}
		
		// This is the same name plus extension that onParseEnd queued for resident loading.
		string	file_name = name + GeneralFileExtInfo._gAssetBundleExtention;
		GeneralResourceFile	resource = FileManager._instance.getResource(file_name);
		if(resource != null && resource.assetBundle != null)
		{
			//現在の割り当てデータが登録可能データならば
			switch(_type)
			{
			case TYPE.UI:			utlUIResidentAtras.setup(resource, ver);			break;
			// Effect returns without setting anything up and without freeing the bundle.
			case TYPE.Effect:													return;
			case TYPE.Sound:		SoundResident.setup(resource, ver);					break;
			case TYPE.LoadTips:		SystemLoadTips.setup(resource, ver);				break;
			default:																break;
			}
			FileManager._instance.freeByName(file_name);
		}
		else
		{
			// Reached only for a classified type whose resource or bundle is missing; the
			// exception aborts the rest of the pre-load pass.
			throw (new System.Exception("broken asset bundle:" + name));
		}
	}

	public override void onParseEnd()
	{
		// The name is normalized first, so the name checks below and the queued file name use the
		// same form.
		name = getLoadName(name);
		// The checks run in the order UI, sound, load tips, and the first match wins.
		if(utlUIResidentAtras.checkIsResidentAtrasName(name))		_type = TYPE.UI;
		else if(SoundResident.checkIsResidentSoundName(name))		_type = TYPE.Sound;
		else if(SystemLoadTips.checkIsResidentLoadTipsName(name))	_type = TYPE.LoadTips;
		
		switch(_type)
		{
		case TYPE.UI:	//UI用
			if(!utlUIResidentAtras.checkNeedSetup(ver))	//バージョンチェック
			{
				_type = TYPE.NONE;
				return;
			}
			else
			{
				// The old resident UI data is removed before the new version is queued; load tips
				// have no such removal.
				utlUIResidentAtras.remove();
			}
			break;
		case TYPE.Sound:	//サウンド用
			if(!SoundResident.checkNeedSetup(ver))	//バージョンチェック
			{
				_type = TYPE.NONE;
				return;
			}
			else
			{
				SoundResident.remove();
			}
			break;
		case TYPE.LoadTips:	//ロード画面TIPS用
			// A load-tips bundle whose version needs no setup falls back to NONE, so
			// onPreLoadScene skips it.
			if(!SystemLoadTips.checkNeedSetup(ver))	//バージョンチェック
			{
				_type = TYPE.NONE;
				return;
			}
			break;
		default:		//常駐対象でなければスルーを
			return;
		}
		
		//常駐させる予約リストに対象を登録
		FileManager._instance.freeByResidentName(name + GeneralFileExtInfo._gAssetBundleExtention);
		// The resident copy under this name is freed on the line above, so a stale version is
		// released before the new request is added.
		FileManager._instance.addResidentLoadRequestGET(name + GeneralFileExtInfo._gAssetBundleExtention, true, ver);
	}
}
