/*
 * Shakes the object, meant for a camera, by adding a sine offset along its own right and up axes
 * each LateUpdate and removing that offset in the next Update if nothing else has moved it. The
 * same offset goes to a CameraTargetAim on the object, so the aim point shakes with it. Nothing
 * moves while _amplitude keeps its zero default.
 */
using UnityEngine;

/// <summary>
/// 画面を揺らす(Camera用)
/// </summary>
[AddComponentMenu("Mobile/Animation/揺らし")]
public class AnimationSwingPosition : MonoBehaviour
{
	public	Vector2			_randomScale    = new Vector2( 0.1f, 0.1f );	// 揺らし周期 乱数幅
	public	Vector2			_speed			= new Vector2( 5f, 5f );		// 揺らし周期
	public	Vector2			_amplitude      = Vector2.zero;					// 揺らし幅
	
	private Vector3	_lastDiff       = Vector3.zero;

	private static readonly float	_gTowPI			= 2f * Mathf.PI;

	private Vector2			_time           = new Vector2( _gTowPI, _gTowPI );	// 揺らし周期
	
	private Vector3			_right          = Vector3.right;
	private Vector3			_up             = Vector3.up;
	
	private Vector3	_lastPosition   = Vector3.zero;
	private int			_idleCount      = 0;

	private CameraTargetAim	_aim;

	private void Start()
	{
		_aim = gameObject.GetComponent<CameraTargetAim>();
	}

	private void OnDisable()
	{
		if (_aim != null)
		{
			_aim._offset = Vector3.zero;
		}
	}

	private void Update()
	{
		if( _lastPosition == gameObject.transform.localPosition )
		{
			gameObject.transform.localPosition -= _lastDiff;	// 相手も変更している場合は戻す(Cameraを想定)
		}
	}
	
	void LateUpdate()
	{
		// The first four frames only capture the axes, so the shake starts from a settled
		// orientation.
		if( _idleCount < 4 )
		{
			_right = gameObject.transform.right.normalized;
			_up    = gameObject.transform.up.normalized;

			++_idleCount;
		}
		else
		{
			if( _time.x > _gTowPI )
			{
				_time.x -= _gTowPI;
				_right = gameObject.transform.right.normalized;
			}
			if( _time.y > _gTowPI )
			{
				_time.y -= _gTowPI;
				_up = gameObject.transform.up.normalized;
			}

			// Each phase advances by its speed times a random factor between 1 and 1 plus
			// _randomScale; with speed 5, scale 0.1 and a 0.02 s frame, it grows by 0.1 to 0.11.
			_time += Time.deltaTime * new Vector2( _speed.x * Random.Range( 1f, 1f + _randomScale.x ), _speed.y * Random.Range( 1f, 1f + _randomScale.y ));

			Vector2 scale = new Vector2( Mathf.Sin( _time.x ) * _amplitude.x, Mathf.Sin( _time.y ) * _amplitude.y );

			Vector3 diff = _right * scale.x + _up * scale.y;
			
			_lastPosition = gameObject.transform.localPosition += diff;
			
			_lastDiff = diff;

			if (_aim != null)
			{
				_aim._offset = diff;
			}
		}
	}
}
