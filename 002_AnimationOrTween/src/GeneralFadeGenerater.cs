/*
 * Builds a standalone fade overlay: a new object gets a camera and a CameraFadeInOut set up from
 * the arguments. destroyAllFade removes fades by destroying the root object above each
 * CameraFadeInOut it finds.
 */
using UnityEngine;

public static class GeneralFadeGenerater
{
	public static GameObject
	createFade( float		depth
			  , Color		fadeColor
			  , float		speed
			  , CameraFadeInOut.FadeMode mode
			  , System.Action	fadeinoutCallback
			  )
	{
		GameObject	obj  = new GameObject( "__fadeObject" );
		Camera		cam  = obj.AddComponent<Camera>();
		cam.depth		 = depth;
		// A culling mask of 0 draws no layers, so the camera only clears to a solid color; its
		// depth decides which cameras that color covers.
		cam.cullingMask  = 0;
		cam.clearFlags	 = CameraClearFlags.Color;

		CameraFadeInOut fio = obj.AddComponent<CameraFadeInOut>();

		fio._color			 = fadeColor;
		fio._speed			 = speed;
		fio._mode			 = mode;
		fio._fadeOutCallback = fadeinoutCallback;

		return null;
	}

	public static void destroyAllFade()
	{
		foreach( Object found in Object.FindObjectsOfType( typeof( CameraFadeInOut ) ) ) {
			CameraFadeInOut fio = found as CameraFadeInOut;
			if( fio != null ) {
				// Destroying the root rather than the component's own object also removes any
				// hierarchy the fade sits under.
				Object.DestroyImmediate( fio.gameObject.transform.root.gameObject );
			}
		}
	}
}
