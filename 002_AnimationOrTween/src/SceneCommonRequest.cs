/// <summary>
/// リクエストとシーン遷移の共通状態
/// </summary>
public static class SceneCommonRequest
{
	//シーン遷移してよいか
	public static bool _isEnableJump = true;
}
