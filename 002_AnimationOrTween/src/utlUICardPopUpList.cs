using UnityEngine;

/// <summary>
/// カード一覧の並び替えポップアップ: NGUI's UIPopupList whose eventReceiver gets the number of the
/// chosen entry instead of its text (functionName, e.g. CardComponentList.selectSortType), since
/// the items are the sort names from CompositeTextManager in sort-type order.
/// </summary>
public class utlUICardPopUpList : UIPopupList
{
	// 番号を受け取るオブジェクトと関数（eventReceiver / functionName に設定されたもの）
	private GameObject _indexReceiver;
	private string _indexFunction;

	void Start()
	{
		// The popup reports the text to itself and passes the number on.
		if (eventReceiver != gameObject)
		{
			_indexReceiver = eventReceiver;
			_indexFunction = functionName;
			eventReceiver = gameObject;
			functionName = "onSelectItem";
		}
	}

	/// <summary>
	/// 開始時の選択（表示のみ。一覧へは呼び出し側が伝える）
	/// </summary>
	public void setStartSelection(int index)
	{
		if (index < 0 || index >= items.Count)
		{
			return;
		}
		GameObject receiver = eventReceiver;
		eventReceiver = null;
		selection = items[index];
		eventReceiver = receiver;
	}

	//選択された
	void onSelectItem(string item)
	{
		int index = items.IndexOf(item);
		if (index >= 0 && _indexReceiver != null && !string.IsNullOrEmpty(_indexFunction))
		{
			_indexReceiver.SendMessage(_indexFunction, index, SendMessageOptions.DontRequireReceiver);
		}
	}
}
