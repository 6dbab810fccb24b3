/*
 * Moves the object in its local XY plane along gravity as seen by the gyroscope. Update rotates a
 * down vector by the device attitude, normalizes it, scales it to _scale and drops the depth
 * component.
 */
using UnityEngine;

public class GeneralGyroPosition : MonoBehaviour
{
	public float _scale = 100f;

	// Use this for initialization
	void Start ()
	{
		if( Input.gyro != null ) {
			if( Input.gyro.enabled == false ) {
				Input.gyro.enabled = true;
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		Quaternion attitude		= Input.gyro.attitude;
		Matrix4x4  matrix		= Matrix4x4.TRS( Vector3.zero, attitude, Vector3.one );
		Vector3	   worldGrav	= matrix.MultiplyVector( Vector3.down );

		worldGrav.Normalize();
		worldGrav *= _scale;

		worldGrav.z = 0.0f;
		
		gameObject.transform.localPosition = worldGrav;
	}
}
