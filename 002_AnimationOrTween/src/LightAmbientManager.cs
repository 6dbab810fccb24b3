using UnityEngine;

/// <summary>
/// ライトエフェクト 環境光設定: while this light's object is active, its _ambientColor is the
/// scene's ambient light.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Mobile/Light/LightAmbientManager")]
public class LightAmbientManager : MonoBehaviour
{
	public	Color		_ambientColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);

	void Update()
	{
		// 環境光はシーン共通なので、複数ある場合は最後に更新したものが有効
		RenderSettings.ambientLight = _ambientColor;
	}
}
