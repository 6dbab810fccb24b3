using UnityEngine;

/// <summary>
/// ポップアップリスト（JSON pop_list）: NGUI's UIPopupList whose entries are numbered like a list:
/// choosing entry n pushes param_list[n] to the link targets and runs step n of the data shift
/// (shift_info), as utlUIListBase does for lists.
/// </summary>
public class utlUIPopupList : UIPopupList
{
	//shift
	public string shift_info;

	//link_target
	public string[] link_target;	//flgLink のパラメータターゲット
	public JSONparams[] param_list;	//リンク用パラメータ

	void Awake()
	{
		// The popup reports a choice to itself, to turn it into its number.
		eventReceiver = gameObject;
		functionName = "onSelectItem";
	}

	/// <summary>
	/// 選択の初期化（項目を入れ替えた後、開始時の選択の前に呼ぶ）
	/// </summary>
	public void beforeStartSelectInit()
	{
		// The old choice may not be among the new items, so none is shown until setStartSelection.
		setSelectionQuiet(null);
	}

	/// <summary>
	/// 開始時の選択（リンク情報とシフトも設定する）
	/// </summary>
	public void setStartSelection(int index)
	{
		if (index < 0 || index >= items.Count)
		{
			return;
		}
		setSelectionQuiet(items[index]);
		applySelection(index);
	}

	//選択された
	void onSelectItem(string item)
	{
		int index = items.IndexOf(item);
		if (index >= 0)
		{
			applySelection(index);
		}
	}

	private void applySelection(int no)
	{
		if (param_list != null && no < param_list.Length)
		{
			JSON_common.setPramToTargetLink(link_target, param_list[no].key, param_list[no].value);
		}
		if (!string.IsNullOrEmpty(shift_info))
		{
			SystemDataShift.doShiftOffsetOfTop(shift_info, no);
		}
	}

	// Shows the item without reporting it.
	private void setSelectionQuiet(string item)
	{
		GameObject receiver = eventReceiver;
		eventReceiver = null;
		selection = item;
		eventReceiver = receiver;
	}
}
