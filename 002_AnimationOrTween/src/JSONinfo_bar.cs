/*
 * After the scene loads, finds the information-bar object through obj, moves it, and passes the
 * display interval and text list to its utlUIInfobar component.
 */
using UnityEngine;

[System.Serializable]
public class JSONinfo_bar : JSONbase
{
	public JSONobj		obj;		//インフォメーションバー画像名前
	public string[]		item_list;	//表示テキストリスト
	public int			interval = 3;

    //JSONパース後の処理
    public override void onPostLoadScene()
	{
		if(obj != null)
    	{
			//ロードしてきたシーンからオブジェクトを探す//
			GameObject targetObject = obj.onApplyAction();
			if(targetObject != null)
			{
				replaceInfobar(targetObject);
			}
		}
    }
	
	//インフォメーションバー画像を差し替える
	private void replaceInfobar(GameObject targetObject)
	{
		//◆ボタンの位置変更
		obj.setPosition(targetObject);
		
		utlUIInfobar infobar = targetObject.GetComponent<utlUIInfobar>();
		if(infobar != null)
		{
			if(infobar.IsExpandMode() == true)
			{//リストがあるタイプ
				// The interval is multiplied by 0.001, so the default of 3 becomes 0.003.
				infobar.interval = interval * 0.001f;

				// In expand mode the text list is replaced, and the bar restarted, only when
				// IsExpandSetParam is true; otherwise only the interval changes.
				if(infobar.IsExpandSetParam() == true)
				{//表示テキスト格納
					infobar.item_list = item_list;
					infobar.restart();
				}
			}
			else
			{//リストがないタイプ
				
				infobar.interval = interval * 0.001f;
				infobar.item_list = item_list;
				infobar.restart();
			}
		}
	}
}
