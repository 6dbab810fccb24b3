/*
 * Runs one-time startup work behind a static flag: frame rate, request URL, loading priority, push
 * setup and loading the saved global data. It then compares the saved locale with the current one,
 * clearing the file cache on a change or otherwise pruning old cache entries.
 */
using UnityEngine;

public class SystemBoot
{
	private static bool _gIsInited = false;
	
	/// <summary>
	/// アプリケーションのブートで初期化する
	/// </summary>
	public static void init()
	{
		if(_gIsInited == false )
		{
			_gIsInited = true;
			utlUIFrameRateController._gCurrentRate = utlUIFrameRateController.FrameRate.Default;
			FileManager.setURL(FileManager._gRequestURL, null, null);
			Application.backgroundLoadingPriority = ThreadPriority.High;
			SystemPush.Start();
			SystemPush.Update();
			SystemGlobalData.load();

			// アプリケーションバージョン認識
			SystemInfomationData info = SystemGlobalData.instance.system;

			if( info != null )
			{
				// A changed locale takes the cache-clearing path instead of the age-based pruning.
				if( info._data._lastLocale.CompareTo( SystemLocale._gLocaleDirName ) != 0  )
				{
					info._data._lastLocale = SystemLocale._gLocaleDirName;

					// アプリの外部データバージョンの移行処理
					SystemGlobalData.clearFileCacheWithSave();
				}
				else
				{
					//キャッシュ情報の生存制御
					SystemCacheList cacheList = SystemGlobalData.instance.cache;
					if( cacheList != null )
					{
						// Saving happens only when pruning removed at least one entry.
						if( cacheList.executeLifeCycle() == true )
						{
							SystemGlobalData.save();
						}
					}
				}
			}
		}
	}
}
