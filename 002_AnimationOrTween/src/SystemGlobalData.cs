/*
 * Keeps the application's saved settings in one shared instance and moves them to and from a
 * single local file. load and save walk the public fields by reflection. Each field whose type has
 * a public serialize or deserialize method is called with one shared stream and formatter, so
 * sections are written and read back in reflection order. Both methods swallow every exception. A
 * failing load therefore keeps the sections already read and leaves the rest at their current
 * values. A save that fails before writeBinary writes nothing. The sound getters read the option
 * UI's settings when it reports them available, and the saved option section otherwise.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

public class SystemGlobalData
{
	private static readonly string _gFileName = "systemdata";			//サーバー情報保存ファイル名

	/*
	 * 保存領域
	 */
	//キャッシュ
	public SystemCacheList	cache = new SystemCacheList();
	//オプション
	public SystemOptionList option = new SystemOptionList();
	//インフォメーション
	public SystemInfomationData system = new SystemInfomationData();
	//コンポジット
	public SystemCompositeData composite = new SystemCompositeData();
	//ジェネラル
	public SystemGeneralData general = new SystemGeneralData();

	/*
	 * インスタンス(シングルトン)
	 */
	private static SystemGlobalData _systemData = new SystemGlobalData();
	public static SystemGlobalData instance
	{
		get { return _systemData; }
	}

	/****************************************/
	/**
	 * Load
	 */
	/****************************************/
	public static void load()
	{
		//特定機種用フラグ設定
		{
			// Set only here, when the graphics device name matches this exact string, and never
			// reset; exposed through _gNeedMeshPatch.
			if(UnityEngine.SystemInfo.graphicsDeviceName.CompareTo("Adreno (TM) 205") == 0)
			{
				__gNeedMeshPatch = true;
			}
		}

		if(SystemLocalStrage.exist(_gFileName))
		{
			try
			{
				//バイナリデシリアライザを作成
				BinaryFormatter formatter = new BinaryFormatter();
				
				byte[] stream = SystemLocalStrage.readBinary(_gFileName);
				MemoryStream mStream = new MemoryStream(stream);
				
				// GetFields() gives the public fields only; the static instance is private, so it
				// is never visited, and fields whose type lacks the method are skipped.
				FieldInfo[] filelds = typeof(SystemGlobalData).GetFields();
	
				foreach(FieldInfo field in filelds)
				{
					MethodInfo methodInfo = field.FieldType.GetMethod("deserialize", BindingFlags.Instance | BindingFlags.Public);
					if(methodInfo != null)
					{
						// Every section reads from the same MemoryStream, so each one leaves the
						// position at the start of the next section.
						methodInfo.Invoke(field.GetValue(_systemData), new object[]{mStream, formatter});
					}
				}
			}
			catch
			{
			}
	 	}
	}

	/****************************************/
	/**
	 * Save
	 */
	/****************************************/
	public static void save()
	{
		MemoryStream mStream = new MemoryStream();
		
		//利用
		try
		{
			//バイナリデシリアライザを作成
			BinaryFormatter formatter = new BinaryFormatter();
			
			FieldInfo[] filelds = typeof(SystemGlobalData).GetFields();

			foreach(FieldInfo field in filelds)
			{
				MethodInfo methodInfo = field.FieldType.GetMethod("serialize", BindingFlags.Instance | BindingFlags.Public);
				if(methodInfo != null)
				{
					methodInfo.Invoke(field.GetValue(_systemData), new object[]{mStream, formatter});
				}
			}
			
			// The file is written once, after every section has been serialized into memory.
			SystemLocalStrage.writeBinary(_gFileName, mStream.ToArray());
		}
		catch
		{
		}
	}

  	/****************************************/
	/**
	 * ファイルキャッシュの削除
	 */
	/****************************************/
	public static void clearFileCacheWithSave()
	{
		//デバッグ
		{
			UnityEngine.Debug.Log("Clera Cache...");
		}

		//キャッシュの削除
		_systemData.cache.clear();

		//情報の初期化
		_systemData.system._data._server_version = string.Empty;
		// Both resets happen before save, so they are persisted with the cleared cache.
		_systemData.system._data._lastVersion = SystemInfomationData._systemVersion;

		//保存
		save();

		//ファイル削除
		{
			string[] files = SystemLocalStrage.getFileList();
			if(files != null)
			{
				// A file is kept when its first character matches and its name contains the save
				// file name, so the file just written by save survives the deletion.
				foreach(string file in files)
				{
					//保存ファイルは保持させる！
					if((file[0] == _gFileName[0]) && file.Contains(_gFileName))
					{
						continue;
					}
					
					SystemLocalStrage.remove(file);
				}
			}
		}
	}
	/****************************************/
	/**
	 * オプション情報
	 */
	/****************************************/
	public static float getBgmVolume()
	{
		// Values from the option UI take precedence over the saved ones.
		if(utlUIOption.IsSettingDataEnable())
		{
			SystemOptionList option = utlUIOption.getSettingData();
			return option._data._bgmVolume;
		}
		else
		{
			return _systemData.option._data._bgmVolume;
		}
	}
	public static float getSeVolume()
	{
		if(utlUIOption.IsSettingDataEnable())
		{
			SystemOptionList option = utlUIOption.getSettingData();
			return option._data._seVolume;
		}
		else
		{
			return _systemData.option._data._seVolume;
		}
	}
	public static bool IsSound()
	{
		if(utlUIOption.IsSettingDataEnable())
		{
			SystemOptionList option = utlUIOption.getSettingData();
			return option._data._sound;
		}
		else
		{
			return _systemData.option._data._sound;
		}
	}
	/// <summary>
	/// In the UI branch the result depends only on getSettingData being non-null; otherwise every
	/// link of the saved chain must be non-null.
	/// </summary>
	public static bool IsOptionData()
	{
		if(utlUIOption.IsSettingDataEnable())
		{
			return (utlUIOption.getSettingData() != null);
		}
		else
		{
			if(_systemData == null) return false;
			if(_systemData.option == null) return false;
			if(_systemData.option._data == null) return false;
		}
		return true;
	}
	/****************************************/
	/**
	 * 特定機種用
	 */
	/****************************************/
	private static bool __gNeedMeshPatch = false;
	public static bool _gNeedMeshPatch
	{
		get
		{
			return __gNeedMeshPatch;
		}
	}
}
