/*
 * Gives the object a random local rotation around its starting Euler angles, and can also keep
 * spinning it and re-roll after a set time. The base angles are read once in Awake, so each
 * re-roll is centred on the original rotation.
 */
using UnityEngine;

/// <summary>
/// Random rotation.
/// エフェクトのランダム回転を設定する
/// </summary>
[AddComponentMenu("Mobile/エフェクト支援/ランダム回転")]
public class utlEffectRandomRotation : MonoBehaviour {
	public Vector3 _randomRotationRange = new Vector3();
	public bool _autoMove = false;
	public float _autoMoveSpeed = 0.0f;
	public bool _isRepeat = false;
	public float _resetTime = 0.0f;
	private Vector3 _basePos;
	private Vector3 _velocity;
	private float _time;

	// Use this for initialization
	void Awake () {
		_basePos = transform.localRotation.eulerAngles;
		setup();
	}

	/// <summary>
	/// 自身のセットアップを設定する
	/// </summary>
	private void setup()
	{
		float px, py, pz;
		px = _basePos.x + UnityEngine.Random.Range(-_randomRotationRange.x, _randomRotationRange.x);
		py = _basePos.y + UnityEngine.Random.Range(-_randomRotationRange.y, _randomRotationRange.y);
		pz = _basePos.z + UnityEngine.Random.Range(-_randomRotationRange.z, _randomRotationRange.z);
		Quaternion q = Quaternion.Euler(new Vector3(px, py, pz));
		// The spin direction is the rolled Euler angles normalized; for example angles (0,90,0)
		// spin only around Y, at _autoMoveSpeed degrees per second.
		_velocity = new Vector3(px, py, pz);
		transform.localRotation = q;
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
		if(_autoMove == true)
		{
			// The step is added to eulerAngles read back from the quaternion each frame, which
			// Unity reports in the range 0 to 360.
			transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles + _velocity * _autoMoveSpeed * Time.deltaTime);
		}
	}
}
