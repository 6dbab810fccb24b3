/*
 * Switches the visibility of this object and all its descendants at scheduled times. Awake sorts
 * the schedule by time, resets the cursor and runs one Update at once, so an entry at time zero
 * applies on the first frame. Each Update applies at most one due entry, turning renderers,
 * particle systems, legacy emitters and particle renderers on or off, and then advances the clock.
 * After the last entry, a repeating schedule restarts up to _repeatCountMax times.
 */
using UnityEngine;
using System.Collections;

/***
 * Timeline機能を実現するためのスクリプト
 * 指定した時間で、指定したオブジェクトの表示を切り替える
 */
[AddComponentMenu("Mobile/エフェクト支援/表示キー")]
public class utlEffectShowHide : MonoBehaviour {
	[System.Serializable]
	public class Schedule
	{
		public float				_time				= 0.0f;
		public bool					_isShow				= true;
	}
	/// <summary>
	/// schedule comparer
	/// </summary>
	public class ScheduleComparer : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			// Times are compared as truncated whole 60ths of a second, so two entries within the
			// same 60th compare equal and may sort in either order.
			return (int)( ((Schedule)x)._time * 60f) - (int)( ((Schedule)y)._time * 60f);
		}
	}

	public Schedule[]				_schedule	= null;
	public bool						_isRepeat					= false;
	public int						_repeatCountMax				= 0;
	private float					_time						= 0.0f;
	private int						_lastEval					= 0;
	private int						_endEval					= 0;
	private int						_repeatCount				= 0;
	
	// Use this for initialization
	void Awake () {
		if(_schedule == null)
		{
			enabled					= false;
			return;
		}

		_repeatCount				= 0;
		sortByTime();

		resetTime();
		Update();	//1フレーム前提行動
	}
	
	// Update is called once per frame
	void Update () {
		if(_lastEval == _endEval)
		{
			if(_isRepeat==true && _repeatCount<_repeatCountMax)
			{
				++ _repeatCount;
				resetTime();
			}
			return;
		}
		else
		{
			// Only one entry fires per frame, so several entries due at once are applied over
			// successive frames.
			if(_schedule[_lastEval+1]._time <= _time)
			{
				++ _lastEval;
				hideRecursive( _schedule[_lastEval]._isShow );
			}
		}
		// The clock advances only while entries remain; once all have fired it stops until
		// resetTime.
		_time							+= Time.deltaTime;
	}

	/// <summary>
	/// 時間をリセットする。
	/// time reset
	/// </summary>
	public void resetTime()
	{
		_endEval						= _schedule.Length - 1;
		_time							= 0.0f;
		// -1 means no entry has been applied yet; an empty schedule gives an _endEval of -1, so
		// Update treats it as finished at once.
		_lastEval						= -1;
	}

	/// <summary>
	/// scheduleを、_timeを元にcomparerを使ってsortする
	/// sort by comparer
	/// </summary>
	public void sortByTime()
	{
		ScheduleComparer				comparer					= new ScheduleComparer();
		System.Array.Sort(_schedule, comparer);
	}

	/// <summary>
	/// 表示、非表示を再起的に割り当てる
	/// </summary>
	private void hideRecursive(bool isShow)
	{
		hideRecursive(isShow, transform);
	}
	/// <summary>
	/// 表示、非表示を再起的に割り当てる
	/// </summary>
	private void hideRecursive(bool isShow, Transform trs)
	{
		if(trs.gameObject.renderer != null)
		{
			trs.gameObject.renderer.enabled		= isShow;
		}

		ParticleSystem		particleSystem						= trs.gameObject.GetComponent<ParticleSystem>();
		ParticleEmitter			particleEmitter					= trs.gameObject.GetComponent<ParticleEmitter>();
		ParticleRenderer		particleRenderer				= trs.gameObject.GetComponent<ParticleRenderer>();

		if(particleSystem != null)
		{
			if(isShow == false)
			{
				particleSystem.Pause(true);
			}
			else
			{
				particleSystem.Play(true);
			}
			particleSystem.enableEmission = isShow;
		}
		if(particleEmitter != null)
		{
			particleEmitter.enabled		= isShow;
		}
		if(particleRenderer != null)
		{
			particleRenderer.enabled	= isShow;
		}

		int							childCount				= trs.GetChildCount();
		for(int i=childCount-1;i>=0;--i)
		{
			hideRecursive(isShow, trs.GetChild(i));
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
