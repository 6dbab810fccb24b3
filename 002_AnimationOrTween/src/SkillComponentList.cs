/*
 * Shows the owned skills one page at a time in the cells under _uiGrid. Update waits until
 * pjkDeckSystemData reports the skill list and initialises the page control once. It then redraws
 * only while _repositionNow is set, which a page press also sets before redrawing at once.
 */
using UnityEngine;

/// <summary>
/// スキルComponent-List
/// 所持スキル(pjkDeckSystemData)を1ページ10個ずつ、_uiGrid 下のセル(pjkDeckCardGearSkill)に表示する。
/// ページ送りは CardComponentPage から setCardListOnPress で来る。
/// </summary>
public class SkillComponentList : MonoBehaviour
{
	public UIGrid _uiGrid;
	public GameObject _pageObj;

	private pjkDeckCardGearSkill[] _skillCellList;

	// 表示中ページの先頭のスキル番号
	private int _skill_index = 0;
	private bool _repositionNow = true;
	private bool _initSkillList = false;

	private void Start()
	{
		// Passing true also collects inactive cells, so cells hidden for a short page are found
		// again; the number of cells sets how many skills a page shows.
		_skillCellList = _uiGrid.gameObject.GetComponentsInChildren<pjkDeckCardGearSkill>(true);
	}

	private void Update()
	{
		// スキル情報が取得されるまで待つ
		if (_initSkillList == false)
		{
			if (pjkDeckSystemData.isSkillList() == false)	return;

			if (_pageObj != null)
			{
				CardComponentPage page_obj = _pageObj.GetComponent<CardComponentPage>();
				if (page_obj != null)
				{
					page_obj.InitPage();
				}
			}
			_initSkillList = true;
			_repositionNow = true;
		}
		reshowSkillList();
	}

	/// <summary>
	/// セルに表示中ページのスキルを入れる。余ったセルは非表示
	/// </summary>
	private void reshowSkillList()
	{
		if (!_repositionNow)	return;
		if (_skillCellList == null)	return;

		for (int i = 0; i < _skillCellList.Length; i++)
		{
			pjkDeckCardGearSkill cell = _skillCellList[i];
			// Example: with _skill_index 10, cell 3 shows skill 13; a number with no skill data
			// hides its cell.
			pjkDeckDataSkill src = pjkDeckSystemData.getSkillDataFromNo(i + _skill_index);
			if (src == null)
			{
				cell.gameObject.SetActiveRecursively(false);
				continue;
			}
			cell.gameObject.SetActiveRecursively(true);
			cell.data.copy(src);
			// 今のフレームで表示を更新させる
			cell.gameObject.SendMessage("Update");
		}

		// ページは10個を超える時のみ表示
		if (_pageObj != null)
		{
			CompositeManager.setActive(_pageObj, pjkDeckSystemData.getSkillNum() > 10);
		}

		_uiGrid.repositionNow = true;
		_repositionNow = false;
	}

	/// <summary>
	/// ページボタンが押された
	/// </summary>
	/// <param name="index">ページ先頭のスキル番号(ページ番号×10)</param>
	public void setCardListOnPress(int index)
	{
		_skill_index = index;
		_repositionNow = true;
		reshowSkillList();

		CompositeManager.resetCameraPosition(gameObject);
	}
}
