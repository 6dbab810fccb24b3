/*
 * Tints a camera's rendered image toward _color as a post effect. While _color.a is zero or less,
 * OnRenderImage copies the frame unchanged. Otherwise it blits the frame through a material built
 * lazily from the embedded shader, and OnDestroy frees that material.
 */
using UnityEngine;

/// <summary>
/// カメラエフェクト 色フィルタ: the camera image is mixed toward _color by _color.a
/// (0 = untouched, 1 = filled with the colour). Used for per-cut tints and for fades.
/// </summary>
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("Mobile/PostEffect/ColorFilter")]
public class ColorFilter : MonoBehaviour
{
	public enum BlendMode
	{
		Mix,
	};

	public	BlendMode	_blendMode = BlendMode.Mix;
	public	Color		_color = new Color(0.0f, 0.0f, 0.0f, 0.0f);

	//-------------------------
	//	ポストエフェクト用シェーダ定義 (Mix: lerp(画面, _color, _color.a))
	//-------------------------
	static private string _mixShader =
		"Shader \"ColorFilterMix\" {\r\n" +
		"	Properties {\r\n" +
		"		_MainTex (\"\", any) = \"\" {}\r\n" +
		"		_Color (\"Filter Color\", Color) = (0,0,0,0)\r\n" +
		"	}\r\n" +
		"	SubShader {\r\n" +
		"		Pass {\r\n" +
		"			Blend One Zero\r\n" +
		"			ZTest Always\r\n" +
		"			Cull Off\r\n" +
		"			ZWrite Off\r\n" +
		"			Lighting Off\r\n" +
		"			Fog { Mode Off }\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine constant lerp(constant) texture}\r\n" +
		"		}\r\n" +
		"	}\r\n" +
		"	Fallback off\r\n" +
		"}";

	/// <summary>
	/// Built on the first frame with a visible tint and reused after that; each frame only sets its
	/// _Color.
	/// </summary>
	private Material _material = null;

	//------ブレンドモードに合わせたマテリアル取得
	private Material getMaterial()
	{
		if(_material == null)
		{
			_material = new Material(_mixShader);
			// HideAndDontSave keeps the material and its shader out of the hierarchy and out of
			// saved scenes, so OnDestroy has to destroy both itself.
			_material.hideFlags = HideFlags.HideAndDontSave;
			_material.shader.hideFlags = HideFlags.HideAndDontSave;
		}
		return _material;
	}

	void OnDestroy()
	{
		if(_material != null)
		{
			DestroyImmediate(_material.shader);
			DestroyImmediate(_material);
			_material = null;
		}
	}

	//	レンダリングイメージコールバック
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// 透明ならそのままコピー
		if(_color.a <= 0.0f)
		{
			Graphics.Blit(source, destination);
			return;
		}

		Material mat = getMaterial();
		// At alpha 0.5 with a black _color, each pixel comes out at half its brightness.
		mat.SetColor("_Color", _color);
		Graphics.Blit(source, destination, mat);
	}
}
