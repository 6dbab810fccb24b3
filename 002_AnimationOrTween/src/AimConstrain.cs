/*
 * Turns the object so its forward axis points at the target transform, with an optional fixed 90°
 * or 180° turn of that direction about the world X or Z axis. calc() builds the direction from the
 * two world positions, stores it in _cachedTarget and sets _cached. Update always recalculates and
 * applies it; LateUpdate reuses that result when the flag is set, then clears it, so a second calc
 * happens only when Update did not run first. While playing, Start adds the shared baseConstrain
 * suffix to the object's name. OnDestroy strips the rotation curves bound to the name saved in
 * Awake, then puts that name back.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Mobile/Constrain/AimConstrain")]
public class AimConstrain : baseConstrain
{
	public enum TargetRot
	{
		NONE,		//無処理
		Left,		//ID3Draw基準
		Right,		//ID3Draw基準
		Front,		//ID3Draw基準
		Back,		//ID3Draw基準
		Reverse,	//前後反転（LeftHand=RightHandのとき使用）
	}
	public TargetRot _rot;

	static readonly Quaternion _left  = Quaternion.Euler(0,0, 90);
	static readonly Quaternion _right = Quaternion.Euler(0,0,-90);
	static readonly Quaternion _front = Quaternion.Euler( 90,0,0);
	static readonly Quaternion _back  = Quaternion.Euler(-90,0,0);
	static readonly Quaternion _rev   = Quaternion.Euler(180,0,0);
	static readonly Matrix4x4 _leftM  = Matrix4x4.TRS(Vector3.zero,_left ,Vector3.one);
	static readonly Matrix4x4 _rightM = Matrix4x4.TRS(Vector3.zero,_right,Vector3.one);
	static readonly Matrix4x4 _frontM = Matrix4x4.TRS(Vector3.zero,_front,Vector3.one);
	static readonly Matrix4x4 _backM  = Matrix4x4.TRS(Vector3.zero,_back ,Vector3.one);
	static readonly Matrix4x4 _revM   = Matrix4x4.TRS(Vector3.zero,_rev  ,Vector3.one);

	private string _baseName;
	private Vector3 _cachedTarget;
	private bool _cached;

    void Awake ()
    {
		//本来の名前の退避
		_baseName = gameObject.transform.name;
	}

    void Start ()
    {
        if(_target == null)
		{
			// Without a target the component switches itself off, so calc never reads a missing
			// transform in Update or LateUpdate.
			enabled = false;
			return;
		}

		if(Application.isPlaying)
		{
			//移植先でアイテム付け替えて、元のクリップを殺せるように
			gameObject.transform.name = _baseName+_gDummyName;
		}
    }

	void OnDestroy()
	{
		killAnimationCurve(gameObject.transform,string.Empty,_baseName);
		if(gameObject.transform.name.CompareTo(_baseName+_gDummyName) == 0)
		{
			//名前を元に戻しておく
			gameObject.transform.name = _baseName;
		}
	}

	void calc()
	{
		// Normalize leaves a zero vector when the object and the target share a position.
		_cachedTarget = _target.position - gameObject.transform.position;
		_cachedTarget.Normalize();

		switch(_rot)
		{
		case TargetRot.NONE:break;
		// MultiplyVector applies only the rotation, and it turns the world-space direction rather
		// than the object's own axes: Left rotates +90° about Z, so a direction of (1,0,0) becomes
		// (0,1,0).
		case TargetRot.Left:    _cachedTarget = _leftM .MultiplyVector(_cachedTarget);break;
		case TargetRot.Right:   _cachedTarget = _rightM.MultiplyVector(_cachedTarget);break;
		case TargetRot.Front:   _cachedTarget = _frontM.MultiplyVector(_cachedTarget);break;
		case TargetRot.Back:    _cachedTarget = _backM .MultiplyVector(_cachedTarget);break;
		case TargetRot.Reverse: _cachedTarget = _revM  .MultiplyVector(_cachedTarget);break;
		}

		_cached = true;
	}

    void Update ()
    {
		calc();
		gameObject.transform.forward = _cachedTarget;
	}

	void LateUpdate()
	{
		// The flag is false here only when Update did not run before this LateUpdate, so the
		// direction must be rebuilt.
		if(_cached == false)
		{
			calc();
		}
		gameObject.transform.forward = _cachedTarget;
		_cached = false;
	}
}
