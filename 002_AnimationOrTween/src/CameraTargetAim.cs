/*
 * Turns the camera each LateUpdate to look from its local position at _target plus _offset, which
 * AnimationSwingPosition sets while shaking.
 */
using UnityEngine;

/// <summary>
/// 照準補正用
/// Camera用
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Mobile/Camera/TargetAim")]
public class CameraTargetAim : MonoBehaviour {

	public Vector3 _upVector = Vector3.up;		// UP
	public Vector3 _target   = Vector3.zero;	// target
	[System.NonSerialized]
	public Vector3 _offset = Vector3.zero;

	public void LateUpdate()
	{
		// Only _target is compared, without _offset, to avoid a zero look direction.
		if( _target == transform.localPosition )
		{
			//	taegetと視点の位置が同じなら、回転させない
			transform.localRotation = Quaternion.identity;
		}
		else
		{
			//	ターゲットを補正
			transform.localRotation = Quaternion.LookRotation( _target + _offset - transform.localPosition, _upVector);
		}
	}
}
