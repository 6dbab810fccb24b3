using UnityEngine;

/// <summary>
/// Picks and swaps cards in the deck editor; sits beside pjkDeckCard on the card models of the
/// deck and of the owned-card list. A tapped (or dragged) card becomes the selection and the deck
/// slots of the same kind light up; tapping a lit slot, or dropping a card on a deck slot, swaps
/// them through the deck area, which refuses swaps over the cost limit.
/// </summary>
public class pjkDeckComponentSelect : MonoBehaviour
{
	public enum enmSelectMode
	{
		CardSelect_None = 0,			///< 通常
		CardSelect_Select,				///< 選択中
		CardSelect_CharaHighLight,		///< ユニットの入れ替え先
		CardSelect_GearHighLight,		///< メタルギアの入れ替え先
		CardSelect_SkillFront,			///< 前衛(0-3)のスキル効果
		CardSelect_SkillBack,			///< 後衛(4-7)のスキル効果
	};

	public GameObject _selectObj = null;		///< 選択中に表示する(子のラベルに「選択中」)
	public GameObject _highLightObj = null;		///< 入れ替え先の時に表示する
	public UIWidget _effectWidget = null;		///< スキル効果で表示し、薄くしていく

	private enmSelectMode _selectMode = enmSelectMode.CardSelect_None;
	private float _effectAlpha = 0;
	private GameObject _dragObject = null;		///< ドラッグ中に指に付いてくるコピー
	private pjkDeckComponentDrag _drag = null;

	void Start()
	{
		updateView();
	}

	void Update()
	{
		// The skill effect fades at skillEffectAlphaSpeed per second, then the card is back to normal.
		if (_selectMode != enmSelectMode.CardSelect_SkillFront && _selectMode != enmSelectMode.CardSelect_SkillBack)	return;
		_effectAlpha -= pjkDeckSystem.skillEffectAlphaSpeed * Time.deltaTime;
		if (_effectAlpha <= 0) {
			setCardSelectMode(enmSelectMode.CardSelect_None);
			return;
		}
		updateView();
	}
	
	public bool isSelect()
	{
		return _selectMode == enmSelectMode.CardSelect_Select;
	}
	
	///< 入れ替え先としてハイライトされているか
	public bool isReplaceTargetObject()
	{
		return _selectMode == enmSelectMode.CardSelect_CharaHighLight || _selectMode == enmSelectMode.CardSelect_GearHighLight;
	}
	
	public void setCardSelectMode(enmSelectMode mode)
	{
		_selectMode = mode;
		bool effect = (mode == enmSelectMode.CardSelect_SkillFront || mode == enmSelectMode.CardSelect_SkillBack);
		_effectAlpha = effect ? 1f : 0f;
		updateView();
	}
	
	private void updateView()
	{
		if (_selectObj != null) {
			_selectObj.SetActiveRecursively(isSelect());
			UILabel label = _selectObj.GetComponentInChildren<UILabel>();
			if (label != null)	label.text = pjkDeckSystem.getCardSelectMessage();
		}
		if (_highLightObj != null)	_highLightObj.SetActiveRecursively(isReplaceTargetObject());
		if (_effectWidget != null) {
			_effectWidget.gameObject.active = (_effectAlpha > 0);
			Color c = _effectWidget.color;
			c.a = _effectAlpha;
			_effectWidget.color = c;
		}
	}
	
	#region ### NGUI ###
	void OnClick()
	{
		pjkDeckComponentSelectManager manager = getManager();
		if (manager == null)	return;
		
		if (isReplaceTargetObject()) {
			replace(manager.getActiveObject());
		} else if (isSelect()) {
			manager.resetActiveObject();
		} else {
			manager.setActiveObject(this);
		}
	}
	
	///< 他のカードがドロップされた(デッキの枠だけが受ける)
	void OnDrop(GameObject go)
	{
		if (go == null || go == gameObject)	return;
		pjkDeckComponentSelect src = go.GetComponent<pjkDeckComponentSelect>();
		if (src == null)	return;
		
		pjkDeckComponentSelectManager manager = getManager();
		if (manager == null || manager._deckArea == null)	return;
		if (transform.parent != manager._deckArea.transform)	return;
		if (src.GetComponent<pjkDeckCard>().IsMetalGear() != GetComponent<pjkDeckCard>().IsMetalGear())	return;
		replace(src);
	}
	
	void OnDrag(Vector2 delta)
	{
		if (_dragObject == null && !beginDrag())	return;
		_drag.dragCard(_dragObject, delta);
	}
	
	void OnPress(bool isPressed)
	{
		if (isPressed || _dragObject == null)	return;
		
		// Released after a drag: the copy goes, and so does the selection (a drop has already swapped).
		Destroy(_dragObject);
		_dragObject = null;
		_drag = null;
		pjkDeckComponentSelectManager manager = getManager();
		if (manager != null)	manager.resetActiveObject();
	}
	#endregion
	
	///< ドラッグ開始。選択して、カードのコピーを指に付ける
	private bool beginDrag()
	{
		pjkDeckComponentSelectManager manager = getManager();
		if (manager == null || manager._deckArea == null)	return false;
		pjkDeckComponentDeckArea deckArea = manager._deckArea;
		if (deckArea._carddrag_Prefab == null)	return false;
		
		manager.setActiveObject(this);
		
		_dragObject = Instantiate(deckArea._carddrag_Prefab) as GameObject;
		_dragObject.transform.parent = (deckArea._drag_dummy_card_panel != null) ? deckArea._drag_dummy_card_panel.transform : transform.parent;
		_dragObject.transform.position = transform.position;
		_dragObject.transform.localScale = Vector3.one;
		// The copy must not catch the drop meant for the slot under it.
		Collider col = _dragObject.GetComponent<Collider>();
		if (col != null)	DestroyImmediate(col);
		
		pjkDeckCard card = _dragObject.GetComponent<pjkDeckCard>();
		if (card != null) {
			card.data.copy(GetComponent<pjkDeckCard>().data);
			card.resetTexture();
		}
		
		_drag = _dragObject.AddComponent<pjkDeckComponentDrag>();
		_drag.setBeginPosition();
		return true;
	}
	
	///< src のカードをこの枠と入れ替える
	private void replace(pjkDeckComponentSelect src)
	{
		pjkDeckComponentSelectManager manager = getManager();
		if (src != null && manager._deckArea != null) {
			int dstNo = GetComponent<pjkDeckCard>().data.user_card_id;
			int srcNo = src.GetComponent<pjkDeckCard>().data.user_card_id;
			if (manager._deckArea.IsReplaceCard(dstNo, srcNo)) {
				manager._deckArea.replaceCard(dstNo, srcNo);
				manager._deckArea.playSe();
			}
		}
		manager.resetActiveObject();
	}
	
	private pjkDeckComponentSelectManager getManager()
	{
		return FindObjectOfType(typeof(pjkDeckComponentSelectManager)) as pjkDeckComponentSelectManager;
	}
}
