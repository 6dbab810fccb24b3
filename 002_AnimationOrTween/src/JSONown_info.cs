/*
 * After the scene loads, builds a new own-info record from the leader card id, coins and total
 * cost and stores it in CardSystemData. It then sets the shown deck number to the current one,
 * sets the select-tab fast flag, and passes the leader card and coins to the composite managers.
 */
using UnityEngine;

[System.Serializable]
public class JSONown_info : JSONbase
{
	public int		leader_user_card_id;	//リーダーカードID
	public int		money;					//コイン
	public int		total_cost;				//デックの合計コスト

	private CardSystemOwnInfo _data;

	public JSONown_info()
	{
	}
	
	/*継承関数内容*/
    //リソース読み込み直後の処理を行う関数
    public override void onPostLoadScene()
    {
		// A new record is made on each call, replacing the stored one.
		_data = new CardSystemOwnInfo();
		
		//＊情報を取得//
		_data.leader_user_card_id	= this.leader_user_card_id;
		_data.money					= this.money;
		_data.total_cost			= this.total_cost;
		
		//◆情報を保持//
		CardSystemData.setOwnInfo(_data);

		//現在のデック番号をデックシステムデータクラスに反映(CardSystemスクリプトからの受け取り)//
		pjkDeckSystemData.setShowDeckNo(pjkDeckSystemData.getCurrentDeckNo());

		//高速しない//
		pjkDeckComponentSelectTabControl._fast_exe_flg = true;
		
		//リーダーカードを反映
		CompositeCardManager.setLeaderCardData(this.leader_user_card_id);
		
		//コインを反映
		CompositeManager.setMoney(this.money);
	}
	
    //JSONパース終了時の処理
    public override void onParseEnd()
    {
		base.onParseEnd();
	}
	/*継承関数内容*/
}
