/// <summary>
/// アプリケーションビルドタイム情報（ビルド時に自動で書き換えます）
/// </summary>
public static class SystemBuildInfo
{
	// リビジョン番号: 非リビジョン版は "Non-SVN"
	public static readonly string _revision = "26205";
	
	// ビルド番号: 非ビルドサーバ版は "0"
	public static readonly string _build = "0";
}
