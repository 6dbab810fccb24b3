/*
 * Keeps a trail renderer from stretching across large jumps by shortening its time whenever the
 * object has moved more than 100 units since the last LateUpdate. Start saves the original trail
 * time and begins with the short one. onChangeCut also shortens it and skips the next distance
 * check. The object is registered with the effect runtime in Awake and removed from it on destroy.
 */
using UnityEngine;

/// <summary>
/// キャラクターが大きく動いた時、trailが一気に伸びすぎる現象を防ぐ。
/// </summary>
[AddComponentMenu("Mobile/エフェクト支援/軌跡(Trail)")]
public class utlEffectTrail : MonoBehaviour {
	private TrailRenderer					_trail								= null;
	private Vector3							oldPosition;
	private float							originalTime;
	private float							shortTime							= 0.01f;
	private float							distMax								= 100;
	private bool							_skipUpdate							= false;

	private void Awake()
	{
		utlBattleSystemEffectRuntime.registFake(gameObject);
	}

	private void OnDestroy()
	{
		utlBattleSystemEffectRuntime.removeFake(gameObject);
	}

	// Use this for initialization
	void Start () {
		_trail												= GetComponent<TrailRenderer>();
		if(_trail!=null)
		{
			oldPosition									= _trail.transform.position;
			originalTime							= _trail.time;
			_trail.time								= shortTime;
		}
	}

	public void onChangeCut()
	{
		if(_trail==null)
		{
			return ;
		}

		Vector3							tmp								= _trail.transform.position;
		_trail.time								= shortTime;
		oldPosition								= tmp;
		_skipUpdate								= true;
	}

	// Update is called once per frame
	void LateUpdate () {
		if(_skipUpdate)
		{
			_skipUpdate								= false;
			return;
		}
		if(_trail!=null)
		{
			Vector3	newPosition	= _trail.transform.position;
			float dist = ( oldPosition - newPosition ).sqrMagnitude;
			// Squared values are compared, which avoids a square root; 100 units gives a threshold
			// of 10000.
			if ( dist > distMax * distMax )
			{
				_trail.time = shortTime;
			}
			else
			{
				// The original time comes back on the first frame whose move is within range.
				_trail.time = originalTime;
			}
			oldPosition = newPosition;
		}
	}
}
