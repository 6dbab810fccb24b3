using UnityEngine;

//ミッションイベント
[System.Serializable]
public class JSONmission_event : JSONbase
{
	public string	cut_name;		//経過カット名称			空白だと使用しない
	public bool		auto_shift;		//カット経過シフト可否	※auto_shift_timeが設定されていたら、その時間が優先される//
	public int		auto_shift_time;	//カット経過シフト時間			省略も可能
	[System.NonSerialized()]
	public float _auto_shift_time;
	public bool		wipe_shift = true;		//カット遷移演出使用フラグ//
	
	/*継承関数群*/
    //JSON構文読み込み直後の処理
    public override void onParseEnd()
    {
		// Milliseconds to seconds; for example, 1500 becomes 1.5.
		_auto_shift_time = auto_shift_time * 0.001f;
	}
}
