using UnityEngine;

/// <summary>
/// アセットバンドルのダウンロード管理 (FileDaemon が FixedUpdate で update を回す)
/// </summary>
public class FileManager
{
	public static FileManager _instance = new FileManager();

	public static string _gRequestURL = string.Empty;		//リクエスト先
	public static string _gResourceURL = string.Empty;		//リソース取得先
	public static string _gSDKRequestURL = string.Empty;	//SDKのコールバック先

	/// <summary>
	/// 接続先の設定; a null resource or SDK address falls back to the request address.
	/// </summary>
	public static void setURL( string url, string res, string sdk )
	{
		_gRequestURL = url;
		_gResourceURL = ( res != null ) ? res : url;
		_gSDKRequestURL = ( sdk != null ) ? sdk : url;
	}

	/// <summary>
	/// ダウンロード待ちの処理を進める
	/// </summary>
	public void update()
	{
	}
}
