/*
 * Keeps one foreground camera alive across scene loads, created from a Resources prefab and found
 * again by name. createFGCamera and Awake both register the instance in the shared static
 * _cameraObject. A later copy destroys itself in Awake, and Start removes the camera when
 * utlUIAutoRoot._gNeedFGCamera is false.
 */
using UnityEngine;

public class GeneralFgCamera : MonoBehaviour
{
	public	 static readonly string _FgCameraName = "FgCamera";
	public	 static readonly string _FgCameraPath = "Prefabs/General/FgCamera";
	private	 static GameObject		_cameraObject = null;

	public static void
	createFGCamera()
	{
		if( !utlUIAutoRoot._gNeedFGCamera ) {
			return;
		}

		if( _cameraObject == null ) {
			_cameraObject = Instantiate( Resources.Load( _FgCameraPath , typeof( GameObject ) ) ) as GameObject;

			if( _cameraObject == null ) {
				return;
			}

			// Renaming drops the "(Clone)" suffix Unity adds on Instantiate, so GameObject.Find
			// with _FgCameraName can match it.
			_cameraObject.name = _FgCameraName;
		}
	}

	private static void
	destroyFGCamera()
	{
		GameObject obj = null;
		// Find runs again after each immediate destroy, so every object with that name is removed,
		// not just the first.
		while( obj != null || ( obj=GameObject.Find( _FgCameraName ) ) != null ) {
			if( obj != null ) {
				DestroyImmediate( obj );
				obj = null;
			}
		}
		_cameraObject = null;
	}

	void Awake()
	{
		DontDestroyOnLoad( gameObject );

		if( _cameraObject == null ) {

			_cameraObject = gameObject;

		} else {

			if( _cameraObject != gameObject ) {

				DestroyImmediate( gameObject );
				return;

			}

		}
	}

	// Use this for initialization
	void Start ()
	{
		if( !utlUIAutoRoot._gNeedFGCamera ) {
			DestroyImmediate( gameObject );
		}
	}
}
