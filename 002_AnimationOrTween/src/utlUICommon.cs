using UnityEngine;

/// <summary>
/// UI共通の定数: the layout height the UI was made for and the layers that show or hide UI objects.
/// </summary>
public static class utlUICommon
{
	// UIの基準の高さ（640x960で作られている。utlUIAutoRoot._gWidth と対）
	public static readonly float _orignalHeight = 960.0f;

	// 表示するUIのレイヤー
	public static readonly int _gUILayer = 8;
	// 隠したUIのレイヤー（UIカメラに映らず、utlUIFullScrollの当たり判定からも外れる）
	public static readonly int _gUIHideLayer = 9;
}
