/*
 * Manages the resident sound bundle and two name binders copied out of it: one maps voice indexes
 * to file names, the other BGM indexes. load queues the resident bundle once. setup receives the
 * loaded resource and a version, instantiates the matching binders and records the version that
 * checkNeedSetup compares against. getVoiceName and getBGMName return null until setup has
 * produced a binder, and remove tears everything down.
 */
using UnityEngine;

public class SoundResident
{
	/// <summary>
	/// Guards load so the resident request is queued only once, until remove resets it.
	/// </summary>
	private static bool _residentLoaded = false;
	
	//バインダーのセットアップ済みバージョン
	private static int _setupedVersion = int.MinValue;
	
	//サウンドバインダー
	private static GeneralSoundBinder _voiceBinder = null;
	
	private static GeneralSoundBinder _bgmBinder = null;

	/// <summary>
	/// The BGM and voice names here are the object names inside the bundle that decide which binder
	/// each loaded asset becomes.
	/// </summary>
	public static readonly string _bundleName = "sndl_sound";
	public static readonly string _bundleNameBGM = "sndl_bgm";
	public static readonly string _bundleNameVoice = "sndl_voice";
	public static readonly string _bundleFileName = _bundleName + GeneralFileExtInfo._gAssetBundleExtention;
	
	//常駐リソースのロード予約、実際のロードタイミングはカスタムで
	public static void load()
	{
		if( _residentLoaded  ){ return; }
		
		FileManager._instance.addResidentLoadRequestGET( _bundleFileName, false, int.MaxValue );
		_residentLoaded = true;
	}
	
	//バインダーの破棄
	public static void remove()
	{
		Object.DestroyImmediate( _voiceBinder  );
		Object.DestroyImmediate( _bgmBinder  );
		
		// After the binders are destroyed, unused sound assets are unloaded, the next load call
		// queues the request again and any version asks for setup again.
		Resources.UnloadUnusedAssets();
		_residentLoaded = false;
		_setupedVersion = int.MinValue;
	}
	
	//バインダーのセットアップ
	public static void setup(GeneralResourceFile resource, int ver)
	{
		if( resource != null && resource.assetBundle != null )
		{
			// Only objects of type GeneralSoundBinder are loaded, and each is matched to a binder
			// slot by its exact name.
			Object[] objectList = resource.assetBundle.LoadAll(typeof(GeneralSoundBinder));
			
			foreach(Object o in objectList)
			{
				if(o == null)
				{
					continue;
				}
				
				if( o.name.CompareTo( _bundleNameVoice ) == 0 )
				{
					// The binder is cloned with Object.Instantiate, so the lookup binder is
					// separate from the bundle's asset and is what remove destroys.
					_voiceBinder = Object.Instantiate(o) as GeneralSoundBinder;
				}
				
				if( o.name.CompareTo( _bundleNameBGM ) == 0 )
				{
					_bgmBinder = Object.Instantiate(o) as GeneralSoundBinder;
				}				
			}
		}
		
		// The version is recorded even when resource or its bundle is null, so checkNeedSetup then
		// reports false for that version while no binder is set.
		_setupedVersion = ver;
	}
	
	//常駐リソースからサウンドファイル名検索
	public static string getVoiceName(int index)
	{
		if(_voiceBinder != null)
		{
			return _voiceBinder.getFileName(index);
		}
		
		return null;
	}
	
	//常駐リソースからBGMファイル名検索
	public static string getBGMName(int index)
	{
		if(_bgmBinder != null)
		{
			return _bgmBinder.getFileName(index);
		}
		
		return null;
	}	

	//セットアップ済みバージョンより新しい場合はセットアップが必要
	public static bool checkNeedSetup(int ver)
	{
		// From the initial int.MinValue, every version except int.MinValue needs setup; after
		// setup(resource, 5), only versions above 5 do.
		return _setupedVersion < ver;
	}
	
	//常駐リソースのファイル名かどうか、ファイル名が一致したら常駐
	public static bool checkIsResidentSoundName( string name )
	{
		// Compares against the bare bundle name, without the extension that _bundleFileName
		// carries.
		return name.CompareTo( _bundleName ) == 0 ;
	}
}
