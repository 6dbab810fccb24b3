/// <summary>
/// 広告トラッキング情報
/// </summary>
public static class SystemAdsTrackInfo
{
	/// <summary>
	/// Read as the app identifier for ad tracking.
	/// </summary>
	public static readonly string _appID = "YOUR_APP_ID";
}
