/*
 * Enlarges the object by a random amount per axis above its starting scale, and can also keep
 * growing it and re-roll after a set time.
 */
using UnityEngine;

/// <summary>
/// Random scale.
/// エフェクトのランダム拡大を設定する
/// </summary>
[AddComponentMenu("Mobile/エフェクト支援/ランダムスケール")]
public class utlEffectRandomScale : MonoBehaviour {
	public Vector3 _randomScaleRange = Vector3.one;
	public bool _scaleAnimation = false;
	public float _scaleAnimationSpeed = 0.0f;
	public bool _isRepeat = false;
	public float _resetTime = 0.0f;
	private Vector3 _baseScale;
	private Vector3 _velocity;
	private float _time;

	// Use this for initialization
	void Awake () {
		_baseScale = transform.localScale;
		setup();
	}

	/// <summary>
	/// 自身のセットアップを設定する
	/// </summary>
	private void setup()
	{
		float px, py, pz;
		// The roll starts at 0, so the scale never drops below its base; the default range of one
		// lets each axis grow by up to one unit.
		px = _baseScale.x + UnityEngine.Random.Range(0, _randomScaleRange.x);
		py = _baseScale.y + UnityEngine.Random.Range(0, _randomScaleRange.y);
		pz = _baseScale.z + UnityEngine.Random.Range(0, _randomScaleRange.z);
		_velocity = new Vector3(px, py, pz);
		transform.localScale = _velocity;
		// The growth direction is the new scale normalized; for example a scale of (1,1,1) grows
		// every axis at about 0.577 times _scaleAnimationSpeed per second.
		_velocity.Normalize();
		_time = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(_isRepeat == true)
		{
			_time += Time.deltaTime;
			if(_time >= _resetTime)
			{
				setup();
			}
		}
		if(_scaleAnimation == true)
		{
			transform.localScale += _velocity * _scaleAnimationSpeed * Time.deltaTime;
		}
	}
}
