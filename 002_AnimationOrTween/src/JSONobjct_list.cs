/// <summary>
/// Holds preload entries that run after a scene load. The pre-load and load steps defer to the base
/// class. onPostLoadScene calls each JSONpreload override, which queues a preload request, then
/// runs the base step; a null list is skipped.
/// </summary>
[System.Serializable]
public class JSONobjct_list : JSON_maindata_base
{
	public JSONpreload[]		load;

	/*継承関数内容*/
    //JSON構文読み込み直後の処理
    public override void onPreLoadScene()
    {
		base.onPreLoadScene();
	}
	
	/*継承関数内容*/
    //リソース読み込み直後の処理を行う関数
    public override void onLoadScene()
	{
		base.onLoadScene();
	}
	/*継承関数内容*/
	
	/*継承関数内容*/
    //リソース読み込み直後の処理を行う関数
    public override void onPostLoadScene()
    {
		if(load != null)
    	{
			//ロードしてきたシーンを保管し、ロード完了時に探し出したオブジェクトを渡す //
			foreach(JSONload h in load)
			{
				h.onPostLoadScene();
			}
		}
		base.onPostLoadScene();
	}
	/*継承関数内容*/
}
