/*
 * Places the object at a random local offset from its starting position, and can also drift it and
 * re-roll the offset after a set time. Awake records the base position once, so every re-roll is
 * centred on the original spot rather than the drifted one.
 */
using UnityEngine;

/// <summary>
/// Random position.
/// エフェクトのランダム位置を設定する
/// </summary>
[AddComponentMenu("Mobile/エフェクト支援/ランダム配置")]
public class utlEffectRandomPosition : MonoBehaviour {
	public Vector3 _randomPositionRange = new Vector3();
	public bool _autoMove = false;
	public float _autoMoveSpeed = 0.0f;
	public bool _isRepeat = false;
	public float _resetTime = 0.0f;
	private Vector3 _basePos;
	private Vector3 _velocity;
	private float _time;

	// Use this for initialization
	void Awake () {
		_basePos = transform.localPosition;
		setup();
	}

	/// <summary>
	/// 自身のセットアップを設定する
	/// </summary>
	private void setup()
	{
		float px, py, pz;
		// Each axis is offset by a uniform value within plus or minus its range; a zero range
		// keeps that axis at the base.
		px = _basePos.x + UnityEngine.Random.Range(-_randomPositionRange.x, _randomPositionRange.x);
		py = _basePos.y + UnityEngine.Random.Range(-_randomPositionRange.y, _randomPositionRange.y);
		pz = _basePos.z + UnityEngine.Random.Range(-_randomPositionRange.z, _randomPositionRange.z);
		_velocity = new Vector3(px, py, pz);
		transform.localPosition = _velocity;
		// The drift direction is the whole new local position normalized, not the offset; for
		// example base (0,0,0) with offset (3,4,0) drifts along (0.6,0.8,0).
		_velocity.Normalize();
		_time = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(_isRepeat == true)
		{
			_time += Time.deltaTime;
			// A zero _resetTime rolls a new position every frame.
			if(_time >= _resetTime)
			{
				setup();
			}
		}
		if(_autoMove == true)
		{
			transform.localPosition += _velocity * _autoMoveSpeed * Time.deltaTime;
		}
	}
}
