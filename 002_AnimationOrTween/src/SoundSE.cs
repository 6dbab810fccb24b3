/*
 * Limits how many sound-effect GameObjects exist at once. Each one joins a static list when its
 * SoundSE wakes and leaves it when destroyed. Adding a seventh destroys the oldest entry, and
 * forceStopAll destroys every tracked object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundSE : MonoBehaviour 
{	
	//---------------------------------------------------------------------------
	//クラス定数宣言
	//---------------------------------------------------------------------------
	//SEの最大再生起動数
	private static readonly int _gMaxSECount = 6;
	
	//再生中のSEリスト
	private static List<GameObject> _gSEList = new List<GameObject>();

	//-----------------------------------------------------
	//処理
	//-----------------------------------------------------
	private void Awake()
	{
		SystemDebugLog.buffer( "SoundSE:Awake\n" );
		_gSEList.Add( gameObject );
		
		// With 6 tracked, the seventh Awake destroys entry 0; its OnDestroy removes it from the
		// list, bringing the count back to 6.
		if( _gSEList.Count > _gMaxSECount )
		{
			if( _gSEList[0] != null )
			{
				UnityEngine.Object.DestroyImmediate( _gSEList[0] );
			}
		}
	}
	
	private void OnDestroy()
	{
		if( _gSEList.Contains( gameObject ) )
		{
			_gSEList.Remove( gameObject );
		}
	}
	
	
	//-----------------------------------------------------
	//全てのサウンド再生を停止する
	//-----------------------------------------------------
	public static void forceStopAll()
	{
		SystemDebugLog.buffer( "SoundSE:forceStopAll\n" );
		


		// Walks from the end because each DestroyImmediate runs OnDestroy, which removes that
		// entry and shifts only later indexes.
		for( int i = _gSEList.Count - 1; i >= 0; --i )
		{
			if( _gSEList[i] != null )
			{
				SystemDebugLog.buffer( "SoundSE:forceStopAll:DestroyImmediate " + _gSEList[i].name + "\n" );
				UnityEngine.Object.DestroyImmediate( _gSEList[i] );
			}
		}
		
		_gSEList.Clear();
	}
	
}
