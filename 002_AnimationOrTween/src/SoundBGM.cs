/*
 * Plays one background track at a time, each on its own persistent GameObject. generate creates
 * the object, and init registers it as the static current instance after handing any previous one
 * to destroy for fade-out. Start then resolves the file name through SoundResident and queues a
 * delayed bundle load, and Update calls play each frame until the clip is assigned. Volume ramps
 * are delegated to a SystemBGMCrossFade on the same object. Fades requested while a fader already
 * exists wait in __gFader until the next Update of a track that has its clip.
 */
using UnityEngine;
using System.Collections.Generic;



public class SoundBGM : MonoBehaviour 
{
	/// <summary>
	/// Track index, set by generate before init and Start read it.
	/// </summary>
	public int _seNo;

	// 読み込んだファイル名
	private string _fileName;
	
	// BGM がループ再生かどうか
	private bool _isLoop;
	
	// 最後に生成したインスタンス
	private static GameObject __gLastInstance = null;
	
	// 最後に再生した BGM 番号
	private static int __gLastPlaySoundIndex = -1;
	
	// フェードアウトさせる待機列
	private static List<SystemBGMCrossFade> __gFader = new List<SystemBGMCrossFade>();
	
	// フェードを再設定する
	public static void resetFade()
	{
		if( __gLastInstance != null )
		{
			SystemBGMCrossFade fade = __gLastInstance.GetComponent<SystemBGMCrossFade>();
			if(fade!=null)
			{
				// The fader re-reads the global BGM volume and glides toward it instead of
				// jumping.
				fade.setReFade();
			}
		}
	}

	// 再生を停止する
	public static void destroy()
	{
		if( __gLastInstance != null )
		{
			// A track without a fader gets one and starts fading out at once; a track that already
			// has a fader is queued instead.
			SystemBGMCrossFade fade = __gLastInstance.GetComponent<SystemBGMCrossFade>();
			if(fade == null)
			{
				fade = __gLastInstance.AddComponent<SystemBGMCrossFade>();
				if(fade != null)
				{
					fade.setAudio(__gLastInstance.audio);
					fade.setFadeStart();
				}
				else
				{
					GameObject.DestroyImmediate(__gLastInstance);
				}
			}
			else
			{
				__gFader.Add(fade);
			}
		}
	}
	

	public static void setMasterVolume(float vol)
	{
		if( __gLastInstance != null )
		{
			SystemBGMCrossFade fade = __gLastInstance.GetComponent<SystemBGMCrossFade>();
			if( fade != null )
			{
				// The fader's target is updated along with the live volume, so later fade steps
				// aim at the new level.
				fade.volumeMax = vol;
			}
			if( __gLastInstance.audio != null )
			{
				__gLastInstance.audio.volume = vol;
			}
		}
	}
	
	// インスタンス生成する
	public static GameObject generate(int index)
	{
		return generate( index, true );
	}
	
	// インスタンス生成する
	public static GameObject generate(int index, bool isLoop)
	{
		if( ! SystemSound.isPlayBGM )
		{
			// 再生しない設定の場合
			return null;
		}
		// Asking for the current track does nothing; because OnDestroy resets the index, the same
		// track can play again once its object is gone.
		if( __gLastPlaySoundIndex == index )
		{
			// 直前のものと同じ場合は、何もしない
			return null;
		}
		
		// When no track is registered the last index is already -1, so a stop request returns at
		// the check above without calling destroy.
		if( index == -1 )
		{
			// 再生されている BGM を停止する
			destroy();
			return null;
		}
		
		GameObject go = new GameObject( "_bgm_" + index.ToString() );
		
		SoundBGM bgm = go.AddComponent<SoundBGM>();
		if(bgm != null)
		{
			// The fields are set before init so that init can record _seNo as the current index.
			bgm._isLoop = isLoop;	
			bgm._seNo = index;			
			bgm.init();
		}
		else
		{
			GameObject.DestroyImmediate(bgm);
		}
		
		return go;
	}
	
