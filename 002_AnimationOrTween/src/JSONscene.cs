/*
 * Describes one scene to load. onParseEnd sorts it by name: "bat/" and "mis/" names get a manager
 * with the prefix stripped. Other streamable names load additively at once and are marked loaded,
 * and the remaining normal scenes are registered with JSON_onLoadEntry. onLoadScene loads a normal
 * scene additively once and records it in SceneRootInfo. onPostLoadScene sets up mission or battle
 * managers and schedules removal of the scene's bundle. A gacha name sets a static guard that
 * suppresses the loaded callback until clearLoadGuard.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONscene : JSONbase {
	//シーンタイプ
	public enum TYPE {
		NORMAL,
		MISSION,
		BATTLE,
	}
	
	/// <summary>
	/// Defaults to NORMAL, the first enum value, until onParseEnd reclassifies the scene.
	/// </summary>
	private	TYPE	_type;
	
	public string	name;
	public int		cache;
	public int		ver;
	
	//このシーンがすでに読み込み済みか
	private	bool	_isLoaded;
	
	/// <summary>
	/// Set once this instance has started an async load, so repeated onLoadScene calls do not start
	/// a second one.
	/// </summary>
	private	bool	_isOnLoaded;
	
	public JSONscene()
	{
	}
	
	/// <summary>
	/// Static, so one gacha scene suppresses the loaded callback for every scene instance.
	/// </summary>
	private static bool	_gLoadGuard = false;

	public override void onPreLoadScene()
	{
		if(_isLoaded)
		{
			return;
		}
	}
	
	public override void onLoadScene()
	{
		//ロード済みの物は無視
		if(_isOnLoaded || _isLoaded || _type != TYPE.NORMAL)
		{
			return;
		}

		//存在しないリソースはスルーする
		if(!Application.CanStreamedLevelBeLoaded(name))
		{
			return;
		}

		//尚まだロードされていない
		if(!SceneRootInfo.checkLoadedScene(name))
		{
			// The name is recorded right after the async load starts, so later checks treat the
			// scene as loaded before it has finished.
			AsyncOperation	load_async = Application.LoadLevelAdditiveAsync(name);
			SceneRootInfo.addLoadedSceneWithName(name);

			_isOnLoaded = true;

			// The loaded callback is registered only outside missions and battles and while the
			// gacha guard is clear.
			if(!SceneMissionManager._isNowMission && !SceneBattleManager._isNowBattle && !_gLoadGuard)
			{
				SceneCommonRequest.setLoadedCallback(load_async);
			}
		}
		else
		{
			// A scene already recorded is only marked loaded; no new load starts.
			_isLoaded = true;
		}
	}
	
	public override void onPostLoadScene()
	{
		//マネージャーのセットアップ
		if(!_isLoaded)
		{
			// _isLoaded is set only for normal scenes, so mission and battle setup always runs
			// here.
			switch(_type)
			{
			case TYPE.MISSION:		SceneMissionManager.setupScene();	break;
			case TYPE.BATTLE:		SceneBattleManager.setupScene();	break;
			default:							break;
			}
		}

		//アセットバンドル破棄
		GeneralBundleRemover.create(name + GeneralFileExtInfo._gAssetBundleExtention, UnityEngine.Random.Range(1.0f, 1.5f));
	}

	public override void onParseEnd()
	{
		// A null or empty name keeps the NORMAL type and is never registered for loading.
		if(name == null || name.Length == 0)
		{
			return;
		}

		// Checked before classification; the guard stays set until clearLoadGuard.
		if(checkIsGachaSceneName(name)) _gLoadGuard = true;

		if(checkIsBattleSceneName(name))
		{
			_type = TYPE.BATTLE;
			// Replace strips every "bat/" occurrence, for example "bat/stage01" becomes "stage01".
			name = name.Replace("bat/", string.Empty);

			SceneBattleManager.createManager(name);
		}
		else if(checkIsMissionSceneName(name))
		{
			_type = TYPE.MISSION;
			// Drops only the first four characters, for example "mis/area2" becomes "area2".
			name = name.Substring(4, name.Length - 4);
			
			SceneMissionManager.createManager(name);
		}
		else if(Application.CanStreamedLevelBeLoaded(name))
		{
			// Streamable normal scenes load during parsing, and _isLoaded makes onLoadScene skip
			// them.
			_isLoaded = true;

			//シーンのロード
			if(!SceneRootInfo.checkLoadedScene(name))
			{
				Application.LoadLevelAdditiveAsync(name);
				SceneRootInfo.addLoadedSceneWithName(name);
			}
			else
			{
				//ロード済みシーンのサウンドに関わらず再生できるようなダミー要素
				SceneRootInfo.dummyLoad(name);
			}

			// The early return keeps this scene out of JSON_onLoadEntry; battle and mission scenes
			// also skip it because their type is no longer NORMAL.
			return;
		}

		if(_type == TYPE.NORMAL)
		{
			JSON_onLoadEntry.entry(this);
		}
	}

	public static bool checkIsBattleSceneName(string sceneName)
	{
		// A name of exactly four characters can match, so "bat/" alone is a battle name.
		return sceneName.Length >= 4 && "bat/".CompareTo(sceneName.Substring(0, 4)) == 0;
	}

	public static bool checkIsMissionSceneName(string sceneName)
	{
		return sceneName.Length >= 4 && "mis/".CompareTo(sceneName.Substring(0, 4)) == 0;
	}

	public static bool checkIsGachaSceneName(string sceneName)
	{
		// These three checks need the name to be strictly longer than the prefix, so "pjkGacha"
		// alone returns false.
		return (sceneName.Length > 8 ? ("pjkGacha".CompareTo(sceneName.Substring(0, 8)) == 0) : false);
	}

	public static bool checkIsCompositeSceneName(string sceneName)
	{
		return (sceneName.Length > 12 ? ("pjkComposite".CompareTo(sceneName.Substring(0, 12)) == 0) : false);
	}

	public static bool checkIsEvolutionSceneName(string sceneName)
	{
		return (sceneName.Length > 12 ? ("pjkEvolution".CompareTo(sceneName.Substring(0, 12)) == 0) : false);
	}

	public static bool checkIsUISceneName(string sceneName)
	{
		return sceneName.Length >= 3 && "UI_".CompareTo(sceneName.Substring(0, 3)) == 0;
	}

	public static void clearLoadGuard()
	{
		_gLoadGuard = false;
	}
}
