using UnityEngine;

[System.Serializable]
public class JSONown_deck : JSONbase
{
	public int						cur_deck_no;		//現在のデックNo
	/// <summary>
	/// Null when the reply has no list, and then the deck system is left as it is.
	/// </summary>
	public JSONdeck_info[]			deck_info_list;		//デックリスト情報

	private pjkDeckDataDeck[]		deck_data_list;		//所持デック情報

	/*継承関数内容*/
    //リソース読み込み直後の処理を行う関数
    public override void onPostLoadScene()
    {
		if(deck_info_list != null)
		{
			//デックリストにJSONのデータをコピー//
			foreach(JSONdeck_info deck_info in deck_info_list)
			{
				deck_info.onPostLoadScene();
			}
			
			//デックシステムのデータにコピー//
			deck_data_list = new pjkDeckDataDeck[deck_info_list.Length];
			for(int j = 0; j < deck_info_list.Length; j++)
			{
                deck_data_list[j] = new pjkDeckDataDeck();
                deck_data_list[j].copy(deck_info_list[j].getDeckDataDeck());
			}
			// Zero or a negative value means there is no deck, and deck number 0 is set.
			if(cur_deck_no >0)
			{//デックがあるパターン
				// The current deck number is set before the deck list is replaced.
				pjkDeckSystemData.setCurrentDeckNo(cur_deck_no);
			}
			else
			{//デックがないパターン
				pjkDeckSystemData.setCurrentDeckNo(0);
			}
			
			//読み込んだデックデータを、デックシステムにセットする//
			pjkDeckSystemData.setDeckList(deck_data_list);
		}
	}
	/*継承関数内容*/
}
