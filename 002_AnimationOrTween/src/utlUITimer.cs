/*
 * Counts down from _startTime seconds on a UILabel and shows the time as HH:MM:SS. The text is
 * redrawn only when the whole-second value changes. Awake and SetStartTime begin one second above
 * the requested time, so the full start value stays on screen for a whole second. Each frame
 * subtracts the frame time, and the component disables itself once the truncated seconds reach 0.
 * A wall-clock mark taken at start lets OnApplicationPause recompute the remaining time from real
 * elapsed seconds after a resume. Derived classes run the private lifecycle methods through
 * AwakeOut and UpdateOut.
 */
using System;
using UnityEngine;

/*
 UTimerLabel
*/
[AddComponentMenu("ZALNOVIA/UI/UITimer")]
public class utlUITimer : MonoBehaviour 
{
	/*----- 表示 テキスト先行指定の形式-----*/
	public	float		_startTime;		//テキスト上先行で指定する
	private	float		_currentTime;	//タイマーの時間
	private int 		_beforeTime;	//タイマーの前回の時間
	private UILabel		_sprite;
	
	private bool	m_bResetTime = false;	// 制限時間リセット
	private DateTime	_systemFrom;
	
	void Awake () 
	{
		_sprite = gameObject.GetComponent<UILabel>();
		if ( _sprite == null )
		{
			enabled= false;
		}
		_currentTime = _startTime+1;	// 1秒待ってからスタートするように（0.98秒になったりするため）
		resetStartTime();
		
		UpDataSprite ();
	}
	
	void Update () 
	{
		UpDataSprite ();
		
	}
	
	private void UpDataSprite()
	{
		//*--- 現在の時刻取得 ---*//
		_currentTime -= Time.deltaTime;
	 		
		//*--- 現在の時刻が基準の時刻を超えたら、画像を変更する ---*//
		if (((int)_currentTime) != _beforeTime)
		{
			UpdateSpriteText();
			// Truncation makes this fire once per second; for example, going from 90.3 to 89.9
			// changes 90 to 89.
			_beforeTime = (int)_currentTime;
			if (_beforeTime == 0)
			{
				enabled= false;
			}
		}
	}
	
	public void UpdateSpriteText() {
		// Clamping keeps the shown fields from going negative when a frame overshoots zero.
		if( _currentTime < 0 ) _currentTime = 0;
		int H,m;
		int time = (int)_currentTime;
		
		// Example: 3725 seconds gives H=1, m=2 and 5 seconds left over, shown as 01:02:05.
		H = time/3600;
		time -= H*3600;
		m = time/60;
		time -= m*60;	// +UpdateSpriteに時間がかかると数秒がマイナスになってしまう
		
		_sprite.text = H.ToString("D2")+":"+
						m.ToString("D2")+":"+
						time.ToString("D2");

	}
	
	// スタート時間を指定
	public void SetStartTime(int time)
	{
		// A negative time is ignored, and the timer keeps its current state.
		if	( time < 0 )
		{
			return;
		}
		_startTime = time;
		_currentTime = _startTime+1;	// 1秒待ってからスタートするように（0.98秒になったりするため）
		
		UpDataSprite();
		
		resetStartTime();
		
		UpdateSpriteText();
		
		enabled = true;
	}

	
	//*--- 起動時の初期化呼び出し用 ---*//
	public void AwakeOut(){ Awake(); }
	//*--- 更新時の初期化呼び出し用 ---*//
	public void UpdateOut(){ Update(); }
	//*--- 現在のタイマー取得用 ---*//
	public float getCurrentTime(){ return _currentTime; }
	/*----- 表示用スプライト取得 -----*/
	public UILabel getSprite(){ return _sprite; }
	
	/*----- 2013/04/16 アプリケーションのポーズ時間を調整するよう修正 -----*/
	private void OnApplicationPause( bool pause )
	{
		if( pause && !m_bResetTime )
		{
			m_bResetTime = true;
		}else
		if( !pause && m_bResetTime )
		{
			resetCurrentTime();
			m_bResetTime = false;
		}
	}
	
	/*----- 日時アップデート -----*/
	private void resetStartTime()
	{
		_systemFrom = DateTime.Now;
	}
	
	private void resetCurrentTime()
	{
		TimeSpan fromNew = ( DateTime.Now - _systemFrom );	// 経過時間
		// Elapsed wall-clock seconds are subtracted from _startTime, so time spent paused still
		// counts down; the result never drops below 0.
		_currentTime = _startTime - (float)(fromNew.TotalSeconds);
		if	( _currentTime < 0.0f ) _currentTime = 0.0f;
	}
}
