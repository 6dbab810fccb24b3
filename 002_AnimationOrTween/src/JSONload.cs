/*
 * Represents one resource to load. onParseEnd normalizes the name and queues it with FileManager:
 * delayed for "snd_" sounds when sound is on, immediate otherwise. In other cases it sets a flag
 * that marks the entry disabled, delayed or a built-in level. onPreLoadScene skips flagged entries
 * and otherwise frees files that arrived during a pack load or registers battle effects. Static
 * helpers normalize names and classify them.
 */
using UnityEngine;

[System.Serializable]
public class JSONload : JSONbase
{
	//回線落ちでリロードが頻発し、重くなるのでカウントを取得
	protected static int __gLoadCount = 0;
	/// <summary>
	/// A plain wrapper over the static counter.
	/// </summary>
	public static int _gLoadCount{
		get{
			return __gLoadCount;
		}
		set{
			__gLoadCount = value;
		}
	}

	public string		name;	//リソース名
	public int			ver;	//バージョン

	private bool _disable = false;
	private bool _delay = false;
	private bool _isLoadedLevel = false;

	//JSON構文読み込み直後の処理
	public override void onPreLoadScene()
	{
		// Any flag set by onParseEnd makes this step skip the entry.
		if(_disable == true || _delay == true || _isLoadedLevel == true)
		{
			return;
		}

		FileManager fileManager = FileManager._instance;
		GeneralResourceFile file = fileManager.getResource(name + GeneralFileExtInfo._gAssetBundleExtention);
		
		//◆パックロード中のロードは即時開放
		if(ScenePackLoad._gIsPackLoading == true)
		{
			if(file != null)
			{
				//ロードで追記された分を解放
				fileManager.freeByName(name + GeneralFileExtInfo._gAssetBundleExtention);
			}
			return;
		}

		//◆バトルエフェクト事前予約機能
		if(utlBattleSystemEffect.checkIsEffectName(name) == true)
		{
			utlBattleSystemEffect.addEffect(file, name);
		}
	}

	public void onPreParseEnd()
	{
		// Records the version in the cache list only when caching is on.
		if(GeneralResourceFile._enableCache == true)
		{
			SystemCacheList cache = SystemGlobalData.instance.cache;
			if(cache != null)
			{
				//? URLを別に保存してる箇所があるのでここからだとファイルキャッシュ番号が不正確になっている。
				cache.setCached(getLoadName(name + GeneralFileExtInfo._gAssetBundleExtention), ver);			
			}
		}
	}

	//JSONパース終了時の処理
	public override void onParseEnd()
	{
		// A null or empty name disables the entry.
		if(string.IsNullOrEmpty(name) == true)
		{
			_disable = true;		//無効な条件の場合は無効化する
			return;
		}
		
		//コンテンツサーバ名を含んでいれば、名前を削る処理を行う//
		name = getLoadName(name);
		
		//ロードに追加する//
		FileManager fileManager = FileManager._instance;
		// Sound resources are queued as delayed loads when sound is on and disabled otherwise.
		if(isSoundLoad(name) == true)
		{
			if(SystemSound.isEnable == true)
			{
				_delay = true;
				fileManager.addDelayLoadRequestGET(name + GeneralFileExtInfo._gAssetBundleExtention, true, ver);
			}
			else
			{
				_disable = true;
				return;
			}
		}
		else
		{
			// A level that can be loaded directly is only marked, not queued.
			if(Application.CanStreamedLevelBeLoaded(name) == true)
			{
				
				_isLoadedLevel = true;
				return;
			}
			if(SceneRootInfo.checkLoadedScene(name) == true)
			{
				_disable = true;
				return;
			}
			
			//ミッション戦闘画面時、モーション画像をダウンロードしない（描画系UIは描画してほしい）
			if(SceneMissionManager._isNowMission == true && 
				JSONimg.checkLoadError(name) == false &&
				JSONscene.checkIsUISceneName(name) == false)
			{
				// During a mission, names that match neither img pattern nor a UI scene name are
				// not loaded.
				_disable = true;
				return;
			}
		
			// The entry is queued with its version.
			fileManager.addLoadRequestGET(name + GeneralFileExtInfo._gAssetBundleExtention
				, true, ver);
		}	
	}

	//リソースのロードネームを整頓する//
	public static string getLoadName( string name )
	{
		if(name == null)
		{
			return null;
		}
		
		name = name.Replace(".jpg", string.Empty);
		name = name.Replace(".png", string.Empty);
		if ( (name.Length < 7) || ( name.Substring( 0, 7 ).CompareTo( "http://" ) != 0 ) )
		{
			int index = name.LastIndexOf ( "/" );
			string rename;
			// Only a slash after the first character counts, so "/a" stays "/a".
			if( index > 0 )
			{
				index++;
				rename = name.Substring(index, name.Length - index);
			}
			else
			{
				rename = name;
			}
			
			name = rename;
		}

		return name;
	}
	
	//読み込み対象が、サウンドファイル群かどうか//
	public static bool isSoundLoad(string fileName)
	{
		// The "snd_" test is case-sensitive.
		if(fileName.Length >= 4 && fileName.Substring(0, 4).CompareTo("snd_") == 0)
		{
			return true;
		}
		return false;
	}
	//読み込み対象が、キャッシュを行うべきデータかどうかの判定//
	public static bool isCacheLoad(string fileName)
	{
		// Uses the same name test as JSONimg.
		return JSONimg.checkLoadError( fileName );
	}
}
