using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plays voice clips, each on its own persistent GameObject, and lets several play at once.
/// generate creates the object and sets _seNo. Start checks the SE setting, resolves the file name
/// through SoundResident and queues a delayed bundle load. Update calls play until the clip is
/// assigned, then destroys the object when playback ends. Objects join the static _gSoundList only
/// once playback starts, which lets killAllVoice stop them and clearCheckList drop destroyed
/// entries.
/// </summary>
public class SoundVoice : MonoBehaviour 
{
	public int _seNo;

	// ボイスを切る時に参照するリスト
	private static List<GameObject> _gSoundList = new List<GameObject>();

	// 読み込んだファイル名
	private string _fileName;
	
	// インスタンス生成する
	public static GameObject generate(int index)
	{
		if( ! SystemSound.isPlaySE )
		{
			// 再生しない設定の場合
			return null;
		}
		
		// -1 is the stop request, so no GameObject is created for it.
		if( index == -1 )
		{
			// 再生途中のボイスを削除する場合
			killAllVoice();
			return null;
		}
		
		GameObject go = new GameObject("_voice_" + index.ToString() );
		// Marked persistent before the component is added, so a scene load does not cut the voice
		// off.
		DontDestroyOnLoad(go);
		
		SoundVoice voice = go.AddComponent<SoundVoice>();
		if(voice != null)
		{
			voice._seNo = index;			
		}
		
		return go;
	}

	// 閲覧可能なリストに削除済みの GameObject が残らないように再設定する
	public static void clearCheckList()
	{
		// コレクションを変更すると、走査しているループを中断させてしまうため、
		// 実体を残すために別のインスタンスにしてからループさせる
		GameObject[] list = _gSoundList.ToArray();
		_gSoundList.Clear();
		
		foreach( GameObject go in list )
		{
			// Objects that Unity has destroyed compare equal to null, so only live objects are
			// added back.
			if( go != null )
			{
				// まだ生存している場合は、リストに追加しなおす
				_gSoundList.Add(go);
			}
		}
	}
	
	// 再生している音声の GameObject を破棄する
	public static void killAllVoice()
	{
		// コレクションを変更すると、走査しているループを中断させてしまうため、
		// 実体を残すために別のインスタンスにしてからループさせる
		GameObject[] list = _gSoundList.ToArray();
		// The list is emptied before destroying, so each OnDestroy finds its object already gone
		// from the list.
		_gSoundList.Clear();
		
		foreach( GameObject go in list )
		{
			if( go != null )
			{
				// 再生中の GameObject を破棄する
				GameObject.DestroyImmediate( go );
			}
		}
	}
	
	// GameObject が破棄された時にリストから GameObject の参照を削除させる 
	private void OnDestroy()
	{
		if( _gSoundList.Contains( gameObject ) )
		{
			// 再生しているボイスのリストから削除
			_gSoundList.Remove( gameObject );
		}
	}	
	
	void Start()
	{
		if( ! SystemSound.isPlaySE )
		{
			// 再生しない設定の場合
			GameObject.DestroyImmediate(gameObject);
			return;
		}
		
		if( load() )
		{
			play();
		}
	}
	
	public void play()
	{
		if( string.IsNullOrEmpty( _fileName ))
		{
			GameObject.DestroyImmediate(gameObject);
			return;
		}
		
		// Returns nothing until the delayed load has finished; Update calls play again each frame
		// while the clip is null.
		GeneralResourceFile file = FileManager._instance.getResource( _fileName );
		
		if( file != null )
		{
			if( file.assetBundle != null )
			{
				UnityEngine.Object ast = file.assetBundle.mainAsset;
				
				if( ast != null )
				{
					if( ast as AudioClip )
					{
						// Volume comes from the global SE setting at the moment playback starts
						// and is not updated afterwards.
						gameObject.audio.volume = SystemGlobalData.getSeVolume();
						gameObject.audio.clip = ast as AudioClip;
						gameObject.audio.Play();
						
						// Only started voices are tracked, so a voice still waiting for its bundle
						// is not reached by killAllVoice.
						_gSoundList.Add( gameObject );
					}
				}
			}
			else
			{
	        	GameObject.DestroyImmediate(gameObject);
			}
		}		
	}
	
	// インスタンスが再生終了しているかを確認する
	void Update () 
	{		
		if( gameObject.audio.clip == null )
		{
			play();
			return;
		}
		
		// A voice that has finished destroys its own object, and OnDestroy removes it from the
		// list.
		if( ! gameObject.audio.isPlaying )
		{
        	GameObject.DestroyImmediate(gameObject);
		}
	}
	
	// ボイス読み込み処理を開始する
	private bool load()
	{
		_fileName = SoundResident.getVoiceName( _seNo );
		if( string.IsNullOrEmpty( _fileName ) )
		{
			GameObject.DestroyImmediate(gameObject);
			return false;
		}
		
		_fileName += GeneralFileExtInfo._gAssetBundleExtention;
		
		FileManager._instance.addDelayLoadRequestGET( _fileName, false, -1 );
		
		// ボイス再生コンポーネントが null の場合は、付ける
		if( gameObject.audio == null )
		{
			gameObject.AddComponent<AudioSource>();	
		}
		
		return true;
	}
}	
