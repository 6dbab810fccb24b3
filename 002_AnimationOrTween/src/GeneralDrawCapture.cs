/*
 * Puts a camera at depth 50 whose image effect blends the captured _gBuffer over the rendered
 * screen by _alpha, so the player sees a frozen picture. create makes at most one instance, kept
 * in _gInstance. A mortal instance waits until neither a level load nor SceneCommonRequest is
 * loading, then lowers _alpha at _gFadeSpeed and destroys itself. An instance that is not mortal
 * stays until destroy is called.
 */
using UnityEngine;

/// <summary>
/// キャプチャ表示: GeneralCreateCapture._gBuffer を全てのカメラの上に描いて画面を止める。
/// 寿命指定 (setMortal / create(true)) 後、シーンの読み込みと通信が終わったらフェードして消える。
/// </summary>
[RequireComponent(typeof(Camera))]
public class GeneralDrawCapture : MonoBehaviour
{
	private static GeneralDrawCapture _gInstance = null;

	// フェードアウトの速さ (1秒あたりのアルファ)
	private static readonly float _gFadeSpeed = 2.0f;

	//-------------------------
	//	キャプチャを重ねるシェーダ (lerp(画面, キャプチャ, _Color.a))
	//-------------------------
	private static readonly string _gDrawShader =
		"Shader \"DrawCapture\" {\r\n" +
		"	Properties {\r\n" +
		"		_MainTex (\"\", any) = \"\" {}\r\n" +
		"		_Capture (\"Capture\", 2D) = \"\" {}\r\n" +
		"		_Color (\"Alpha\", Color) = (1,1,1,1)\r\n" +
		"	}\r\n" +
		"	SubShader {\r\n" +
		"		Pass {\r\n" +
		"			ZTest Always\r\n" +
		"			Cull Off\r\n" +
		"			ZWrite Off\r\n" +
		"			Lighting Off\r\n" +
		"			Fog { Mode Off }\r\n" +
		"			SetTexture [_MainTex] {combine texture}\r\n" +
		"			SetTexture [_Capture] {constantColor [_Color] combine texture lerp(constant) previous}\r\n" +
		"		}\r\n" +
		"	}\r\n" +
		"	Fallback off\r\n" +
		"}";

	private bool		_isMortal	= false;
	private bool		_fade		= false;
	private float		_alpha		= 1.0f;
	private Material	_material	= null;

	public static bool _isAlive
	{
		get { return _gInstance != null; }
	}

	public static bool _isFade
	{
		get { return _gInstance != null && _gInstance._fade; }
	}

	public static void create()
	{
		create( false );
	}

	// isMortal: 読み込みが終わったら消える
	public static void create( bool isMortal )
	{
		// A second create while one is alive does nothing, so the first call's isMortal stays;
		// setMortal is the way to change it.
		if( _gInstance != null )
		{
			return;
		}

		GameObject obj = new GameObject( "__DrawCapture" );
		DontDestroyOnLoad( obj );

		Camera cam = obj.AddComponent<Camera>();
		// A culling mask of 0 draws no objects, so the camera only runs OnRenderImage over what
		// lower cameras drew, and the depth-only clear keeps their image.
		cam.cullingMask	= 0;
		cam.clearFlags	= CameraClearFlags.Depth;
		// フェード用カメラ(45)より上
		cam.depth		= 50.0f;

		_gInstance = obj.AddComponent<GeneralDrawCapture>();
		_gInstance._isMortal = isMortal;
	}

	public static void destroy()
	{
		if( _gInstance != null )
		{
			DestroyImmediate( _gInstance.gameObject );
		}
		_gInstance = null;
	}

	public static void setMortal()
	{
		if( _gInstance != null )
		{
			_gInstance._isMortal = true;
		}
	}

	void Update()
	{
		if( !_isMortal )
		{
			return;
		}

		// シーンの読み込み・通信が終わるまでは止めたまま
		if( !_fade )
		{
			if( Application.isLoadingLevel || SceneCommonRequest._isLoading )
			{
				return;
			}
			_fade = true;
		}

		// At speed 2, a fade from alpha 1 lasts 0.5 seconds, about 30 frames at 60 fps.
		_alpha -= _gFadeSpeed * Time.deltaTime;
		if( _alpha <= 0.0f )
		{
			destroy();
		}
	}

	void OnDestroy()
	{
		if( _material != null )
		{
			// The shader was built from source text together with the material, so it is destroyed
			// here too.
			DestroyImmediate( _material.shader );
			DestroyImmediate( _material );
			_material = null;
		}
		if( _gInstance == this )
		{
			_gInstance = null;
		}
	}

	//	レンダリングイメージコールバック
	void OnRenderImage( RenderTexture source, RenderTexture destination )
	{
		// With no capture yet, the screen passes through unchanged.
		if( GeneralCreateCapture._gBuffer == null )
		{
			Graphics.Blit( source, destination );
			return;
		}

		if( _material == null )
		{
			_material = new Material( _gDrawShader );
			_material.hideFlags = HideFlags.HideAndDontSave;
			_material.shader.hideFlags = HideFlags.HideAndDontSave;
		}
		_material.SetTexture( "_Capture", GeneralCreateCapture._gBuffer );
		_material.SetColor( "_Color", new Color( 1.0f, 1.0f, 1.0f, _alpha ) );
		Graphics.Blit( source, destination, _material );
	}
}
