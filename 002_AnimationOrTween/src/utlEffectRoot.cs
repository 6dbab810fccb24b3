using UnityEngine;

/// <summary>
/// Effect root.
/// エフェクトのルート
/// </summary>
public class utlEffectRoot : MonoBehaviour {
	public float _dieTime;
	public int _priority;
	private float _time;
	private int _upcount;

	// Use this for initialization
	void Awake () {
		_time = 0.0f;
		// The object is renamed to its priority number.
		name							= _priority.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		// A negative _dieTime keeps the effect alive forever.
		if(_dieTime < 0)
		{
			return;
		}

		if(_time > _dieTime)
		{
			utlBattleSystemEffectRuntime.killEffect(gameObject);
			DestroyImmediate(gameObject);
		}
		else
		{
			_time += Time.deltaTime;
			// upgrade runs once, on the second Update that is still alive.
			if(_upcount == 1)
			{
				utlBattleSystemEffectRuntime.upgrade(gameObject);
			}
			++ _upcount;
		}
	}
}
