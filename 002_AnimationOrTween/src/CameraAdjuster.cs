/*
 * Forces the camera viewport to the shared rect in utlUIAutoRoot._gCameraRect, first removing the
 * clip curves for the camera's enabled flag and viewport rect so the animation cannot overwrite
 * that rect.
 */
using UnityEngine;


/// <summary>
/// カメラサイズフィッティング
/// </summary>
[AddComponentMenu("Mobile/Camera/カメラフィット")]
public class CameraAdjuster : MonoBehaviour 
{
	void Start()
	{
		if( animation != null && animation.clip != null)
		{
			animation.clip.SetCurve(string.Empty, typeof(Camera), "m_Enabled"						 , null);
			animation.clip.SetCurve(string.Empty, typeof(Camera), "m_NormalizedViewPortRect.x"	 , null);
			animation.clip.SetCurve(string.Empty, typeof(Camera), "m_NormalizedViewPortRect.y"	 , null);
			animation.clip.SetCurve(string.Empty, typeof(Camera), "m_NormalizedViewPortRect.width" , null);
			animation.clip.SetCurve(string.Empty, typeof(Camera), "m_NormalizedViewPortRect.height", null);
		}
		
		asignCam();
	}
	
	/// <summary>
	/// カメラ再割当
	/// </summary>
	public void asignCam()
	{
		// Can be called again later to reapply the rect, and does nothing without a camera.
		if( camera != null )
		{
			camera.rect = utlUIAutoRoot._gCameraRect;
		}
	}
}
