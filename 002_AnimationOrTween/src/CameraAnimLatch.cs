/*
 * Pins the local rotation captured on enable, reapplying it every LateUpdate so earlier rotation
 * changes that frame are undone.
 */
using UnityEngine;

/// <summary>
/// カメラの回転を親にならわせる。
/// </summary>
[AddComponentMenu("Mobile/Camera/回転補正")]
public class CameraAnimLatch : MonoBehaviour {
	private Quaternion	latchRotation;

	void OnEnable()
	{
		latchRotation = transform.localRotation;
	}
	
	
	void LateUpdate()
	{
		transform.localRotation	= latchRotation;
	}
}
