/*
 * Start points the UIEventListener of the button and of each sort item at two handlers. The button
 * handler sends IN to the window. An item handler takes the item's index in _sortTable as the sort
 * type, stores it on the card area, asks the card area to reposition, relabels the button and
 * sends OUT. setTempTable fills the item and button texts from the sort names.
 */
using UnityEngine;

/// <summary>
/// デッキ編成画面のソートボタン。押すとソート窓口を出し、窓口の項目(pjkDeckSystem のソート名)を
/// 選ぶとカード一覧をその順に並べ直して窓口を閉じる。
/// </summary>
public class pjkDeckComponentSortTypeButton : MonoBehaviour
{
	public pjkDeckComponentCardArea _cardArea = null;	///< 並べ替えるカード一覧
	public UILabel _label = null;						///< 今のソート名
	public GameObject _sortWindow = null;				///< ソート窓口(utlVirtualAreaAnimation)
	public GameObject[] _sortTable;						///< 窓口の項目(要素番号が pjkDeckSystem.enmSortType)

	void Start()
	{
		UIEventListener ev = gameObject.GetComponent<UIEventListener>();
		if (ev != null)
		{
			ev.onClick = pressSortButton;
		}
		// With no table, only the main button is wired.
		if (_sortTable == null)	return;
		for (int i = 0; i < _sortTable.Length; i++)
		{
			if (_sortTable[i] == null)	continue;
			UIEventListener item = _sortTable[i].GetComponent<UIEventListener>();
			if (item != null)
			{
				item.onClick = pressSortType;
			}
		}
	}

	///< ソートリストを初期化(項目とボタンに辞書のソート名を入れる)
	public void setTempTable()
	{
		if (_sortTable != null)
		{
			for (int i = 0; i < _sortTable.Length; i++)
			{
				if (_sortTable[i] == null)	continue;
				// ソートの数を超える項目は出さない
				_sortTable[i].SetActiveRecursively(i < pjkDeckSystem.getSortNum());
				setText(_sortTable[i].GetComponentInChildren<UILabel>(), pjkDeckSystem.getSortName(i));
			}
		}
		if (_cardArea != null)
		{
			setText(_label, pjkDeckSystem.getSortName(_cardArea._sortType));
		}
	}

	///< ソートボタン : 窓口を出す
	private void pressSortButton(GameObject go)
	{
		setWindow(utlVirtualAreaAnimation.TYPE.IN);
		playSe(go);
	}

	///< 窓口の項目 : その順に並べ直して窓口を閉じる
	private void pressSortType(GameObject go)
	{
		// An object not in the table gives -1, and the press is ignored.
		int no = System.Array.IndexOf(_sortTable, go);
		if (no < 0 || _cardArea == null)	return;

		_cardArea._sortType = no;
		_cardArea.setReposition();
		setText(_label, pjkDeckSystem.getSortName(no));

		setWindow(utlVirtualAreaAnimation.TYPE.OUT);
		playSe(go);
	}

	private void setWindow(utlVirtualAreaAnimation.TYPE type)
	{
		if (_sortWindow == null)	return;
		// DontRequireReceiver stops a window without the handler from logging an error.
		_sortWindow.SendMessage(utlVirtualAreaAnimation._gFuncName, type, SendMessageOptions.DontRequireReceiver);
	}

	private void playSe(GameObject go)
	{
		SystemPlaySE se = go.GetComponent<SystemPlaySE>();
		if (se != null)
		{
			se.playSound();
		}
	}

	private void setText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}
}
