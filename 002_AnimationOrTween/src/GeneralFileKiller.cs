/*
 * Defers each queued GeneralResourceFile's kill() until it reports isDone. addKillList lazily
 * creates one persistent "__killer" object and skips entries that isSame matches. Update polls the
 * static list every frame, walking backwards so RemoveAt skips nothing, and destroys the object
 * once the list is empty; OnDestroy clears _instance so the next add recreates it.
 */
using UnityEngine;          //DontDestroyOnLoadを使うには、UnityEngineの名前空間を指定
using System.Collections.Generic;

public class GeneralFileKiller : MonoBehaviour
{
	private static List<GeneralResourceFile> _gKillList = new List<GeneralResourceFile>();
	private static GeneralFileKiller		 _instance   = null;

	public	static bool	 _gIsEmpty {
		get {
			return _instance == null;
		}
	}

	public static void
	addKillList( GeneralResourceFile resourceFile )
	{
		if( _instance == null ) {
			GameObject obj = new GameObject( "__killer" );
			DontDestroyOnLoad( obj );
			_instance = obj.AddComponent<GeneralFileKiller>();
		}

		foreach( GeneralResourceFile rf in _gKillList ) {
			if( rf.isSame( resourceFile ) ) {
				return;
			}
		}

		_gKillList.Add( resourceFile );
	}

	void Update()
	{
		if( _gKillList.Count == 0 ) {
			DestroyImmediate( gameObject );
			return;
		}

		for( int i = _gKillList.Count - 1; i >= 0; --i ) {
			if( _gKillList[ i ].isDone ) {
				_gKillList[ i ].kill();
				_gKillList.RemoveAt( i );
			}
		}
	}

	void OnDestroy()
	{
		_instance = null;
	}
}
