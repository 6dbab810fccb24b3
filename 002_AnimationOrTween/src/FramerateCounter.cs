/*
 * Shows on its UILabel how many whole 1/60-second steps have passed since Start or Reset, counted
 * from the accumulated deltaTime.
 */
using UnityEngine;

/// <summary>
/// レートカウンター
/// テキストに60FPSにあわしてフレーム数を表示する
/// </summary>
public class FramerateCounter : MonoBehaviour
{
	UILabel	_label;							// 自身のラベル
	int		_frame	= 99999;				// フレーム数
	float	_time	= 99999;				// 経過時間
	float	FRAME_TIME	=	1.0f/60.0f;		// 60FPS
	
	void Start()
	{
		_frame	= 0;
		_time	= 0;
		_label	= GetComponent<UILabel>();
	}	
	
	void Update()
	{
		// The label is written before this frame's time is added, so it shows the count as of the
		// previous frame.
		_label.text			= string.Format( "frame:{0}\n", _frame );
		_time += Time.deltaTime;
		// Keeps the remainder: a deltaTime of 0.04 s adds 2 steps and carries about 0.0067 s over
		// to the next frame.
		while( _time >= FRAME_TIME )
		{
			_time -= FRAME_TIME;
			++_frame;
		}
	}
	// リセット
	public void Reset() {
		_time	= 0;
		_frame	= 0;
	}
}// EOF
