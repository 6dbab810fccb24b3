/*
 * Tracks downloaded files by name, each with a version and a fixCount; fixCount 0 means the cached
 * copy is usable, and any other value means it still needs fetching. setCached marks a name as
 * pending, fixCache marks it complete, repairCached forces a refetch, and checkCached answers
 * whether a name and version can be used. The dictionary is flattened into an array for binary
 * serialization and rebuilt on load, and _isModify reports changes since the last save or load.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// キャッシュリスト
/// </summary>
public class SystemCacheList : SystemGlobalBase
{
	/// <summary>
	/// Set by setCached and fixCache, and cleared after every serialize or deserialize attempt.
	/// </summary>
	private bool _isModify = false;
	
	[Serializable]
	public struct CacheInfo
	{
		public int ver;
		public int fixCount;
		public CacheInfo( int v, int f )
		{
			ver = v;
			fixCount = f;
		}
	}
	
	[Serializable]
	public struct CacheSerializeInfo
	{
		public string name;
		public int ver;
		public int fixCount;
	}
	
	[Serializable]
	public struct CacheSerializeData
	{
		public CacheSerializeInfo[] data;
	}
	
	
	public Dictionary<string, CacheInfo> _data = new Dictionary<string, CacheInfo> ();
	
	public bool checkCached( string name, int version )
	{
		CacheInfo info;	
		if( _data.TryGetValue( name, out info ))
		{
			// A negative version accepts any cached version: ver 3 with fixCount 0 passes for 3 or
			// -1 but not for 4.
			return info.fixCount == 0 && ( version < 0 || version == info.ver );
		}
		return false;
	}
	
	public CacheInfo find( string name )
	{
		CacheInfo info = new CacheInfo();
		info.fixCount = 1;
		
		// A name that is not found keeps the fixCount 1 set above: it still needs a download.
		if( _data.ContainsKey( name ) )
		{
			info = _data[ name ];
		}
		
		return info;
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="SystemCacheList"/> was updated.
	/// </summary>
	/// <value><c>true</c> if _is updated; otherwise, <c>false</c>.</value>
	public bool _isUpdated
	{
		get{ return _isModify; }
	}
	
	public void setCached( string name, int version)
	{
		CacheInfo info = new CacheInfo();
		info.fixCount = 0;
		// TryGetValue overwrites info, so for a new name it is the default with fixCount 0, and
		// the entry is added with fixCount 1.
		if( _data.TryGetValue( name, out info ))
		{
			//バージョンが同じで修復不要の場合は、
			//このメソッドは更新対象ではない
			if( version == info.ver && info.fixCount == 0 )
			{
				return;
			}
			
			// Otherwise a changed version, or a repeat call while still pending, bumps the count:
			// ver 2 with fixCount 1, set to ver 3, becomes ver 3 with fixCount 2.
			_data.Remove( name );
		}

		_data.Add(name, new CacheInfo( version, info.fixCount + 1 ) );
		_isModify = true;
	}
	
	public void fixCache( string name, int version)
	{
		CacheInfo info;
		if( _data.TryGetValue( name, out info ))
		{
			_data.Remove( name );
		}

		// Whatever was stored before, the name ends with the given version and fixCount 0, which
		// checkCached accepts.
		_data.Add(name, new CacheInfo( version, 0 ) );
		_isModify = true;
	}
	
	public void repairCached( string name )
	{
		CacheInfo info;
		if( _data.TryGetValue( name, out info ))
		{
			_data.Remove( name );
		}

		// Version -1 with fixCount 1 makes checkCached false for every version until fixCache
		// runs; this change does not set _isModify.
		info.ver = -1;
		info.fixCount = 1;

		_data.Add( name, info );
	}
	
	public void checkLifeCycle()
	{
	}
	
	//30日以上経過したキャッシュを削除する
	public bool executeLifeCycle()
	{
		List<string> removeList = new List<string>();

		foreach( KeyValuePair<string, CacheInfo> kvp in _data )
		{
			long diff = SystemLocalStrage.getPassageTime(kvp.Key);
			// The limit is 2,592,000 seconds (30 days) converted to ticks; the long cast keeps the
			// multiplication from overflowing int.
			if (diff > 60 * 60 * 24 * 30 * (long)TimeSpan.TicksPerSecond)
			{
				SystemLocalStrage.remove(kvp.Key);
					
				// Keys are collected and removed after the loop because removing from a Dictionary
				// while enumerating it throws.
				removeList.Add( kvp.Key );
			}
		}
		
		bool isRemove = removeList.Count > 0;
		
		foreach( string key in removeList )
		{
			_data.Remove( key );
		}
		return isRemove;
	}	
	
	//名前が指定の文字列で始まる場合はtrueを返す
	private static bool checkMatchHead( string name, string match )
	{
		// A name shorter than match returns false before Substring can throw.
		return name.Length >= match.Length && name.Substring(0, match.Length).CompareTo( match ) == 0;
	}
	
	//------------------------------------------------------------------
	//ユーザー情報リストのクリア
	//------------------------------------------------------------------
	public void clear()
	{
		_data.Clear();	
	}
	
	//------------------------------------------------------------------
	//全ユーザー情報のシリアライズ出力
	//------------------------------------------------------------------
	protected override void onSerialize(Stream stream, BinaryFormatter formatter)
	{
		CacheSerializeData serializeData = new CacheSerializeData();
		// The array has one slot per entry, and the struct elements are filled in place through
		// the index.
		serializeData.data = new CacheSerializeInfo[ _data.Count ];
		
		int i = 0;
		
		foreach( KeyValuePair<string, CacheInfo> kvp in _data)
		{
			serializeData.data[i].name = kvp.Key;
			serializeData.data[i].ver = kvp.Value.ver;
			serializeData.data[i].fixCount = kvp.Value.fixCount;
			++i;
		}
		
		try
		{
			serializeObject( stream, formatter, serializeData );
		}
		catch( System.Exception e )
		{
			Debug.LogError( "seserilaize exeption" );
			Debug.LogError( e );
		}
		// The flag is cleared even when serialization threw.
		_isModify = false;
	}

	//------------------------------------------------------------------
	//全ユーザー情報のデシリアライズ
	//------------------------------------------------------------------
	protected override void onDeserialize(Stream stream, BinaryFormatter formatter)
	{
		try
		{
			// The dictionary is cleared first, so a failed or empty read leaves no entries.
			_data.Clear();
			
			CacheSerializeData serializeData = (CacheSerializeData)deserializeObject( stream, formatter, typeof(CacheSerializeData) );
			if(serializeData.data == null)
			{
				Debug.LogError( "deserialize error" );
				return;
			}

			foreach(CacheSerializeInfo sinfo in serializeData.data)
			{
				// A duplicate name in the stored data throws on Add, and the catch then keeps only
				// the entries read so far.
				_data.Add(sinfo.name, new CacheInfo(sinfo.ver, sinfo.fixCount) );
			}
		}
		catch( System.Exception e )
		{
			Debug.LogError( "deserilaize exeption" );
			Debug.LogError( e );
		}
		_isModify = false;
	}
}
