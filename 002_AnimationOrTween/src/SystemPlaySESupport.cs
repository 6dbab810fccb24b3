/** SEを時間差で流すためのビヘビア */

using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[AddComponentMenu("PJK/SOUND/SE再生時間差サポート")]
public class SystemPlaySESupport : MonoBehaviour
{

/// <summary>
/// Start disables this component when _playSE is null.
/// </summary>
public SystemPlaySE _playSE;
public int _wait_msec;

private bool _bPlay;
private float _fWaitTimer;


void Start()
{
	if (_playSE == null)
	{
		this.enabled = false;
		return;
	}
}
void Update()
{
	if (!_bPlay)	return;
	
	// The wait counts down once per frame and plays exactly once when it crosses zero.
	if (_fWaitTimer > 0.0f)
	{
		_fWaitTimer -= Time.deltaTime;
		// タイマを過ぎたら
		if (_fWaitTimer <= 0.0f)
		{
			_fWaitTimer = 0.0f;
			_playSE.playSound();
			_bPlay = false;
		}
	}
}


/** 時間差をつけた効果音 */
private void setWaitSe()
{
	// For example, 250 ms becomes 0.25 s; a _wait_msec of 0 or less leaves the timer at zero, so
	// Update never plays and _bPlay stays true.
	_bPlay = true;
	_fWaitTimer = _wait_msec * 0.001f;	// ms
}

} // end of class
