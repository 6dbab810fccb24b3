/*
 * After the scene loads, runs each card entry's post-load step, copies each entry's deck-card data
 * into a new array, and sets it as the deck system's card list. At parse end, it forwards
 * onParseEnd to each card before the base class.
 */
using UnityEngine;

[System.Serializable]
public class JSONown_card : JSONbase
{
	public JSONcard_info[]			card_info_list;		//所持カード情報

	private pjkDeckDataCard[]		card_data_list;		//所持デックカード構造体情報

	/*継承関数内容*/
    //リソース読み込み直後の処理を行う関数
    public override void onPostLoadScene()
    {
		if(card_info_list != null)
		{
			//デックカードリストにJSONのデータをコピー//
			foreach(JSONcard_info card_info in card_info_list)
			{
				card_info.onPostLoadScene();
			}
			
			//デックシステムのデータにコピー//
			card_data_list = new pjkDeckDataCard[card_info_list.Length];
			// Each slot is a fresh pjkDeckDataCard filled by copy; an empty array sets an empty
			// list.
			for(int j = 0; j < card_info_list.Length; j++)
			{
                card_data_list[j] = new pjkDeckDataCard();
                card_data_list[j].copy(card_info_list[j].getDeckDataCard());
			}
			
			//読み込んだデックデータを、デックシステムにセットする//
			pjkDeckSystemData.setCardList(card_data_list);
		}
	}
	
    //JSONパース終了時の処理
    public override void onParseEnd()
	{
		// A null list skips only the card step; the base step still runs.
		if(card_info_list != null)
		{
			//デックカードリストにJSONのデータをコピー//
			foreach(JSONcard_info card_info in card_info_list)
			{
				card_info.onParseEnd();
			}
		}
		base.onParseEnd();
	}
	/*継承関数内容*/
}
