/*
 * Plays this object's audio through an added SystemPlaySE component once the begin time is
 * reached, with optional fade-in and repeats. Awake disables the component when sound is off or
 * the SE volume is zero. Otherwise it sets the volume, stops any play-on-awake playback,
 * precomputes the reciprocal of the fade time and creates the SystemPlaySE. Update advances a
 * local clock, triggers playback once per cycle, ramps the volume and, when repeating, jumps the
 * clock back to the begin time. resetTime and skipTime let other code restart or jump the
 * timeline.
 */
using UnityEngine;

[AddComponentMenu("Mobile/エフェクト支援/サウンド再生")]
[RequireComponent(typeof(AudioClip))]
public class utlEffectSoundPlay : MonoBehaviour {
	[System.Serializable]
	public class Param
	{
		public float		_beginTime		= 0.0f;
		public bool			_isFadeIn		= false;
		public float		_fadeTime		= 0.0f;
		public bool			_isRepeat		= false;
		public float		_repeatTime		= 0.0f;
		public int			_repeatCountMax	= 0;
		public bool			_isFrmameInput	= false;
		public float		_playTime		= 0.0f;
	}

	public Param			_param			= new Param();
	private bool			_trigered		= false;
	private bool			_fadedIn		= false;
	private float			_time			= 0.0f;
	private float			_revFadeTime	= 0.0f;
	private int				_repeatCount	= 0;
	private float			_repeatBeginTime= 0.0f;
	private SystemPlaySE	_sysPlaySe		= null;	//シーンデータ遷移によってオーディオを変更できなくなるため。

	// Use this for initialization
	void Awake () {

		if(!SystemGlobalData.IsSound()) 
		{
			gameObject.audio.volume					= 0.0f;//実効させない場合はボリュームを0にしておく
			this.enabled							= false;		//falseにして再生を止める
			
			return ;
		}
		
		if(SystemGlobalData.getSeVolume()<=0.0f)
		{
			gameObject.audio.volume					= 0.0f;//実効させない場合はボリュームを0にしておく
			this.enabled							= false;						//falseにして再生を止める
			
			return ;
		}

		// A missing AudioSource disables updates, but Awake carries on, so the SystemPlaySE is
		// still added below.
		if(gameObject.audio == null)
		{
			enabled									= false;
		}

		if(_param._isRepeat==true)
		{
			_time									= 0.0f;
			_trigered								= false;
			// A repeat starts once the clock passes the begin time plus the repeat time; for
			// example begin 0.5 and repeat 2 restart after 2.5 seconds.
			_repeatBeginTime						= _param._beginTime + _param._repeatTime;
			_fadedIn								= false;
			_repeatCount							= 0;
		}

		if(gameObject.audio != null)
		{
			gameObject.audio.volume					= SystemGlobalData.getSeVolume();
			
			//Awake内で再生してしまうことを抑止できていなかったので、
			//ここで停止させる。リスタートは手動で行う。
			//Startについては上手く再生出来なかったため使わない。

			if(gameObject.audio.playOnAwake == true) {
				gameObject.audio.Stop();
				gameObject.audio.playOnAwake = false;
			}
		}

		// A fade time at or below 0.0001 counts as none, and the sound is treated as already faded
		// in.
		if(_param._fadeTime>0.0001f)
		{
			_revFadeTime							= 1.0f / _param._fadeTime;
		}
		else
		{
			_fadedIn								= true;
		}

		_sysPlaySe									= gameObject.AddComponent<SystemPlaySE>();
		_sysPlaySe._seNo							= SystemSound.enmPrefabsSE.se_effect;
		if(_param._isFrmameInput)
		{
			_sysPlaySe.isLoop						= _param._isFrmameInput;
			_sysPlaySe.setFrame(_param._playTime);
		}
	}
	
	// Update is called once per frame
	void Update () {
		_time										+= Time.deltaTime;
		if(_param._beginTime<=_time && !_trigered)
		{
			playSound();
			_trigered								= true;
		}

		if(_param._isFadeIn && !_fadedIn)
		{
			// Volume rises linearly from 0 at the begin time to 1 after the fade time; for
			// example, with a 0.5 s fade, 0.25 s past the begin time gives 0.5.
			float				val					= (_time - _param._beginTime) * _revFadeTime;
			if(val>1.0f)
			{
				val									= 1.0f;
				_fadedIn							= true;
			}
			gameObject.audio.volume					= val;
		}

		if(_param._isRepeat)
		{
			// A negative _repeatCountMax repeats without limit.
			if(_repeatCount < _param._repeatCountMax || _param._repeatCountMax<0)
			{
				if(_time > _repeatBeginTime)
				{
					// Restarts at _beginTime, so the next frame plays at once and, with a fade time,
					// fades from the start.
					_time							= _param._beginTime;
					_trigered						= false;
					if(_param._fadeTime>0.0001f)
					{
						_fadedIn					= false;
					}
					_repeatCount					+= 1;
				}
			}
		}
	}

	
	public void resetTime()
	{
		// In frame-input mode the clock jumps to the begin time, and the current sound is
		// destroyed and played again at once.
		if(_param._isFrmameInput)
		{
			//フレーム入力対応
			_time									= _param._beginTime;
			if(_sysPlaySe)
			{
				_sysPlaySe.destroySE();
			}
			playSound();
		}
		// A repeating sound instead restarts from zero, so playback fires again when the begin
		// time is reached.
		if(_param._isRepeat)
		{
			_time									= 0.0f;
			_trigered								= false;
			if(_param._fadeTime>0.0001f)
			{
				_fadedIn							= false;
			}
		}
	}
	public void skipTime(float time, bool isStop = false)
	{
		if(time<0)
		{
			return ;
		}
		// A jump past the begin time stops the sound, turns repeating off for good and marks the
		// cycle as triggered, so Update won't play it again.
		if(_param._isRepeat || isStop)
		{
			_time									= time;
			if(_param._beginTime<_time)
			{
				if(_sysPlaySe)
				{
					_sysPlaySe.stopSE();
				}
				_param._isRepeat					= false;
				_trigered							= true;
			}
		}
		// In frame-input mode the sound is stopped on any non-negative skip.
		if(_param._isFrmameInput)
		{
			//フレーム入力対応
			if(_sysPlaySe)
			{
				_sysPlaySe.stopSE();
			}
		}
	}

	private void playSound()
	{
		if(_sysPlaySe)
		{
			_sysPlaySe.playEffectSound(gameObject.audio);
		}
	}

	public float		time
	{
		get
		{
			return _time;
		}
	}
}
