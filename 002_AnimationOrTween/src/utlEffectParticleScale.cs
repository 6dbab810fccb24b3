using UnityEngine;

/// <summary>
/// Particle scale.
/// パーティクルシステムのScale(大,小)を簡単に行なうことができます。
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Mobile/エフェクト支援/パーティクルスケール")]
public class utlEffectParticleScale : MonoBehaviour {
	private ParticleSystem _particle;
	private float _particleSizeBase = 1.0f;
	private float _particleSpeedBase = 1.0f;

	// Use this for initialization
	void Start () {
		_particle = GetComponent<ParticleSystem>();
		// Base values are taken while the current scale is applied, so they describe scale
		// magnitude 1.
		initParticle();
		if(_particle == null)
		{
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Size and speed follow the scale magnitude: a uniform scale of 1 has magnitude about
		// 1.73.
		_particle.startSize = _particleSizeBase * gameObject.transform.localScale.magnitude;
		_particle.startSpeed = _particleSpeedBase * gameObject.transform.localScale.magnitude;
	}

	/// <summary>
	/// コンポーネントが削除される直前に戻して終了する。
	/// </summary>
	void OnDestroy()
	{
		if(_particle == null)
		{
			return;
		}
		// Multiplies back in at destroy, the reverse of initParticle, which restores the start
		// values while the scale is the one they were taken at.
		_particle.startSize = _particleSizeBase * gameObject.transform.localScale.magnitude;
		_particle.startSpeed = _particleSpeedBase * gameObject.transform.localScale.magnitude;
	}

	/// <summary>
	/// 初期情報を収集する。
	/// </summary>
	private void initParticle()
	{
		if(_particle == null)
		{
			return;
		}
		_particleSizeBase = _particle.startSize / gameObject.transform.localScale.magnitude;
		_particleSpeedBase = _particle.startSpeed / gameObject.transform.localScale.magnitude;
	}
}