	// インスタンスを初期化する
	private void init()
	{
		if( ! SystemSound.isPlayBGM )
		{
			// 再生しない設定の場合
			GameObject.DestroyImmediate(gameObject);
			return;
		}
		// The previous track is faded out or queued before this object replaces it as the current
		// instance.
		if( __gLastInstance != null )
		{
			destroy();
		}
		// Kept across scene loads, so the music continues through scene changes until it is
		// destroyed or faded.
		DontDestroyOnLoad(gameObject);
		
		__gLastInstance = gameObject;
		__gLastPlaySoundIndex = _seNo;
	}
	
	void Start()
	{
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
		
		// Returns nothing until the delayed load queued in load has finished; Update keeps
		// retrying while the clip stays null.
		GeneralResourceFile file = FileManager._instance.getResource( _fileName );
		
		if( file != null )
		{
			if( file.assetBundle != null )
			{
				Object ast = file.assetBundle.mainAsset;
				
				if( ast != null )
				{
					if( ast as AudioClip )
					{
						SystemBGMCrossFade fade = gameObject.GetComponent<SystemBGMCrossFade>();
						
						// No fader yet means this object is starting fresh: the source gets its
						// loop setting and clip, is given a fader, and is started.
						if( fade == null )
						{
							// BGM を再生開始する
							gameObject.audio.volume = 0;
							gameObject.audio.loop = _isLoop;
							gameObject.audio.clip = ast as AudioClip;
							
							fade = gameObject.AddComponent<SystemBGMCrossFade>();
							if(fade != null)
							{
								fade.setAudio(gameObject.audio);
							}
							gameObject.audio.Play();
						}
						else
						{
							// 再生中のものがあるため、重複再生をさせない
							if( gameObject.audio.clip == null )
							{
								gameObject.audio.clip = ast as AudioClip;
							}
							// The existing fader is switched from fading in to fading out, so this
							// object does not begin a second playback.
							fade.setFadeStartOverLap();
						}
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
		// A null clip means play has not yet found the loaded asset, so the rest of the update
		// waits for it.
		if( gameObject.audio.clip == null )
		{
			play();
			return;
		}
		
		// Queued faders are started here and the queue is emptied, whichever track happens to be
		// updating.
		if( __gFader.Count > 0 )
		{
			foreach( SystemBGMCrossFade fader in __gFader)
			{
				fader.setFadeStart();
			}
			__gFader.Clear();
		}
		
		// A finished non-looping track, or any source that has stopped, removes its object, and
		// OnDestroy then frees the current slot.
		if( ! gameObject.audio.isPlaying )
		{
        	GameObject.DestroyImmediate(gameObject);
		}
	}
	
	// インスタンスが破棄された場合、最後に生成されたインスタンスの参照を除去する
	void OnDestroy()
	{
		// Only the current instance clears the statics, so an older object being faded out leaves
		// the newer track registered.
		if( __gLastInstance == gameObject)
		{
			__gLastInstance = null;
			__gLastPlaySoundIndex = -1;
		}
	}
	
	// BGM 読み込み処理を開始する
	private bool load()
	{
		_fileName = SoundResident.getBGMName( _seNo );
		if( string.IsNullOrEmpty( _fileName ) )
		{
			GameObject.DestroyImmediate(gameObject);
			return false;
		}
		
		// The binder's name becomes a bundle file name by appending the shared asset bundle
		// extension before the load request.
		_fileName += GeneralFileExtInfo._gAssetBundleExtention;
		
		FileManager._instance.addDelayLoadRequestGET( _fileName, false, -1 );
		
		// BGM 再生コンポーネントが null の場合は、付ける
		if( gameObject.audio == null )
		{
			// An AudioSource is added if missing, since play and Update use gameObject.audio
			// directly.
			gameObject.AddComponent<AudioSource>();	
		}
		
		return true;
	}
}
