/*
 * Shows the renderer for the first _blinkSpanTime*_showRatio seconds of each cycle and hides it
 * for the rest of the cycle. It destroys the object once a positive _lifeTiem has run down.
 */
using UnityEngine;

/// <summary>
/// もろ、使いまわし案件
/// 点滅させときます
/// 
/// テキスト書かなくても点滅じゃなくても使えるように移動してあります
/// </summary>
[AddComponentMenu("Mobile/Utility/Blinker")]
public class Blinker : MonoBehaviour {
	
	[SerializeField]	//  点滅周期(秒数):ゲーム上で調節する
	public	float _blinkSpanTime	= 0.5f;
	
	[SerializeField]	//  点灯表示：消灯比率:ゲーム上で調節する
	public	float _showRatio		= 0.1f;
	
	[SerializeField]	//  生存時間、以下なら画面から消える、0以下は無限
	public	float _lifeTiem = 0;
	
	private float		_time;
	private float		_showTime;

	void Start () {
		// Worked once in Start: with the defaults 0.5 and 0.1, the object is lit for 0.05 s of
		// every 0.5 s, and later changes to the ratio are not picked up.
		_showTime = _blinkSpanTime*_showRatio;
		if(renderer == null)
		{
			enabled = false;
		}
	}

	void Update () {
		
		if( _time >= _blinkSpanTime ) {
			_time	= 0;
		}
		if( _time > _showTime ) {
			renderer.enabled	= false;
		} else {
			renderer.enabled	= true;
		}
		_time	+= Time.deltaTime;
		
		if(_lifeTiem > 0)
		{
			_lifeTiem -= Time.deltaTime;
			// A life of 0 or less never counts down, so the object blinks forever.
			if(_lifeTiem < 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
