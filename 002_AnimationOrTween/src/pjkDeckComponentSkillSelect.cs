/*
 * A chip's whole state is _selectMode: setSkillSelectMode stores it, sets _effectAlpha to 1 for
 * the two effect modes and 0 otherwise, and redraws. OnClick checks three cases in order: a
 * highlighted slot swaps with the manager's active chip, a selected chip clears the selection, and
 * any other chip becomes active and has the skill deck area highlight targets. The first OnDrag
 * selects the chip and spawns a copy without a collider that follows the finger. Releasing
 * destroys the copy and clears the selection, while the swap itself comes from OnDrop on a slot.
 */
using UnityEngine;

/// <summary>
/// デッキ編集でスキルチップを選んで入れ替える。pjkDeckCardGearSkill と同じオブジェクト(メタルギアの
/// スキル枠とスキル一覧のチップ)に付く。タップ(またはドラッグ)したチップを選択にして、スキル枠を
/// 前衛(0,1)・後衛(2,3)の色でハイライトする。ハイライトした枠をタップするか枠にドロップすると
/// スキルデッキエリアで入れ替える。ロック中の枠のモデルには付けない。
/// </summary>
public class pjkDeckComponentSkillSelect : MonoBehaviour
{
	public enum enmSelectMode
	{
		SkillSelect_None = 0,			///< 通常
		SkillSelect_Select,				///< 選択中
		SkillSelect_FrontHighLight,		///< 前衛スロットの入れ替え先
		SkillSelect_BackHighLight,		///< 後衛スロットの入れ替え先
		SkillSelect_SkillEffectFront,	///< 入れ替え後の前衛スキル効果
		SkillSelect_SkillEffectBack,	///< 入れ替え後の後衛スキル効果
	};

	public GameObject _selectObj = null;	///< 選択中に表示する(子のラベルに「選択中」)
	public UIWidget _frontWidget = null;	///< 前衛のハイライト・スキル効果
	public UIWidget _backWidget = null;		///< 後衛のハイライト・スキル効果

	private enmSelectMode _selectMode = enmSelectMode.SkillSelect_None;
	private float _effectAlpha = 0;
	private GameObject _dragObject = null;	///< ドラッグ中に指に付いてくるコピー
	private pjkDeckComponentDrag _drag = null;

	void Start()
	{
		updateView();
	}

	void Update()
	{
		// スキル効果は skillEffectAlphaSpeed で薄くなり、消えたら通常に戻る
		if (!isEffect())	return;
		// The fade does not depend on the frame rate: at a speed of 2 per second, the effect lasts
		// half a second from its start value of 1.
		_effectAlpha -= pjkDeckSystem.skillEffectAlphaSpeed * Time.deltaTime;
		if (_effectAlpha <= 0) {
			// Going through setSkillSelectMode also sets the alpha to zero and hides both widgets.
			setSkillSelectMode(enmSelectMode.SkillSelect_None);
			return;
		}
		updateView();
	}

	public bool IsSelected()
	{
		return _selectMode == enmSelectMode.SkillSelect_Select;
	}

	///< 入れ替え先としてハイライトされているか
	public bool isReplaceTargetObject()
	{
		return _selectMode == enmSelectMode.SkillSelect_FrontHighLight || _selectMode == enmSelectMode.SkillSelect_BackHighLight;
	}

	public void setSkillSelectMode(enmSelectMode mode)
	{
		_selectMode = mode;
		_effectAlpha = isEffect() ? 1f : 0f;
		updateView();
	}

	private bool isEffect()
	{
		return _selectMode == enmSelectMode.SkillSelect_SkillEffectFront || _selectMode == enmSelectMode.SkillSelect_SkillEffectBack;
	}

	private void updateView()
	{
		if (_selectObj != null) {
			// The object is shown only in Select mode, but its label text is refreshed even while
			// it is hidden.
			_selectObj.SetActiveRecursively(IsSelected());
			UILabel label = _selectObj.GetComponentInChildren<UILabel>();
			if (label != null)	label.text = pjkDeckSystem.getSkillSelectMessage();
		}
		// Each widget serves both the highlight and the effect for its side. None and Select hide
		// both widgets.
		bool front = (_selectMode == enmSelectMode.SkillSelect_FrontHighLight || _selectMode == enmSelectMode.SkillSelect_SkillEffectFront);
		bool back = (_selectMode == enmSelectMode.SkillSelect_BackHighLight || _selectMode == enmSelectMode.SkillSelect_SkillEffectBack);
		setWidget(_frontWidget, front);
		setWidget(_backWidget, back);
	}

	///< ハイライトは不透明、スキル効果は _effectAlpha の濃さで出す
	private void setWidget(UIWidget widget, bool show)
	{
		if (widget == null)	return;
		widget.gameObject.active = show;
		Color c = widget.color;
		c.a = isEffect() ? _effectAlpha : 1f;
		widget.color = c;
	}

