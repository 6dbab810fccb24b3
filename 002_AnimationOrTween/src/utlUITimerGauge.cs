/*
 * Fills a utlUIGauge over time, adding _delta per _delta_submitSec seconds. In plain mode the
 * value stops at the gauge max. With _noLimit, SetGaugeParameter turns its current and max into a
 * start value and a total amount to add, and the gauge wraps at _gaugeMax. Each wrap increments
 * _limitCount and pins the bar full for 0.2 s before the overflow is shown. Once start plus
 * increase is reached, the gauge takes that final value, sets _stop and destroys the attached
 * sound effect. When the last lap is reached, the speed can switch to _delta_end, which
 * SetUpdateSpeed reads from the "gauge_speed" JSON value. Time spent in an application pause is
 * added back on resume by UpdateCounterPause.
 */
using System;
using UnityEngine;

/*
 UTimerGauge
*/
[AddComponentMenu("ZALNOVIA/UI/UITimerGauge")]
[RequireComponent( typeof( utlUIGauge ) )]
public class utlUITimerGauge : MonoBehaviour
{
	private utlUIGauge _gauge;	// ステータスゲージ

	public	float	_delta = 0.0f;
	public	float	_delta_submitSec = 1.0f;
	
	public	bool	_noLimit;		// 2013/05/10 上限なし
	public	int		_gaugeMax = 1000;	
	public	int		_limitCount;
	public	int		_initCurrent;
	public 	int		_increase;
	public	bool	_stop;
	
	private float	_delta_end = 0.0f;	// ここまで高速化される
	private float	_gaugeOver = -1.0f;	// 2013/05/10 MAX超えフラグ
	private float	_gaugeWait;
	
	/*===== 初期化 =====*/
	void Start()
	{
		_gauge = gameObject.GetComponent<utlUIGauge>();
		if (!_gauge) {
			enabled = false;
			return;
		}
	}

	void Update()
	{
		UpdateCounter();
	}
	
	/*===== 更新 =====*/
	void UpdateCounter()
	{
		// The submit period is kept at least 1 second, so the division below never uses zero.
		if	( _delta_submitSec < 1.0f ) _delta_submitSec = 1.0f;// 0などの除算が発生しないようにある程度小さく
		
		if (_gauge != null && _delta_submitSec > 0) 
		{
			// 一時待機(この間はゲージ伸ばさないのであたかも遅くなったようにみえる)
			if	( _noLimit && _gaugeOver >= 0 )
			{
				// While counting down this wait, frames return early and the bar stays full;
				// afterwards it restarts from the saved overflow.
				_gaugeWait -= Time.deltaTime;
				if	( _gaugeWait > 0 ) return;
				_gauge._current = _gaugeOver;
				_gaugeOver = -1.0f;
			}
		
			// Example: _delta 100, _delta_submitSec 1 and a 0.02 s frame add 2 to the gauge.
			float	add_curret = Time.deltaTime/_delta_submitSec * _delta;
			_gauge._current += add_curret;
			
			/*
			 * _noLimit時は以下の処理を
			 * */
			if	( _noLimit )
			{
				if ( _increase <= 0) {
					return;
				}
				
				// Total progress is current + max*_limitCount - _initCurrent. With start 300,
				// increase 2500 and max 1000, this ends at _limitCount 2 and current 800, which is
				// what the next line sets.
				if (! ( _increase > _gauge._current + (_gauge._max*_limitCount) - _initCurrent )	)
				{
					_gauge._current = ( _initCurrent + _increase) - (_gauge._max * _limitCount);
					
					_stop = true;
					
					SystemPlaySE se = GetComponent<SystemPlaySE>();
					if( se ) se.destroySE();
				}
			}/*----- 終了時のゲージ描画 -----*/
			
			if	( _gauge._current >= _gauge._max) 
			{
				if ( _noLimit )
				{
					// Example: current 1003 with max 1000 saves 3; the bar shows full, then
					// resumes at 3.
					_gaugeOver = _gauge._current - _gauge._max;	// ゲージ余剰分
					_gauge._current = _gauge._max;
					_gaugeWait = 0.2f;
					
					_limitCount ++;
					// With start 300 and increase 2500, (2799)/1000 gives 2, so the speed switches
					// on the second wrap. The -1 keeps an exact multiple such as 2000 on the lower
					// lap.
					int maxCount = (_initCurrent + _increase -1) / _gaugeMax;	
					if ( _limitCount >= maxCount )
					{
						if ( _delta_end > 0 )
						{
							_delta = _delta_end;// 加速
						}
					}
				}
				else
				_gauge._current = _gauge._max;
			}
		
		if (_gauge._current < 0)
		    _gauge._current = 0;

		}
	}
	
