using UnityEngine;

/// <summary>
/// The owned-card list of the deck editor. It puts one card model per character or metal gear
/// card into the grid, in the order of _sortType (pjkDeckSystem.enmSortType). The deck area treats
/// this panel as slid out when its x is at or below -400.
/// </summary>
public class pjkDeckComponentCardArea : MonoBehaviour
{
	public GameObject _card_Prefab = null;				///< 一覧に並べるモデル
	public UIGrid _uiGrid = null;
	public utlUIDraggablePanel _uidraggablePanel = null;
	public int _sortType = 0;							///< pjkDeckSystem.enmSortType
	public bool _repositionNow = true;					///< 再描画更新チェックフラグ

	void Update()
	{
		repositionList();
	}
	
	///< 再描画フラグをセット
	public void setReposition()
	{
		_repositionNow = true;
	}
	
	///< 一覧を作り直す
	private void repositionList()
	{
		if (_repositionNow == false)	return;
		if (_uiGrid == null || _card_Prefab == null)	return;
		// The flag stays set until the owned cards have arrived.
		if (!pjkDeckSystemData.isCardList())	return;
		
		// Old entries go at once so the grid does not lay them out with the new ones.
		pjkDeckCard[] olds = _uiGrid.GetComponentsInChildren<pjkDeckCard>(true);
		for(int i = 0; i < olds.Length; i++) {
			DestroyImmediate(olds[i].gameObject);
		}
		
		pjkDeckDataCard[] list = getSortList();
		for(int i = 0; i < list.Length; i++) {
			GameObject go = Instantiate(_card_Prefab) as GameObject;
			go.transform.parent = _uiGrid.transform;
			// The number prefix keeps the sort order when the grid sorts by name.
			go.name = i.ToString("D3") + "_" + go.name;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			
			pjkDeckCard card = go.GetComponent<pjkDeckCard>();
			if (card == null)	continue;
			card.data.copy(list[i]);
			card.resetTexture();
			go.SendMessage("Update");
		}
		
		_uiGrid.repositionNow = true;
		if (_uidraggablePanel != null)	_uidraggablePanel.ResetPosition();
		_repositionNow = false;
	}
	
	///< デッキに置けるカード(キャラ・メタルギア)を並び順に並べる
	private pjkDeckDataCard[] getSortList()
	{
		System.Collections.Generic.List<pjkDeckDataCard> list = new System.Collections.Generic.List<pjkDeckDataCard>();
		for(int i = 0; i < pjkDeckSystemData.getCardNum(); i++) {
			pjkDeckDataCard data = pjkDeckSystemData.getCardDataFromNo(i);
			if (data == null)	continue;
			if (!data.isChara() && !data.isMetalGear())	continue;
			list.Add(data);
		}
		
		pjkDeckDataCard[] sorted = list.ToArray();
		if (_sortType < 0 || _sortType >= pjkDeckSystem.getSortNum())	return sorted;
		
		// A positive compareFunc(later, earlier) moves the later card ahead, as in CardComponentList.
		pjkDeckSystem.compareCardDelegate compare = pjkDeckSystem.compareFunc[_sortType];
		for(int i = 0; i < sorted.Length; i++) {
			for(int j = i + 1; j < sorted.Length; j++) {
				if (compare(sorted[j], sorted[i]) <= 0)	continue;
				pjkDeckDataCard tmp = sorted[i];
				sorted[i] = sorted[j];
				sorted[j] = tmp;
			}
		}
		return sorted;
	}
}
