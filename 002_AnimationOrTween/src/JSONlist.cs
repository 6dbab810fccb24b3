/*
 * After the scene loads, finds the list object through obj, moves it, and gives its utlUIListBase
 * the data-shift name, link targets and parameters. It then shifts the data-shift stack named by
 * obj.source at every depth, so the list's parent can read the data. It switches off that shift's
 * forced shift and resets the list.
 */
using UnityEngine;

[System.Serializable]
public class JSONlist : JSONbase
{
	public JSONobj		obj;		//貼り付ける対象オブジェクト画像
	public string[]		link_target;
	public JSONparams[]	param_list;	//共通アクション呼び出し、JSONINFOを使用する際にパラメタを追加したい場合に使用する

	/*継承関数内容*/
    //リソース読み込み直後の処理を行う関数
    public override void onPostLoadScene()
	{
		if(obj != null)
    	{
			//◆貼り付ける対象オブジェクトを探す
			GameObject targetObject = obj.onApplyAction();
			if(targetObject != null)
			{
				replaceListData(targetObject);
			}
		}
    }
	/*継承関数内容*/

	//リストデータを差し替える
	private void replaceListData(GameObject targetObject)
	{
		//◆位置変更
		obj.setPosition(targetObject);
		
		utlUIListBase list_base = targetObject.GetComponent<utlUIListBase>();
		if(list_base != null)
		{
			// obj.source serves as the data-shift name for the list.
			list_base.shift_info = obj.source;
			
			if(link_target != null)
			{
				// param_list is passed on only when link_target is set.
				list_base.link_target = link_target;
				
				//パラメタが指定されていたら追加する //
				if(param_list != null)
				{
					list_base.param_list = param_list;
				}
			}

			list_base.activeAll();
		}

		//リストの親オブジェクトにデータを持たせないと、ポインターからデータが見れないので、親の方にもデータシフトスタック情報を渡す//
		for(int depth = 0; depth < SystemDataShift.getShiftInfoLength(obj.source); depth++)
		{
			//親オブジェクトのデータシフトネームにシフト処理を行う//
			SystemDataShift.doShiftOffsetOfTop( obj.source, depth );
		}
		// The loop shifts at offsets 0 up to length−1, then one more shift at 0; a length of 3
		// gives offsets 0, 1, 2, 0.
		SystemDataShift.doShiftOffsetOfTop(obj.source, 0);

		//☆リストを使用しているシーンからの遷移時にリストt専用のreturn判定を行う//
		JSONshift_info list_shift_info = SystemDataShift.searchShift(obj.source);
		if(list_shift_info != null)
		{
			// Disables the forced shift for this list's shift info.
			list_shift_info._enableForceShift = false;
		}

		// reset runs only after the shifts, so the list starts from the updated stack.
		if(list_base != null)
		{
			//◆コンポーネント制御：アクティベート
			list_base.reset();
		}
	}
}
