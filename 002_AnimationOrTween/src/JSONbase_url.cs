/// <summary>
/// Passes the parsed url, res and sdk values to FileManager once parsing ends.
/// </summary>
[System.Serializable]
public class JSONbase_url : JSONbase
{
	public string url;

	public string res;

	public string sdk;

	public override void onParseEnd()
	{
		FileManager.setURL(url, res, sdk);
	}
}
