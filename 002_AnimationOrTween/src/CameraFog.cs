/*
 * Copies its fog fields into the global RenderSettings every frame while the camera is enabled,
 * also in edit mode; if several of these run, the last one to update wins.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("Mobile/Camera/CameraFog")]
/// <summary>
/// カメラエフェクト fog設定
/// </summary>
public class CameraFog : MonoBehaviour
{
	//	ポストエフェクトのグローバル動作許可
	public static bool _globalActive = true;

	public	bool		_fogEnable = false;
	public	Color		_fogColor = Color.white;
	public	float		_fogDensity = 0.03f;
	public	float		_fogStartDistance = 1.0f;
	public	float		_fogEndDistance = 300.0f;
	public	FogMode		_fogMode = FogMode.Linear;

	void Start()
	{
		// _globalActive is read only here, so clearing it later does not stop a component that has
		// already started.
		if( _globalActive == false )
		{
			enabled = false;
			RenderSettings.fog = false;
			return;
		}
	}
	
	// Update is called once per frame	
	void Update()
	{
		// カメラが有効な時だけ
		if( gameObject.camera.enabled == true )
		{
			//		スクリーンモードが変更（フルスクリーン）された場合に黒く映るのでここでやる
			RenderSettings.fog = _fogEnable;
			RenderSettings.fogColor = _fogColor;
			RenderSettings.fogDensity = _fogDensity;
			RenderSettings.fogStartDistance = _fogStartDistance;
			RenderSettings.fogEndDistance = _fogEndDistance;
			RenderSettings.fogMode = _fogMode;
		}
	}
}
