using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーン上のオブジェクト管理
/// Finds the objects a reply names: shown ones by name, hidden ones through the hide list (an
/// inactive object can't be found by name). Also keeps which scenes the replies have loaded and
/// which of them the reply being built names.
/// </summary>
public static class SceneRootInfo
{
	private static Dictionary<string, GameObject> _hideList = new Dictionary<string, GameObject>();	//非表示にしたオブジェクト
	private static List<string> _loadedSceneList = new List<string>();	//読み込んだシーン
	private static List<string> _entrySceneList = new List<string>();	//構築中の応答が使うシーン
	private static string[] _destroyList = null;						//破壊予定のシーン

	//表示中のオブジェクトを探す
	public static GameObject findByName( string name )
	{
		return GameObject.Find( name );
	}

	//非表示にしたオブジェクトを探す
	public static GameObject findHideByName( string name )
	{
		GameObject obj = null;
		if( _hideList.TryGetValue( name, out obj ) && obj != null )
		{
			return obj;
		}
		return null;
	}

	public static bool checkHidedByName( string name )
	{
		return _hideList.ContainsKey( name );
	}

	public static void addHideWithName( string name, GameObject obj )
	{
		_hideList[ name ] = obj;
	}

	public static void removeHideByName( string name )
	{
		_hideList.Remove( name );
	}

	public static void clearHideList()
	{
		_hideList.Clear();
	}

	// 種類ごとの検索 (shown objects first, then inside the hidden ones)
	public static GameObject findInSliderAll( string name )
	{
		return findInAll<utlUIGauge>( name );
	}

	public static GameObject findInSpriteAll( string name )
	{
		return findInAll<UISprite>( name );
	}

	public static GameObject findInLabelAll( string name )
	{
		return findInAll<UILabel>( name );
	}

	public static GameObject findInBtnAll( string name )
	{
		return findInAll<BoxCollider>( name );
	}

	public static GameObject findInAnimationAll( string name )
	{
		return findInAll<utlVirtualAreaAnimation>( name );
	}

	private static GameObject findInAll<T>( string name ) where T : Component
	{
		T[] list = Object.FindObjectsOfType( typeof( T ) ) as T[];
		if( list != null )
		{
			foreach( T c in list )
			{
				if( c.gameObject.name == name )
				{
					return c.gameObject;
				}
			}
		}
		foreach( GameObject obj in _hideList.Values )
		{
			if( obj == null )
			{
				continue;
			}
			foreach( T c in obj.GetComponentsInChildren<T>( true ) )
			{
				if( c.gameObject.name == name )
				{
					return c.gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 破壊予定のシーン; null forgets the list.
	/// </summary>
	public static void setDestroyList( string[] list )
	{
		_destroyList = list;
	}

	public static void applyDestroyList()
	{
		if( _destroyList == null )
		{
			return;
		}
		foreach( string name in _destroyList )
		{
			destroyScene( name );
		}
		_destroyList = null;
	}

	public static bool checkLoadedScene( string name )
	{
		return _loadedSceneList.Contains( name );
	}

	public static void addLoadedSceneWithName( string name )
	{
		if( !_loadedSceneList.Contains( name ) )
		{
			_loadedSceneList.Add( name );
		}
		entryScene( name );
	}

	/// <summary>
	/// A scene the reply names that is loaded already: it is not loaded again, only kept.
	/// </summary>
	public static void dummyLoad( string name )
	{
		entryScene( name );
	}

	/// <summary>
	/// Before a whole level is loaded: every scene and hidden object goes with the old level.
	/// </summary>
	public static void dummyDestroy()
	{
		_loadedSceneList.Clear();
		_entrySceneList.Clear();
		_hideList.Clear();
		_destroyList = null;
	}

	// 応答ごとに使うシーンを記録し直す (SceneCommonRequest)
	public static void clearEntryScene()
	{
		_entrySceneList.Clear();
	}

	// 再構成: the loaded scenes that the reply does not name are destroyed (SceneCommonRequest)
	public static void destroyNoEntryScene()
	{
		foreach( string name in _loadedSceneList.ToArray() )
		{
			if( !_entrySceneList.Contains( name ) )
			{
				destroyScene( name );
			}
		}
	}

	private static void entryScene( string name )
	{
		if( !_entrySceneList.Contains( name ) )
		{
			_entrySceneList.Add( name );
		}
	}

	// シーンのルートを破棄し、その中の非表示オブジェクトも忘れる
	private static void destroyScene( string name )
	{
		_loadedSceneList.Remove( name );
		_entrySceneList.Remove( name );

		GameObject root = GameObject.Find( "/" + name );
		if( root == null )
		{
			return;
		}
		List<string> hidden = new List<string>();
		foreach( KeyValuePair<string, GameObject> pair in _hideList )
		{
			if( pair.Value == null || pair.Value.transform.root == root.transform )
			{
				hidden.Add( pair.Key );
			}
		}
		foreach( string key in hidden )
		{
			_hideList.Remove( key );
		}
		Object.Destroy( root );
	}
}
