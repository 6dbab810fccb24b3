/*
 * Queues asset downloads by name, advances them from update, and keeps finished files in tables
 * until they are freed. Requests go either to a normal queue or to a delayed queue, and the
 * delayed queue only advances once the normal queue is empty. Resident requests end up in their
 * own table, which freeResource leaves untouched. A finished download, failed or not, moves into
 * its table; a failure sets error and passes that file's error to SystemError. Freed files are
 * handed to GeneralFileKiller.addKillList instead of being destroyed here.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// アセットバンドルのダウンロード管理 (FileDaemon が FixedUpdate で update を回す)
/// </summary>
public class FileManager
{
	public enum ERROR
	{
		NONE = 0,
		LOAD_FAILED,		// リトライしても取得・構築できなかった
	}

	public static FileManager _instance = new FileManager();

	public static string _gRequestURL = string.Empty;		//リクエスト先
	public static string _gResourceURL = string.Empty;		//リソース取得先
	public static string _gSDKRequestURL = string.Empty;	//SDKのコールバック先

	// 同時に進めるリクエスト数
	private static readonly int _gLoadMax = 4;

	// リクエスト名とファイル
	private class Entry
	{
		public string				_name;
		public GeneralResourceFile	_file;
		public bool					_isResident;
	}

	private List<Entry>					_requestList	= new List<Entry>();				// 読み込み待ち
	private List<Entry>					_delayList		= new List<Entry>();				// 遅延読み込み待ち (待ち数に数えない)
	private Dictionary<string, Entry>	_loadedTable	= new Dictionary<string, Entry>();	// 読み込み済み
	private Dictionary<string, Entry>	_residentTable	= new Dictionary<string, Entry>();	// 常駐
	private ERROR						_error			= ERROR.NONE;

	/// <summary>
	/// 接続先の設定; a null resource or SDK address falls back to the request address.
	/// </summary>
	public static void setURL( string url, string res, string sdk )
	{
		_gRequestURL = url;
		_gResourceURL = ( res != null ) ? res : url;
		_gSDKRequestURL = ( sdk != null ) ? sdk : url;
	}

	public ERROR error
	{
		get
		{
			return _error;
		}
	}

	/// <summary>
	/// ダウンロード待ちの処理を進める
	/// </summary>
	public void update()
	{
		// 通常のリクエストが無くなってから遅延分を進める
		List<Entry> list = ( _requestList.Count > 0 ) ? _requestList : _delayList;
		GeneralResourceFile failed = null;

		// i only advances past unfinished entries, because a finished one is removed and the next
		// entry slides into slot i. For example, with A finished and B to F not: A is collected, B
		// to E get setup, and F waits.
		for( int i = 0; i < list.Count && i < _gLoadMax; )
		{
			Entry entry = list[ i ];
			entry._file.setup();
			if( entry._file.isDone == false )
			{
				++i;
				continue;
			}

			// 終了したものは読み込み済みへ (失敗したものも残す)
			list.RemoveAt( i );
			if( entry._isResident )
			{
				_residentTable[ entry._name ] = entry;
			}
			else
			{
				_loadedTable[ entry._name ] = entry;
			}

			// Only the last failure of this pass reaches SystemError; earlier ones are just
			// logged.
			if( string.IsNullOrEmpty( entry._file.error ) == false )
			{
				Debug.LogError( "load failed: " + entry._file.url + " (" + entry._file.error + ")" );
				_error = ERROR.LOAD_FAILED;
				failed = entry._file;
			}
		}

		// エラー表示 (ここで freeResource が呼ばれる)
		if( failed != null )
		{
			SystemError._gErrorCode = SystemError.WWWErrorToSystemError( failed.error );
		}
	}

	public void addLoadRequestGET( string name )
	{
		addLoadRequestGET( name, false, -1 );
	}

	public void addLoadRequestGET( string name, bool needCache, int ver )
	{
		addRequest( _requestList, name, needCache, ver, false );
	}

	// 待ち数に数えない読み込み (サウンドなど)
	public void addDelayLoadRequestGET( string name, bool needCache, int ver )
	{
		addRequest( _delayList, name, needCache, ver, false );
	}

	// 読み込み後も保持する
	public void addResidentLoadRequestGET( string name, bool needCache, int ver )
	{
		addRequest( _requestList, name, needCache, ver, true );
	}

	/// <summary>
	/// 読み込み済みのファイル、読み込み中なら null
	/// </summary>
	public GeneralResourceFile getResource( string name )
	{
		Entry entry;
		// The loaded table is checked before the resident one, so if a name is in both, the loaded
		// file wins.
		if( name != null && ( _loadedTable.TryGetValue( name, out entry ) || _residentTable.TryGetValue( name, out entry ) ) )
		{
			return entry._file;
		}
		return null;
	}

	// 残りのリクエスト数 (遅延分は除く)
	public int getRestRequest()
	{
		return _requestList.Count;
	}

	public void freeByName( string name )
	{
		freeFrom( _loadedTable, name );
		freeFrom( _residentTable, name );
		freeFrom( _requestList, name, false );
		freeFrom( _delayList, name, false );
	}

	public void freeByResidentName( string name )
	{
		freeFrom( _residentTable, name );
		// Only queued entries marked resident are dropped; a normal request of the same name stays
		// queued.
		freeFrom( _requestList, name, true );
	}

	/// <summary>
	/// 常駐以外のファイルを全て解放する
	/// </summary>
	public void freeResource()
	{
		foreach( Entry entry in _loadedTable.Values )
		{
			GeneralFileKiller.addKillList( entry._file );
		}
		_loadedTable.Clear();

		// Walks backward so RemoveAt does not skip the entry that shifts down.
		for( int i = _requestList.Count - 1; i >= 0; --i )
		{
			if( _requestList[ i ]._isResident == false )
			{
				GeneralFileKiller.addKillList( _requestList[ i ]._file );
				_requestList.RemoveAt( i );
			}
		}
		foreach( Entry entry in _delayList )
		{
			GeneralFileKiller.addKillList( entry._file );
		}
		_delayList.Clear();
	}

	private void addRequest( List<Entry> list, string name, bool needCache, int ver, bool isResident )
	{
		if( string.IsNullOrEmpty( name ) )
		{
			return;
		}

		// 同じバージョンが読み込み済みならそのまま、違えば入れ替える
		Dictionary<string, Entry> table = isResident ? _residentTable : _loadedTable;
		Entry loaded;
		// Only the table matching the residency flag is checked, so a name already loaded as
		// non-resident is downloaded again when requested as resident.
		if( table.TryGetValue( name, out loaded ) )
		{
			if( loaded._file.checkFineVersion( ver ) )
			{
				return;
			}
			// If checkFineVersion rejects ver, the old file is freed and a new download is queued
			// below.
			freeFrom( table, name );
		}

		// 読み込み待ちにあれば追加しない
		if( findIn( _requestList, name ) || findIn( _delayList, name ) )
		{
			return;
		}

		// 新しい読み込みの始まりでエラーを戻す
		if( _requestList.Count == 0 && _delayList.Count == 0 )
		{
			_error = ERROR.NONE;
		}

		Entry entry = new Entry();
		entry._name			= name;
		entry._isResident	= isResident;
		entry._file			= new GeneralResourceFile( getURL( name ), ver, needCache, isResident, false );
		list.Add( entry );
	}

	// 取得先: リソースURL + 種類別のフォルダ + 名前 ("http://" で始まる名前はそのまま)
	private static string getURL( string name )
	{
		if( name.StartsWith( "http://" ) )
		{
			return name;
		}
		return _gResourceURL + GeneralLoadLocation.getLocation( Path.GetFileNameWithoutExtension( name ) ) + name;
	}

	private static bool findIn( List<Entry> list, string name )
	{
		foreach( Entry entry in list )
		{
			if( entry._name == name )
			{
				return true;
			}
		}
		return false;
	}

	private static void freeFrom( Dictionary<string, Entry> table, string name )
	{
		Entry entry;
		if( name != null && table.TryGetValue( name, out entry ) )
		{
			table.Remove( name );
			GeneralFileKiller.addKillList( entry._file );
		}
	}

	private static void freeFrom( List<Entry> list, string name, bool residentOnly )
	{
		// Walks backward so removing several matches does not skip any.
		for( int i = list.Count - 1; i >= 0; --i )
		{
			if( list[ i ]._name == name && ( residentOnly == false || list[ i ]._isResident ) )
			{
				GeneralFileKiller.addKillList( list[ i ]._file );
				list.RemoveAt( i );
			}
		}
	}
}
