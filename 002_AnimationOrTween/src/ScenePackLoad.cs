using UnityEngine;

/// <summary>
/// パック単位でのロード
/// </summary>
public class ScenePackLoad : MonoBehaviour
{
	// パックロード中: 常駐指定の無いファイルはキャッシュに登録するだけで、バンドルにはしない
	public static bool _gIsPackLoading = false;
}
