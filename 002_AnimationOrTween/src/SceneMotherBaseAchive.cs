/*
 * Rebuilds a list of achievement rows from a copy of the given array. repositionList destroys the
 * previous rows, clones _itemPrefab once per non-null entry, fills its named child labels and
 * complete mark, then asks the grid to lay the rows out.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マザーベースの実績リスト画面(_MotherBaseUIManager)。実績1件ごとに行のテンプレートを複製し、
/// 子のラベルに値を入れてグリッドに並べる。
/// </summary>
public class SceneMotherBaseAchive : MonoBehaviour
{
	public GameObject	_itemPrefab = null;		// 1行分のテンプレート
	public UIGrid		_grid = null;			// 行を並べるグリッド(未設定ならこのオブジェクトの下)

	private JSONachieve_info[]	_list = null;
	private List<GameObject>	_items = new List<GameObject>();

	// 実績リストをコピーして表示を作り直す
	public void copyList(JSONachieve_info[] list)
	{
		// SceneMotherBaseData.copyList reads list.Length, so a null list is refused here and the
		// old rows stay shown.
		if (list == null)
		{
			return;
		}

		_list = SceneMotherBaseData.copyList(list);

		repositionList();
	}

	private void repositionList()
	{
		// 前回の行を破棄
		for (int i = 0; i < _items.Count; i++)
		{
			if (_items[i] != null)
			{
				Destroy(_items[i]);
			}
		}
		_items.Clear();

		if (_itemPrefab == null)
		{
			return;
		}

		Transform parent = (_grid != null) ? _grid.transform : transform;
		for (int i = 0; i < _list.Length; i++)
		{
			JSONachieve_info data = _list[i];
			if (data == null)
			{
				continue;
			}

			GameObject go = Instantiate(_itemPrefab) as GameObject;
			if (go == null)
			{
				continue;
			}
			// Rows are parented before the local reset, so position, rotation and scale are zeroed
			// relative to the parent. The name index i keeps gaps from null entries: entry 3 is
			// "03_" plus the prefab name even when entry 2 was skipped.
			go.transform.parent = parent;
			// 番号を頭に付けて、グリッドの並びを実績の順にする
			go.name = i.ToString("D2") + "_" + _itemPrefab.name;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			setText(go, "plant_sign", data.plant_sign);
			setText(go, "plant_name", data.plant_name);
			setText(go, "desc", data.desc);
			setText(go, "progress_desc", data.progress_desc);
			setText(go, "progress", data.progress);
			setText(go, "bonus", data.bonus);

			// 達成済みの印
			Transform complete = go.transform.FindChild("complete");
			if (complete != null)
			{
				complete.gameObject.SetActiveRecursively(data.is_complete != 0);
			}

			_items.Add(go);
		}

		if (_grid != null)
		{
			_grid.repositionNow = true;
		}
	}

	private void setText(GameObject go, string child, string text)
	{
		Transform t = go.transform.FindChild(child);
		if (t == null)
		{
			return;
		}
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
		{
			// A null value clears the label instead of leaving the template's text.
			label.text = (text != null) ? text : string.Empty;
		}
	}
}
