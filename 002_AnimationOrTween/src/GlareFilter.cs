/*
 * Applies a glare post effect to a camera image: a downscaled copy is tinted and squared so only
 * bright areas stay strong, blurred with a four-tap cone, then added onto the original frame. The
 * four shaders are fixed-function ShaderLab strings compiled into static materials, created lazily
 * by their getters and shared by every instance. Start disables the component when the static
 * switch is off, image effects are unsupported, or any shader is unsupported. Each frame
 * OnRenderImage borrows temporary textures through RenderBuffers, runs the passes in order and
 * releases them. OnDisable destroys the cached materials, and the getters rebuild them on next
 * use.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Mobile/PostEffect/GlareFilter")]
public class GlareFilter : MonoBehaviour
{
	/// <summary>
	/// Read only in Start, so clearing it disables instances that start afterwards; components
	/// already running keep rendering.
	/// </summary>
	public static bool _globalActive = true;

	//-------------------------
	//	ポストエフェクト用シェーダ定義
	//-------------------------
	static private string _addBlendShader =
		"Shader \"AddBlend\" {\r\n" +
		"	Properties {\r\n" +
		"		_MainTex (\"\", any) = \"\" {}\r\n" +
		"		_Color (\"Scale Color\", Color) = (0.25,0.25,0.25,0.25)\r\n" +
		"		_ColorStub (\"Stub Scale Color\", Color) = (0.15,0.15,0.15,0.15)\r\n" +
		"	}\r\n" +
		//	Unlit!
		"	SubShader {\r\n" +
		"		Pass {\r\n" +
		"			Blend One One\r\n" +
		"			AlphaTest Always 0\r\n" +
		"			ZTest Always\r\n" +
		"			Cull Off\r\n" +
		"			ZWrite Off\r\n" +
		"			Lighting Off\r\n" +
		"			Fog { Mode Off }\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant}\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant + previous}\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant + previous}\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant + previous Double}\r\n" +
		"		}\r\n" + 
		"	}\r\n" +
		//	交換用ダミーカラー
		"	SubShader {\r\n" +
		"		AlphaTest Always 0\r\n" +
		"		ZTest Always\r\n" +
		"		Cull Off\r\n" +
		"		ZWrite Off\r\n" +
		"		Lighting Off\r\n" +
		"		Fog { Mode Off }\r\n"+
		"		Pass {\r\n" +
		"			Blend One One\r\n" +
		"			SetTexture [_MainTex] {constantColor [_ColorStub] combine texture * constant}\r\n" +
		"		}\r\n"+
		"		Pass {\r\n" +
		"			Blend One One\r\n" +
		"			SetTexture [_MainTex] {constantColor [_ColorStub] combine texture * constant}\r\n" +
		"		}\r\n" +
		"		Pass {\r\n" +
		"			Blend One One\r\n" +
		"			SetTexture [_MainTex] {constantColor [_ColorStub] combine texture * constant}\r\n" +
		"		}\r\n" +
		"		Pass {\r\n" +
		"			Blend One One\r\n" +
		"			SetTexture [_MainTex] {constantColor [_ColorStub] combine texture * constant}\r\n" +
		"		}\r\n" +
		"	}\r\n" +
		"	Fallback off\r\n" +
		"}";

	//	ポストエフェクト用シェーダ定義
	//-------------------------
	static private string _downBlendShader =
		"Shader \"downBlend\" {\r\n" +
		"	Properties {\r\n" +
		"		_Color (\"Color Threashold\", Color) = (0.2,0.2,0.2,1.0)\r\n" +
		"		_MainTex (\"\", any) = \"\" {}\r\n" +
		"	}\r\n"+
		"	SubShader {\r\n" +
		"		Pass {\r\n" +
		"			Blend One Zero\r\n" +
		"			AlphaTest Always 0\r\n" +
		"			ZTest Always\r\n" +
		"			Cull Off\r\n" +
		"			ZWrite Off\r\n" +
		"			Lighting Off\r\n" +
		"			Fog { Mode Off }\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant}\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine previous * previous Double}\r\n" +
		"		}\r\n" + 
		"	}\r\n" +
		"	Fallback off\r\n" +
		"}";
	//-------------------------
	static private string _gainBlendShader =
		"Shader \"gainBlend\" {\r\n" +
		"	Properties {\r\n" +
		"		_Color (\"Gain Color\", Color) = (1.0,1.0,1.0,1.0)\r\n" +
		"		_MainTex (\"\", any) = \"\" {}\r\n" +
		"	}\r\n" +
		"	SubShader {\r\n" +
		"		Pass {\r\n" +
		"			Blend One Zero\r\n" +
		"			AlphaTest Always 0\r\n" +
		"			ZTest Always\r\n" +
		"			Cull Off\r\n" +
		"			ZWrite Off\r\n" +
		"			Lighting Off\r\n" +
		"			Fog { Mode Off }\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant}\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant + previous}\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant + previous}\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant + previous Quad}\r\n" +
		"		}\r\n" + 
		"	}\r\n" +
		"	SubShader {\r\n" +
		"		AlphaTest Always 0\r\n" +
		"		ZTest Always\r\n" +
		"		Cull Off\r\n" +
		"		ZWrite Off\r\n" +
		"		Lighting Off\r\n" +
		"		Fog { Mode Off }\r\n"+
		"		Pass {\r\n" +
		"			Blend One Zero\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant Quad}\r\n" +
		"		}\r\n" +
		"		Pass {\r\n" +
		"			Blend One One\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant Quad}\r\n" +
		"		}\r\n" +
		"		Pass {\r\n" +
		"			Blend One One\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant Quad}\r\n" +
		"		}\r\n" +
		"		Pass {\r\n" +
		"			Blend One One\r\n" +
		"			SetTexture [_MainTex] {constantColor [_Color] combine texture * constant Quad}\r\n" +
		"		}\r\n" +
		"	}\r\n" +
		"	Fallback off\r\n" +
		"}";
	//-------------------------
	static private string _blackBlendShader =
		"Shader \"blackBlend\" {\r\n" +
		"	Properties {\r\n" +
		"		_MainTex (\"\", any) = \"\" {}\r\n" +
		"	}\r\n" +
		"	SubShader {\r\n" +
		"		Pass {\r\n" +
		"			Blend One Zero\r\n" +
		"			AlphaTest Always 0\r\n" +
		"			ZTest Always\r\n" +
		"			Cull Off\r\n" +
		"			ZWrite Off\r\n" +
		"			Lighting Off\r\n" +
		"			Fog { Mode Off }\r\n" +
		"			SetTexture [_MainTex] {constantColor (0.0,0.0,0.0,1.0) combine constant, constant}\r\n" +
		"		}\r\n" + 
		"	}\r\n" +
		"	Fallback off\r\n" +
		"}";

	//-------------------------
	//------ラスタブラー・ブランクター、ぼかし間隔
	public float blurSpread	 = 1.0f; // １が標準
	/// <summary>
	/// Threshold color written into the down-blend material each frame; that shader computes
	/// (texture * color)^2 * 2, so a channel of 1.0 at 0.1 gives 0.1, then 0.1 * 0.1 * 2 = 0.02,
	/// and darker pixels fall off faster.
	/// </summary>
	public Color _maskColor = new Color(0.1f,0.1f,0.1f,1.0f);
	/// <summary>
	/// Gain color for the blur pass: four taps each scaled by this color are summed, then
	/// multiplied by four (Quad), so taps of 0.1 at 0.4 give 0.04 each, 0.16 summed, 0.64 out.
	/// </summary>
	public Color _gainColor = new Color(0.4f,0.4f,0.4f,1.0f);

	//------ポストエフェクトの初期化処理
	void Start() {
		// Each failed check sets enabled to false and returns, so OnRenderImage is not called for
		// this component.
		if( !_globalActive ){
			enabled = false;
			return;
		}
		if(!SystemInfo.supportsImageEffects){
			enabled = false;
			return;			
		}
		bool supported = true;
		// Reading these getters builds any missing material here, so Start also fills the static
		// cache before the first frame.
		if(!_downBlender.shader.isSupported) supported = false;		
		if(!_gainBlender.shader.isSupported) supported = false;		
		if(!_blackBlender.shader.isSupported) supported = false;
		if(!_addBlender.shader.isSupported) supported = false;
		if(!supported){
			enabled = false;
			return;
		}
	}
	//------ポストエフェクトの合成用シェーダ取得アクセサ
	static private Material _addBlendMaterial = null;
	/// <summary>
	/// Builds the material from its ShaderLab string on first access, or again after OnDisable
	/// destroyed it, since Unity's == null is true for destroyed objects. HideAndDontSave keeps the
	/// material and its shader out of the hierarchy and out of saved scenes.
	/// </summary>
	protected static Material _addBlender {
		get{
			if(_addBlendMaterial == null){
				_addBlendMaterial = new Material( _addBlendShader);
				_addBlendMaterial.hideFlags = HideFlags.HideAndDontSave;
				_addBlendMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
			}
			return _addBlendMaterial;
		}
	}
	//------ポストエフェクトのダウンブレンド用シェーダ取得アクセサ
	static private Material _downBlendMaterial = null;
	protected static Material _downBlender {
		get{
			if(_downBlendMaterial == null){
				_downBlendMaterial = new Material( _downBlendShader);
				_downBlendMaterial.hideFlags = HideFlags.HideAndDontSave;
				_downBlendMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
			}
			return _downBlendMaterial;
		}
	}
	//------ポストエフェクトゲインブレンド用シェーダ取得アクセサ
	static private Material _gainBlendMaterial = null;
	protected static Material _gainBlender {
		get{
			if(_gainBlendMaterial == null){
				_gainBlendMaterial = new Material( _gainBlendShader);
				_gainBlendMaterial.hideFlags = HideFlags.HideAndDontSave;
				_gainBlendMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
			}
			return _gainBlendMaterial;
		}
	}
	//------ポストエフェクトのブラックブレンド用シェーダ取得アクセサ
	static private Material _blackBlendMaterial = null;
	protected static Material _blackBlender {
		get{
			if(_blackBlendMaterial == null){
				_blackBlendMaterial = new Material( _blackBlendShader);
				_blackBlendMaterial.hideFlags = HideFlags.HideAndDontSave;
				_blackBlendMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
			}
			return _blackBlendMaterial;
		}
	}
	//-------------------------
	//------ポストエフェクト用マテリアル廃棄メソッド
	private void killMaterial(Material mat){
		// Unity's object truth test skips null or already destroyed materials, so repeated calls
		// do nothing. The shader goes too, because it was compiled from the string for this
		// material alone.
		if(mat){
			DestroyImmediate(mat.shader);
			DestroyImmediate(mat);
		}
	}
	//------ポストエフェクト使用解除メソッド
	protected void OnDisable() {
		// These materials are static, so disabling any one instance destroys them for all
		// instances; the next getter call recreates them.
		killMaterial(_blackBlendMaterial);
		killMaterial(_downBlendMaterial);
		killMaterial(_addBlendMaterial);
		killMaterial(_gainBlendMaterial);
	}
	//-------------------------

	//	スクリーンテクスチャを４つテクスチャにコピーして重ね合わせ
	public void FourTapCone(RenderTexture source, RenderTexture dest, Material material, float dist	)
	{
		// Tap distance in texels: half a texel plus dist scaled by blurSpread, so dist 1 and
		// blurSpread 1 put the taps 1.5 texels out along each diagonal.
		float off = 0.5f + dist *blurSpread;
		// With the single-pass subshader all four offsets go in one blit, one per texture stage;
		// with the four-pass subshader each pass draws one tap and blending accumulates them in
		// dest.
		if( material.passCount == 1){
			Graphics.BlitMultiTap (source, dest, material,
				new Vector2(-off, -off),
				new Vector2(-off,  off),
				new Vector2( off,  off),
				new Vector2( off, -off)
			);
		}else{
			Vector2[] coord = {
				new Vector2(-off, -off),
				new Vector2(-off,  off),
				new Vector2( off,  off),
				new Vector2( off, -off)
			};
			// The coord array has four entries, so this relies on passCount being at most four;
			// both multi-pass subshaders here have exactly four. The gain shader's first pass uses
			// Blend One Zero to overwrite dest, and its later passes add onto it.
			for( int i=0;i<material.passCount;i++ ){
				material.SetPass(i);
				Graphics.BlitMultiTap (source, dest, material, coord[i] );
			}
		}
	}
	//-------------------------
	//	レンダーバッファのクラス（ネストしています）
	public class RenderBuffers {
		/// <summary>
		/// Size of the source captured at construction; the down-scaled targets use integer
		/// division, so 1024x768 gives 256x192 and 128x96.
		/// </summary>
		private int _w;
		private int _h;
		public RenderTexture _accumTexture0 = null;
		public RenderTexture _downScaleTexture0 = null;
		public RenderTexture _downScaleTexture1 = null;
		//	コンストラクタ;
		public RenderBuffers(RenderTexture source){
			_w = source.width;	_h = source.height;
			_accumTexture0 = RenderTexture.GetTemporary(_w, _h);
			_downScaleTexture0 = RenderTexture.GetTemporary(_w/4, _h/4);
			_downScaleTexture1 = RenderTexture.GetTemporary(_w/8, _h/8);
			// Bilinear filtering lets the half-texel tap offsets sample between texels and smooths
			// the small textures when they are stretched onto the full-size accumulation target.
			_downScaleTexture0.filterMode = FilterMode.Bilinear;
			_downScaleTexture1.filterMode = FilterMode.Bilinear;
		}
		//	キルメソッド
		public void kill(){
			// Returns all three textures to Unity's temporary pool; the fields still reference
			// them afterwards and must not be used again.
			RenderTexture.ReleaseTemporary(_accumTexture0);
			RenderTexture.ReleaseTemporary(_downScaleTexture0);
			RenderTexture.ReleaseTemporary(_downScaleTexture1);
		}
		//	チェック
		public bool check(RenderTexture source){
			// True only when the source has the width and height this buffer set was built for.
			if(_w != source.width || _h != source.height) return false;
			return true;
		}
	}		
	//-------------------------
	//	レンダリングイメージコールバック
	void OnRenderImage( RenderTexture source, RenderTexture destination ) {
		// Pass order matters: the source is thresholded into the quarter-size texture, blurred by
		// the gain shader into the eighth-size texture, the source is copied to the full-size
		// target, the blur is added on top with its taps scaled by 0.25 and the total doubled, and
		// the result goes to destination.
		RenderBuffers rb = new RenderBuffers(source);

		// 閾値色の設定
		_downBlender.SetColor("_Color", _maskColor);
		// 合成色の設定
		_gainBlender.SetColor("_Color", _gainColor);
		// 	輝度が閾値以上か確認するシェーダパス
		Graphics.Blit(source,rb._downScaleTexture0, _downBlender);
		// スクリーンブラーの実行
		FourTapCone(rb._downScaleTexture0 , rb._downScaleTexture1 ,  _gainBlender ,1.0f);

		// 原画像をレンダーテクスチャに
		Graphics.Blit(source, rb._accumTexture0 );
		// スクリーンブラーをこれに加算合成
		FourTapCone(rb._downScaleTexture1 , rb._accumTexture0 ,  _addBlender,1.0f);
		 

		// 最終フレームを出力
		Graphics.Blit(rb._accumTexture0, destination );

		// Releasing at the end of each frame lets the pool hand the same textures back on the next
		// call, since a new RenderBuffers is built every frame.
		rb.kill();	rb = null;
	}
	//-------------------------
}