	public void SetGaugeParameter( int current, int max, int width, int height )
	{
		if ( !_gauge )
		{
			return;
		}
		
		_gauge._current = current;
		_gauge._max = max;
		
		if	( width > 0 )
			_gauge._width = width;
		if	( height > 0 )
			_gauge._height = height;
		
		_gauge.settingCheck();
		
		// In no-limit mode, the arguments are reused as start value and increase, and the real
		// gauge max becomes _gaugeMax.
		if ( _noLimit )
		{
			_initCurrent = current;
			_increase = max;
			_gauge._max = _gaugeMax;
			
			SystemPlaySE se = GetComponent<SystemPlaySE>();
			if( se ) se.playSound();
		}
	}
	
	public void SetUpdateSpeed()
	{
		// _delta_end defaults to the current _delta; a positive "gauge_speed" value from
		// JSONdictionary replaces it, and zero or negative falls back.
		_delta_end = _delta;
		if	( JSONdictionary.DataBase == null ) return;
		string dat = JSONdictionary.getValue( "gauge_speed" );
		if	( string.IsNullOrEmpty(dat) ) return;
		_delta_end = float.Parse( dat );
		if	( _delta_end <= 0 ) _delta_end = _delta;
	}
	
	/*----- 2013/04/16 アプリケーションのポーズ時間を調整するよう修正 -----*/
	private bool	m_bResetTime = false;	// 制限時間リセット
	private DateTime	_systemFrom;
	private void OnApplicationPause( bool pause )
	{
		// The pause start time is recorded only once. On resume, the elapsed span is applied once
		// and the flag is cleared.
		if( pause && !m_bResetTime )
		{
			_systemFrom = DateTime.Now;
			m_bResetTime = true;
		}else
		if( !pause && m_bResetTime )
		{
			resetCurrentTime();
			m_bResetTime = false;
		}
	}
	
	private void resetCurrentTime()
	{
		TimeSpan fromNew = ( DateTime.Now - _systemFrom );	// 経過時間
		UpdateCounterPause( (float)( fromNew.TotalSeconds ) );	// ポーズ時間ゲージ伸ばす
	}
	
	private void UpdateCounterPause( float fProgressTime )
	{
		if (_gauge != null && _delta_submitSec > 0) 
		{
			/*
			 * _noLimit時は以下の処理を
			 * */
			if	( _noLimit )
			{
				if ( _increase <= 0) {
					return;
				}
				
				if (! ( _increase > _gauge._current + (_gauge._max*_limitCount) - _initCurrent )	)
				{
					// 余分ゲージ処理がないのでフラグ変更のみ
					_gauge._current = ( _initCurrent + _increase) % _gauge._max;
					
					_stop = true;
					return;
				}
			}
		
			float	add_curret = ( fProgressTime - Time.deltaTime )/_delta_submitSec * _delta;
			_gauge._current += add_curret;
			
			/*----- 終了時のゲージ描画 -----*/

			if	( _gauge._current >= _gauge._max) 
			{
				if ( _noLimit )
				{
					// Recursing with Time.deltaTime adds zero progress, because the formula
					// subtracts it again, so each call only does the end check and removes one
					// more full gauge. For example, 2350 becomes 1350 and then 350, adding 2 to
					// _limitCount.
					_gauge._current -= _gauge._max;	// ポーズ加算分削る
					_limitCount ++;
					if ( _gauge._current > _gauge._max )	// ポーズ値が多かった場合ループさせる
						UpdateCounterPause( Time.deltaTime );
				}
				else
				_gauge._current = _gauge._max;
			}
		
			if (_gauge._current < 0)
		    _gauge._current = 0;

		}
	}
}