	#region ### NGUI ###
	void OnClick()
	{
		pjkDeckComponentSelectManager manager = getManager();
		if (manager == null)	return;

		// The target test comes first, so a tap never selects a highlighted slot.
		if (isReplaceTargetObject()) {
			replace(manager.getActiveSkillObject());
		} else if (IsSelected()) {
			manager.resetActiveSkillObject();
		} else {
			select(manager);
		}
	}

	///< 他のチップがドロップされた(スキル枠だけが受ける)
	void OnDrop(GameObject go)
	{
		if (go == null || go == gameObject)	return;
		pjkDeckComponentSkillSelect src = go.GetComponent<pjkDeckComponentSkillSelect>();
		if (src == null)	return;

		pjkDeckComponentSkillDeckArea skillArea = getSkillDeckArea();
		// Only chips that are direct children of the skill deck area, which are the slots, take a
		// drop. Chips in the list ignore it.
		if (skillArea == null || transform.parent != skillArea.transform)	return;
		replace(src);
	}

	void OnDrag(Vector2 delta)
	{
		// If beginDrag fails, this event is dropped and the next drag event tries again.
		if (_dragObject == null && !beginDrag())	return;
		_drag.dragCard(_dragObject, delta);
	}

	void OnPress(bool isPressed)
	{
		if (isPressed || _dragObject == null)	return;

		// ドラッグを離した : コピーと選択を消す(ドロップ先があれば入れ替え済み)
		Destroy(_dragObject);
		_dragObject = null;
		_drag = null;
		pjkDeckComponentSelectManager manager = getManager();
		if (manager != null)	manager.resetActiveSkillObject();
	}
	#endregion

	///< このチップを選択にして、スキル枠の入れ替え先をハイライトする
	private void select(pjkDeckComponentSelectManager manager)
	{
		manager.setActiveSkillObject(this);
		setSkillSelectMode(enmSelectMode.SkillSelect_Select);
		pjkDeckComponentSkillDeckArea skillArea = getSkillDeckArea();
		if (skillArea != null)	skillArea.updateSelectMode(this);
	}

	///< ドラッグ開始。選択して、チップのコピーを指に付ける
	private bool beginDrag()
	{
		pjkDeckComponentSelectManager manager = getManager();
		pjkDeckComponentSkillDeckArea skillArea = getSkillDeckArea();
		if (manager == null || skillArea == null || skillArea._dragSkillPrefabs == null)	return false;

		select(manager);

		_dragObject = Instantiate(skillArea._dragSkillPrefabs) as GameObject;
		_dragObject.transform.parent = (skillArea._drag_dummy_skill_panel != null) ? skillArea._drag_dummy_skill_panel.transform : transform.parent;
		_dragObject.transform.position = transform.position;
		_dragObject.transform.localScale = Vector3.one;
		_dragObject.SetActiveRecursively(true);
		// コピーが下の枠へのドロップを受けないようにする
		Collider col = _dragObject.GetComponent<Collider>();
		// DestroyImmediate is used rather than Destroy, because Destroy only removes the collider
		// at the end of the frame.
		if (col != null)	DestroyImmediate(col);

		pjkDeckCardGearSkill skill = _dragObject.GetComponent<pjkDeckCardGearSkill>();
		// The copy shows the same skill data as this chip.
		if (skill != null)	skill.data.copy(GetComponent<pjkDeckCardGearSkill>().data);

		_drag = _dragObject.AddComponent<pjkDeckComponentDrag>();
		_drag.setBeginPosition();
		return true;
	}

	///< src のスキルをこの枠と入れ替える
	private void replace(pjkDeckComponentSkillSelect src)
	{
		pjkDeckComponentSkillDeckArea skillArea = getSkillDeckArea();
		if (src != null && skillArea != null) {
			int dstNo = GetComponent<pjkDeckCardGearSkill>().data.user_skill_id;
			int srcNo = src.GetComponent<pjkDeckCardGearSkill>().data.user_skill_id;
			skillArea.replaceSkill(dstNo, srcNo);
			skillArea.playSe();
		}
		pjkDeckComponentSelectManager manager = getManager();
		// This also runs when src is null, so tapping a highlight with no active chip only clears
		// the highlights.
		if (manager != null)	manager.resetActiveSkillObject();
	}

	private pjkDeckComponentSelectManager getManager()
	{
		return FindObjectOfType(typeof(pjkDeckComponentSelectManager)) as pjkDeckComponentSelectManager;
	}

	private pjkDeckComponentSkillDeckArea getSkillDeckArea()
	{
		pjkDeckComponentSelectManager manager = getManager();
		if (manager == null || manager._deckArea == null)	return null;
		return manager._deckArea._skillDeckArea;
	}
}
