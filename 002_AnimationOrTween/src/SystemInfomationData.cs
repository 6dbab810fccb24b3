/** インフォメーション情報 */

using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SystemInfomationData : SystemGlobalBase
{
/// <summary>
/// Written into every save by onSerialize and compared on load by onDeserialize; a stored value
/// that differs from this one makes onDeserialize clear the file cache.
/// </summary>
public readonly static int _systemVersion = 6;
public readonly static string _appVersion = "1.3.3";
public readonly static int _appVersionCode = 14;

/** 渡し用情報 */
[System.Serializable]
public struct SystemInfo
{
	/// <summary>
	/// Filled from and copied back to SystemData._lastLocale; SystemInfo holds only the four fields
	/// that are saved.
	/// </summary>
	public string _lastLocale;		// 最後に選んだロケール( SystemLocale._gLocaleDirName )
	public string _server_version;
	public int _logingrade;
	public int _lastVersion;
	public void initField()
	{
			_logingrade = 0;

	}
};
/// <summary>
/// Live values used by the game; only the four fields copied into SystemInfo are saved and
/// restored.
/// </summary>
public SystemData _data = new SystemData();

protected override void onSerialize(Stream stream, BinaryFormatter formatter)
{
	SystemInfo info;
	info	= new SystemInfo();
	info._lastLocale = _data._lastLocale;
	info._server_version = _data._server_version;
	info._logingrade = _data._logingrade;
	// The chained assignment also stamps the live _data with the current _systemVersion, so memory
	// matches what is written.
	info._lastVersion = _data._lastVersion = _systemVersion;
	// A serialization failure is logged and swallowed, so the caller gets no exception and the
	// stream may hold partial data.
	try{
		serializeObject(stream, formatter, info);
	}catch (System.Exception ex)
	{
		Debug.LogError("seserilaize exeption");
		Debug.LogError(ex);
	}
}

protected override void onDeserialize(Stream stream, BinaryFormatter formatter)
{
	try{
		// If reading or the cast throws, none of the assignments below run and _data keeps its
		// previous values.
		SystemInfo info = (SystemInfo)deserializeObject(stream, formatter, typeof(SystemInfo));

		_data._lastLocale = info._lastLocale;
		_data._server_version = info._server_version;
		_data._logingrade = info._logingrade;
		_data._lastVersion = info._lastVersion;

		// A file saved under another _systemVersion, for example 5 while this is 6, triggers a
		// full file cache clear with save.
		if (_data._lastVersion != _systemVersion)
		{
			// データが古い場合はキャッシュ全クリア
			SystemGlobalData.clearFileCacheWithSave();
		}
	}catch (System.Exception ex){
		Debug.LogError("deserilaize exeption");
		Debug.LogError(ex);
	}
}

[System.Serializable]
public class SystemData
{
	// 記録しない
	public int _logingrade = 0;		// 0:ゲスト/1:一般/2:課金
	public int 		_lastVersion = 0;
	/// <summary>
	/// _connectedTo and _connectedUserID are never copied into SystemInfo, so they are not part of
	/// the saved data.
	/// </summary>
	public string	_connectedTo = FileManager._gRequestURL;
	public long		_connectedUserID = 1L;
	public string	_lastLocale = string.Empty;	// 最後に選んだロケール( SystemLocale._gLocaleDirName )
	public string	_server_version = string.Empty;
}

} // end of class
