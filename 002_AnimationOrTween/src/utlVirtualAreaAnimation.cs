/*
 * Drives one clip of the object's legacy Animation by hand. The clip plays at speed 0 and is
 * sampled at a private clock, _time, limited to a trim window chosen per TYPE. setAnimationTYPE
 * picks the trim, rewinds to its begin time and sets the direction from whether begin is below
 * end. Update then moves the clock forward or back. On passing the end, a looping trim wraps and
 * other trims hold at the end, and reachAnimationEnd is sent once to the trim's callback object.
 * When the IN trim, index 0, ends, the component switches itself to IDLE. Each type change is
 * forwarded to the link targets. While the component is disabled, a change goes to a
 * utlUISlideAnime instead of animating.
 */
using UnityEngine;

[AddComponentMenu("ZALNOVIA/utlVirtualArea/Animation UIアニメーション補助")]
public class utlVirtualAreaAnimation : MonoBehaviour {

	public	static readonly	string	_gFuncName = "setAnimationTYPE";
	public	static readonly	string	_gReachFuncName = "reachAnimationEnd";
	public	static readonly	string	_gBasicClipName = "2dBasic";

	public	string	_baseName = string.Empty;

	public	string	_clipName;

	public	enum TYPE : int
	{
		IN=0,
		OUT,
		IDLE,
		ACTIVE,
		INFO_CALL,
		INFO_HIDE,
		Length
	};

	[System.Serializable]
	public class AnimationTrim
	{
		public	bool	_nothing;
		public	bool	_loop;
		public	float	_begin;
		public	float	_end;
		public	GameObject	_loopEndCallback;
	}
	public	bool	_enableOnLoad = true;
	/// <summary>
	/// The array is sized by TYPE.Length, so each TYPE value indexes its own trim.
	/// </summary>
	public	AnimationTrim[]	_trimData = new AnimationTrim[(int)TYPE.Length];

	private	AnimationTrim	_currentTrim;
	public	GameObject[]	_linkTarget;
	private	float			_time;
	
	private	AnimationState 	_animation;
	private	bool			_revEndCheck;
	private	bool			_sendReach;
	

	void Awake()
	{
		// Without an Animation or the named clip the component disables itself; an empty _clipName
		// selects the "2dBasic" clip.
		if	( gameObject.animation == null )
		{
			enabled = false;
			return;
		}
		
		if	( string.IsNullOrEmpty( _clipName ) )
		{
			_animation = gameObject.animation[_gBasicClipName];
		}else
		{
			_animation = gameObject.animation[_clipName];
		}
		
		if( _animation == null )
		{
			enabled = false;
			return;
		}
		
		// ClampForever keeps the clip holding its pose at the end instead of resetting.
		_animation.wrapMode = WrapMode.ClampForever;
	}

	void Update ()
	{
		if	( _currentTrim == null ) return;	//	トリム未設定
		if	( _currentTrim._nothing ) return;	//	モーション生成しない

		bool	stop = false;

		if	( _revEndCheck )
		{
			_time -= Time.deltaTime;

			if	( _time < _currentTrim._end )
			{
				sendReachAnimationEnd();

				// Loop example: with begin 3 and end 1, a _time of 0.95 wraps to 0.95-1+3 = 2.95.
				_time = _currentTrim._loop ? ( _time - _currentTrim._end + _currentTrim._begin ) : _currentTrim._end;

				if	( _currentTrim == _trimData[0] )
				{
					_time = _currentTrim._end;
					checkAnimEndSamle();	
					
					setAnimationTYPE( TYPE.IDLE );
					stop = true;
				}
			}
		}else
		{
			_time += Time.deltaTime;

			if	( _time > _currentTrim._end )
			{
				sendReachAnimationEnd();

				// Loop example: with begin 1 and end 3, a _time of 3.05 wraps to 1.05. Non-looping
				// trims hold at the end.
				_time = _currentTrim._loop ? ( _time - _currentTrim._end + _currentTrim._begin ) : _currentTrim._end;

				// This compares references, so only the IN trim object triggers the automatic
				// switch to IDLE.
				if	( _currentTrim == _trimData[0] )
				{
					_time = _currentTrim._end;
					checkAnimEndSamle();	
					
					setAnimationTYPE( TYPE.IDLE );
					stop = true;
				}
			}
		}

		if	( !stop )
		{
			checkAnimEndSamle();
		}
	}

	private void sendReachAnimationEnd()
	{
		// _sendReach is cleared by setAnimationTYPE, so the callback fires at most once per type
		// change; isEndAnimation reports the same flag.
		if (_currentTrim._loopEndCallback != null && !_sendReach) {
			_currentTrim._loopEndCallback.SendMessage(_gReachFuncName);
		}
		_sendReach = true;
	}

	private void checkAnimEndSamle()
	{
		if	( _animation != null )
		{
			// Times at or past the clip length are clamped just below it; for example, length 2
			// and _time 2.5 sample at 1.99999.
			_animation.time = _animation.length <= _time ? _animation.length - 0.00001f : _time;
			animation.Sample();
		}
	}

	public	bool getAnimationNothing( TYPE type )
	{
		return _trimData[ (int)type ]._nothing;
	}

	public void setAnimationTYPE( TYPE type )
	{
		_sendReach = false;
		
		if	( !enabled )
		{
			utlUISlideAnime slide = gameObject.GetComponent<utlUISlideAnime>();
			if	( slide != null )
			{
				slide.setSlide( type );
			}
			
			callTarget( type );
			return;
		}

		_currentTrim = _trimData[ (int)type ];
		
		if	( _currentTrim._nothing )
		{
			animation.Stop();
			animation.clip = null;
		}else
		if	( _animation != null && _animation.clip != null )
		{	
			animation.clip = _animation.clip;
			_animation.time=_time=_currentTrim._begin;
			// Speed 0 stops the Animation from advancing by itself; Update moves the time instead.
			_animation.speed = 0;
			animation.Play();
			animation.Sample();		//	アニメーション後の値を1度読み出し。アニメ終了後に値が読み出されない現象用
		}
		
		// When begin equals end, the reverse path is taken.
		if	( _currentTrim._begin < _currentTrim._end )
		{
			_revEndCheck = false;//順方向
		}else
		{
			_revEndCheck = true;//逆順注意
		}
		
		callTarget( type );
	}

	public	bool isEndAnimation()
	{
		return _sendReach;
	}	
	
		
	private void callTarget( TYPE type )
	{
		if ( _linkTarget != null)
		{
			foreach( GameObject go in _linkTarget )
			{
				if	( go != null )
				{
					// DontRequireReceiver lets targets without a setAnimationTYPE handler ignore
					// the message.
					go.SendMessage( _gFuncName, type, SendMessageOptions.DontRequireReceiver );
				}
			}
		}
	}
}
