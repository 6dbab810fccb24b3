/*
 * Builds and keeps up a deck board of nine card objects under this object: eight unit slots in two
 * rows of four, and one gear slot at deck index 8, all made from prefabs. Public calls such as
 * changeDeck, setReposition, replaceCard and setParamFlg only raise flags. Update then acts on
 * those flags in a fixed order: it reloads deck data, rebuilds the card objects and labels, and
 * writes the deck's card and skill ids into the submit button's link parameters. In edit mode
 * every change goes to a copy of the stored deck, and sendDeck writes that copy back only after
 * submitPrepareDeck has set the submit flag. updateLabel also chooses which confirm dialog and
 * which sound the submit and cancel buttons carry, based on total cost and on whether the deck is
 * empty.
 */
using UnityEngine;

public class pjkDeckComponentDeckArea : MonoBehaviour
{
	public GameObject _carddummy_Prefab;			///< 空きスロット用モデル
	public GameObject _card_Prefab;					///< 使用できるモデル
	public GameObject _carddrag_Prefab;				///< ドラッグするモデル
	/// <summary>
	/// When true, instantiated slots that lack a pjkDeckCard get one added, and repositionDeck
	/// needs only _card_Prefab. When false, such slots are placed but left unconfigured, and both
	/// prefabs are required.
	/// </summary>
	public bool _card_Prefab_Mode = false;			///< カードコンポーネントが無ければ追加するモード
	/// <summary>
	/// Starts true so the first Update builds the board; repositionDeck clears it only after a
	/// complete rebuild.
	/// </summary>
	public bool _repositionNow = true;				///< 再描画更新チェックフラグ

	public utlUILink _submit_button = null;			///< 決定ボタン
	public utlUILink _cancel_button = null;			///< キャンセルボタン
	public UILabel _attack = null;					///< 攻撃力ラベル
	public UILabel _deffense = null;				///< 防御力ラベル
	public UILabel _cost = null;					///< デッキコストラベル
	/// <summary>
	/// The four columns sit at -2, -1, +1 and +2 times this value, which leaves the centre free for
	/// the gear card.
	/// </summary>
	public float _width_space = 128;				///< 横間隔
	/// <summary>
	/// The two rows sit at plus and minus this value, each shifted by its own line offset.
	/// </summary>
	public float _height_space = 101;				///< 縦間隔
	public bool _hideParameter = false;				///< パラメータを非表示にする
	public bool _noneCollider = false;				///< コライダーを削除する
	public bool _EditDeck = false;					///< デッキ編集モード
	public float _front_line_offset = 0;			///< 前衛ラインに上下オフセットを加える
	public float _back_line_offset = 0;				///< 後衛ラインに上下オフセットを加える

	///< 各スキルタブがらみでの処理
	public bool _resetTabColor = false;				///< paramカードのタブを切り替えたらスキルを一時的な色で表示する機能の有効/無効のフラグ
	public pjkDeckComponentTabGroupElement _resetTabGroup = null;				///< スキルタブのリストボタン
	
	public pjkDeckComponentCardArea _cardArea = null;
	public pjkDeckComponentSkillDeckArea _skillDeckArea = null;
	public UIPanel _drag_dummy_card_panel = null;
	/// <summary>
	/// Consumed by prepareDeck, which reloads the deck data and then requests a redraw.
	/// </summary>
	private bool _recreateDeck = false;				///< デッキオブジェクトを再描画する
	private pjkDeckDataDeck _useDeck = new pjkDeckDataDeck();
	/// <summary>
	/// Working copy used in edit mode; replaceCard and the empty-slot placeholder ids change this
	/// copy, not the stored deck.
	/// </summary>
	private pjkDeckDataDeck _cloneDeck = new pjkDeckDataDeck();
	/// <summary>
	/// The slot 8 object from the last rebuild, or null when it could not be created.
	/// </summary>
	private GameObject _metal_gear_card = null;
	/// <summary>
	/// Set by submitPrepareDeck and cleared by cancelPrepareDeck; sendDeck writes the deck only
	/// while this is true.
	/// </summary>
	private bool _submitDeck = false;
	/// <summary>
	/// While true, setDeckParam rewrites the submit link's parameters on the next Update and then
	/// clears the flag.
	/// </summary>
	private bool _setParamFlg = false;
	/// <summary>
	/// Parameter names sent with the submit link. The two list keys get "[index]" appended for each
	/// entry, for example user_card_id_list[3].
	/// </summary>
	private readonly string _edit_deck_param_key = "deck_no";
	private readonly string _use_card_list_key = "user_card_id_list";
	private readonly string _use_skill_list_key = "user_deck_skill_id_list";
	/// <summary>
	/// True when the edited deck was missing or empty at clone time; in updateLabel this separates
	/// DeckEmptyFromEnable from DeckEmptyFromDisable.
	/// </summary>
	private bool _is_editdeck_empty = false;
	/// <summary>
	/// Sound entries that pushSnd took off the submit link, held until popSnd restores them; null
	/// means nothing is held.
	/// </summary>
	private JSONsnd[] _backup_json_snd = null;
	
	///< ボタン押下状態
	private enum enmSubmitButtonState
	{
		/// <summary>
		/// Chosen by updateLabel from its cost and emptiness checks; setSubmitButtonLink maps each
		/// value to a link type, confirm texts and a sound setting.
		/// </summary>
		DeckCost_Clear = 0,
		DeckCost_Over = 1,
		DeckDefaultAndEmpty = 3,
		DeckSkillChipEmpty = 4,
		DeckEmptyFromEnable = 5,
		DeckEmptyFromDisable = 6,
	};
	
	///< サウンド設定を退避
	private void pushSnd(JSONobjct_list object_list)
	{
		// Only the first push is kept. While a backup exists, later calls return, so the stored
		// entries are never replaced by a list that was already emptied.
		if (_backup_json_snd != null)	return;
		if (object_list.snd == null)	return;
		if (object_list.snd.Length < 1)	return;
		
		_backup_json_snd = new JSONsnd[object_list.snd.Length];
		for(int i = 0; i < _backup_json_snd.Length; i++) {
			_backup_json_snd[i] = new JSONsnd();
			_backup_json_snd[i].type	= object_list.snd[i].type;
			_backup_json_snd[i].no		= object_list.snd[i].no;
			_backup_json_snd[i].loop	= object_list.snd[i].loop;
		}
		
		// Removing the list silences the link until popSnd puts copies back.
		object_list.snd = null;
	}
	
	///< サウンド設定を戻す
	private void popSnd(JSONobjct_list object_list)
	{
		// With no pending backup there is nothing to restore, so repeated pops leave the link's
		// current sounds as they are.
		if (_backup_json_snd == null)	return;
		if (_backup_json_snd.Length < 1)	return;
		
		object_list.snd = new JSONsnd[_backup_json_snd.Length];
		for(int i = 0; i < _backup_json_snd.Length; i++) {
			object_list.snd[i] = new JSONsnd();
			object_list.snd[i].type	= _backup_json_snd[i].type;
			object_list.snd[i].no		= _backup_json_snd[i].no;
			object_list.snd[i].loop	= _backup_json_snd[i].loop;
		}
		
		// Clearing the backup lets the next pushSnd store a fresh one.
		_backup_json_snd = null;
	}

	void Start()
	{
		// Start only raises flags; the first Update does the actual loading and building.
		changeDeck();
		setReposition();
		setParamFlg();
		
		_backup_json_snd = null;
	}

	void Update()
	{
		// The order matters. Deck data must be loaded before the objects are rebuilt, and the
		// rebuild, which sets the cost read by getTotalCost, runs before the link parameters are
		// written. prepareDeck also calls setReposition, so a reload is drawn in the same frame.
		prepareDeck();
		repositionDeck();
		setDeckParam();
		updateObjectEnable();
	}
	
	private void updateObjectEnable()
	{
		if (_cardArea == null)	return;
		
		// When the card area's local x is at or below -400, the first eight children lose their
		// behaviours and box colliders, and every other child is re-enabled. Each behaviour loop
		// stops at the first behaviour already in the target state.
		bool f = (_cardArea.transform.localPosition.x <= -400);
		for(int i = 0; i < gameObject.transform.GetChildCount(); i++) {
			GameObject go = gameObject.transform.GetChild(i).gameObject;
			MonoBehaviour[] mbs = go.GetComponents<MonoBehaviour>();
			BoxCollider bc = go.GetComponent<BoxCollider>();
			if (f && i < 8) {
				foreach(MonoBehaviour mb in mbs) {
					if (!mb.enabled)	break;
					mb.enabled = false;
				}
				if (bc != null)	bc.enabled = false;
			} else {
				foreach(MonoBehaviour mb in mbs) {
					if (mb.enabled)	break;
					mb.enabled = true;
				}
				if (bc != null)	bc.enabled = true;
			}
		}
	}
	
	///< パラメータ再取得
	public void setParamFlg()
	{
		_setParamFlg = true;
	}
	
	///< パラメータ再取得リセット
	public void resetParamFlg()
	{
		_setParamFlg = false;
	}
	
	///< パラメータ再取得判定
	public bool IsParamFlg()
	{
		return this._setParamFlg;
	}
	
	///< 再描画フラグをセット
	public void setReposition()
	{
		_repositionNow = true;
	}
	
	///< デッキ再生成.
	public void changeDeck()
	{
		_recreateDeck = true;
	}
	
	///< 使用しているデッキのデータを取得
	public pjkDeckDataDeck getUseDeck()
	{
		// In edit mode every reader gets the working copy, so edits reach the stored deck only
		// through sendDeck.
		if (isEditMode()) {
			return _cloneDeck;
		}
		
		return _useDeck;
	}
	
	public pjkDeckComponentCardArea getCardArea() {
		return this._cardArea;
	}
	
	public GameObject getMetalGearCard()
	{
		return this._metal_gear_card;
	}
	
	///< デッキを反映.
	public void submitPrepareDeck()
	{
		_submitDeck = true;
		if (_submit_button != null) {
			// ButtonLinkTrigger is sent as a message, so the button runs whatever link
			// setSubmitButtonLink configured last.
			_submit_button.SendMessage("ButtonLinkTrigger");
		}
	}
	
	///< デッキ破棄.
	public void cancelPrepareDeck()
	{
		_submitDeck = false;
		if (_cancel_button != null) {
			_cancel_button.SendMessage("ButtonLinkTrigger");
		}
	}
	
	public void sendDeck()
	{
		if (_submitDeck == false)	return;
		
		// Outside edit mode nothing is written; the shown deck is only read.
		if (isEditMode() == true) {
			pjkDeckDataDeck deck = getUseDeck();
			if (deck == null)	return;
			pjkDeckSystemData.setDeckData(pjkDeckSystemData.getEditDeckNo(), deck);
		}
	}
	
	///< メタルギアを表示する.
	public void showMetalGearCard(bool state)
	{
		if (this._metal_gear_card == null)	return;
		this._metal_gear_card.SetActiveRecursively(state);
	}
	
	///< メタルギアを呼び出し可能か判定.
	public bool IsMetalGearEnabled()
	{
		pjkDeckDataDeck deck = getUseDeck();
		if (deck == null)	return false;
		// Slot 8 holds the gear card. An empty gear slot holds a negative placeholder such as -9,
		// so any id of 0 or more counts as present.
		return deck.user_card_id_list[8] >= 0;
	}
	
	///< デフォルトのユニット文が.
	private string getCharaSlotString()
	{
		return pjkDeckSystem.getEmptyUnitMessage();
	}
	
	///< デフォルトのギア文が.
	private string getGearSlotString()
	{
		return pjkDeckSystem.getEmptyGearMessage();
	}
	
	///< デッキ編集用フラグ
	private bool isEditMode()
	{
		return _EditDeck;
	}
	
	///< デッキ情報をクローン生成.
	private void createCloneDeck()
	{
		_cloneDeck = null;
		pjkDeckDataDeck _useDeck = pjkDeckSystemData.getDeckData(pjkDeckSystemData.getEditDeckNo());
		// A missing stored deck yields a new empty deck flagged as empty. Otherwise the copy's own
		// isEmptyDeck result sets the flag.
		if (_useDeck == null) {
			_cloneDeck = new pjkDeckDataDeck();
			_is_editdeck_empty = true;
			return;
		}
		
		_cloneDeck = new pjkDeckDataDeck();
		// Copying leaves the stored deck untouched while the board edits _cloneDeck.
		_cloneDeck.copy(_useDeck);
		_is_editdeck_empty = _cloneDeck.isEmptyDeck();
	}
	
	///< 使用デッキを抽出.
	private void prepareUseDeck()
	{
		// Read again on every recreate, so a change of the shown deck number takes effect after
		// changeDeck.
		_useDeck = pjkDeckSystemData.getDeckData(pjkDeckSystemData.getShowDeckNo());
	}
	
	///< スキルエリアを更新.
	private void resetSkill()
	{
		if (_skillDeckArea == null)	return;
		this._skillDeckArea.setCreateClone();
	}
	
	///< 参照可能デッキの取得.
	private void prepareDeck()
	{
		if (_recreateDeck == false)	return;
		
		if (isEditMode()) {
			createCloneDeck();
		} else {
			prepareUseDeck();
		}
		
		// The data just changed, so the board must be rebuilt; that happens later in the same
		// Update.
		setReposition();
		_recreateDeck = false;
	}
	
	///< コストオーバー判定.
	public bool IsCostOver()
	{
		// Sums the live card objects rather than the deck data, so the result reflects the board
		// as it was last built.
		int totalCost = getTotalCost();
		int costMax = pjkDeckSystemData.getEditDeckCost();
		
		if (totalCost > costMax) {
			return true;
		}
		
		return false;
	}
	
	private void setCancelButtonLink()
	{
		if (_cancel_button == null)	return;
		
		// The cancel link gets type 3, a cost-clear confirm and one image entry that hides the
		// deck-select animation object.
		JSONlink link = _cancel_button._link;
		
		link.type	= 3;
		link.confirm = new JSONconfirm();
		link.confirm.confirm_msg = pjkDeckSystem.getCostClearConfirmMessage();
		link.confirm.positive_msg = pjkDeckSystem.getCostClearPositiveMessage();
		link.confirm.negative_msg = pjkDeckSystem.getCostClearNegativeMessage();
		link.object_list.img = new JSONimg[1];
		link.object_list.img[0] = new JSONimg();
		link.object_list.img[0].obj = new JSONobj();
		link.object_list.img[0].obj.action = 2; //	Actionに「非表示」指定.
		link.object_list.img[0].obj.target = pjkDeckSelectManager._g_UI_deck_select_out_animation_name; //	TargetにはObjectのHierarchy上の名前を指定.
		link.object_list.img[0].obj.pos = null;
	}
	
	private void setSubmitButtonSetting(bool isConfirm, string confirm_text, string positive_text, string negative_text, bool snd_enable)
	{
		JSONlink link = _submit_button._link;
		
		// Each call rewrites the whole submit link: type 1, an is_no_header parameter, one image
		// entry that hides the deck-select animation object, and a confirm only when isConfirm is
		// set.
		link.type = 1;
		link.setParam("is_no_header", "1");
		link.object_list.img = new JSONimg[1];
		link.object_list.img[0] = new JSONimg();
		link.object_list.img[0].obj = new JSONobj();
		link.object_list.img[0].obj.action = 2; //	Actionに「非表示」指定.
		link.object_list.img[0].obj.target = pjkDeckSelectManager._g_UI_deck_select_out_animation_name; //	TargetにはObjectのHierarchy上の名前を指定.
		link.object_list.img[0].obj.pos = null;
		if (isConfirm) {
			link.confirm		= new JSONconfirm();
			link.confirm.confirm_msg	= confirm_text;
			link.confirm.positive_msg	= positive_text;
			link.confirm.negative_msg	= negative_text;
		} else {
			link.confirm		= null;
		}
		// True restores any sounds held by pushSnd and false removes them, so the chosen state
		// decides whether pressing submit plays the link's sounds.
		if (snd_enable) {
			popSnd(link.object_list);
		} else {
			pushSnd(link.object_list);
		}
	}
	
	private void setSubmitButtonSetting()
	{
		// Plain submit: no confirm dialog, and sounds restored.
		setSubmitButtonSetting(false, null, null, null, true);
	}
		
	private void setSubmitButtonLink(enmSubmitButtonState state)
	{
		// The cancel link is rebuilt on every call, before the submit button's null check.
		setCancelButtonLink();
		
		if (_submit_button == null)	return;
		
		JSONlink link = _submit_button._link;
		
		switch(state) {
		case enmSubmitButtonState.DeckCost_Clear:
			setSubmitButtonSetting();
			break;
		case enmSubmitButtonState.DeckCost_Over:
			// Over cost: type 3 with a confirm that has no negative answer and no image entry, so
			// the deck-select object stays visible, and sounds are removed.
			_submit_button._link.type = 3;
			link.confirm		= new JSONconfirm();
			link.confirm.confirm_msg = pjkDeckSystem.getCostOverConfirmMessage();
			link.confirm.positive_msg = pjkDeckSystem.getCostOverPositiveMessage();
			link.confirm.negative_msg	= null;
			link.object_list.img = null;
			pushSnd(link.object_list);
			break;
		case enmSubmitButtonState.DeckDefaultAndEmpty:
			setSubmitButtonSetting(true, pjkDeckSystem.getDeckDefaultEmptyConfirmMessage(), pjkDeckSystem.getDeckDefaultEmptyPositiveMessage(), pjkDeckSystem.getDeckDefaultEmptyNegativeMessage(), false);
			break;
		case enmSubmitButtonState.DeckSkillChipEmpty:
			setSubmitButtonSetting(true, pjkDeckSystem.getDeckChipEmptyConfirmMessage(), pjkDeckSystem.getDeckChipEmptyPositiveMessage(), pjkDeckSystem.getDeckChipEmptyNegativeMessage(), true);
			break;
		case enmSubmitButtonState.DeckEmptyFromEnable:
			setSubmitButtonSetting(true, pjkDeckSystem.getDeckEmptyConfirmMessage(), pjkDeckSystem.getDeckEmptyPositiveMessage(), pjkDeckSystem.getDeckEmptyNegativeMessage(), false);
			break;
		case enmSubmitButtonState.DeckEmptyFromDisable:
			// A deck that is empty and was already empty when cloned gets no confirm and no sound.
			setSubmitButtonSetting(false, null, null, null, false);
			break;
		}
	}
	
	///< ラベルを更新.
	public void updateLabel()
	{
		// All three labels are needed; without them neither the labels nor the button links are
		// updated.
		if (_attack == null || _deffense == null || _cost == null)	return;
		
		int attack		= 0;
		int deffense	= 0;
		int cost		= 0;
		
		pjkDeckDataDeck deck = getUseDeck();
		pjkDeckCard[] _cards = gameObject.GetComponentsInChildren<pjkDeckCard>(true);
		for(int i = 0; i < _cards.Length; i++) {
			// Dummy objects and empty slots, whose ids are negative placeholders, add nothing to
			// the sums.
			if (_cards[i].isDummy)	continue;
			if (_cards[i].data.user_card_id < 0)	continue;
			attack		+= _cards[i].data.atk;
			deffense	+= _cards[i].data.def;
			cost		+= _cards[i].data.cost;
		}
		
		_attack.text = attack.ToString();
		_deffense.text = deffense.ToString();
		
		int costMax = pjkDeckSystemData.getEditDeckCost();
		// Branch order sets the priority. For example, a cost of 12 against a maximum of 10 is
		// shown wrapped in colour markup and selects DeckCost_Over even if skill slots are empty.
		// An empty deck being edited under the current deck number selects DeckDefaultAndEmpty
		// before the skill-chip check runs.
		if (cost > costMax) {
			_cost.text = "[ff0000]"+cost.ToString()+"/"+pjkDeckSystemData.getEditDeckCost().ToString()+"[######]";
			setSubmitButtonLink(enmSubmitButtonState.DeckCost_Over);
		}
		else if (deck != null && deck.isEmptyDeck() && pjkDeckSystemData.getEditDeckNo() == pjkDeckSystemData.getCurrentDeckNo()) {
			_cost.text = cost.ToString()+"/"+pjkDeckSystemData.getEditDeckCost().ToString();
			setSubmitButtonLink(enmSubmitButtonState.DeckDefaultAndEmpty);
		}
		else if (deck != null && deck.getEmptySkillSlotNum() > 0) {
			_cost.text = cost.ToString()+"/"+pjkDeckSystemData.getEditDeckCost().ToString();
			setSubmitButtonLink(enmSubmitButtonState.DeckSkillChipEmpty);
		}
		else if (deck != null && deck.isEmptyDeck() && _is_editdeck_empty == false) {
			_cost.text = cost.ToString()+"/"+pjkDeckSystemData.getEditDeckCost().ToString();
			setSubmitButtonLink(enmSubmitButtonState.DeckEmptyFromEnable);
		}
		else if (deck != null && deck.isEmptyDeck() && _is_editdeck_empty == true) {
			_cost.text = cost.ToString()+"/"+pjkDeckSystemData.getEditDeckCost().ToString();
			setSubmitButtonLink(enmSubmitButtonState.DeckEmptyFromDisable);
		}
		else {
			_cost.text = cost.ToString()+"/"+pjkDeckSystemData.getEditDeckCost().ToString();
			setSubmitButtonLink(enmSubmitButtonState.DeckCost_Clear);
		}
	}
	
	///< カードを入れ替えた時を想定したコストの計算
	private int getReplaceTotalCost(int dstNo, int srcNo)
	{
		int cost = 0;
		pjkDeckCard[] _cards = gameObject.GetComponentsInChildren<pjkDeckCard>(true);
		for(int i = 0; i < _cards.Length; i++) {
			if (_cards[i].isDummy)	continue;
			if (_cards[i].data.user_card_id < 0)	continue;
			if (_cards[i].data.user_card_id == srcNo)	continue;
			if (_cards[i].data.user_card_id == dstNo)	continue;
			cost += _cards[i].data.cost;
		}
		
		pjkDeckDataCard data = pjkDeckSystemData.getCardData(srcNo);
		// Unknown card data, such as for a placeholder id, adds no cost.
		if (data != null) {
			cost += data.cost;
		}
			
		return cost;
	}
	
	private int getTotalCost()
	{
		int cost = 0;
		pjkDeckCard[] _cards = gameObject.GetComponentsInChildren<pjkDeckCard>(true);
		for(int i = 0; i < _cards.Length; i++) {
			if (_cards[i].isDummy)	continue;
			if (_cards[i].data.user_card_id < 0)	continue;
			cost += _cards[i].data.cost;
		}
		return cost;
	}
	
	///< デッキのカードオブジェクトを破棄.
	private void destoryDeckCardObject()
	{
		// DestroyImmediate removes the objects at once, so the rebuild and later child searches in
		// the same frame do not see the old cards.
		pjkDeckCard[] _cards = gameObject.GetComponentsInChildren<pjkDeckCard>(true);
		for(int i = 0; i < _cards.Length; i++) {
			DestroyImmediate(_cards[i].gameObject);
		}
	}
	
	///< デッキのカードオブジェクトを配置.
	private void repositionCharaCard(GameObject emptyObj, GameObject charaObj)
	{
		pjkDeckDataDeck deck = getUseDeck();
		if (deck == null)	return;
		
		float[] px  = { -_width_space*2, -_width_space*1, _width_space*1, _width_space*2 };
		float[] py  = { _height_space+_front_line_offset, -_height_space+_back_line_offset };
		for(int i = 0; i < 8; i++) {
			// Slot i goes to column i%4 and row i/4, so slots 0-3 form the front row and 4-7 the
			// back row. With the defaults, slot 5 lands at (-128, -101 plus the back line offset).
			int x = i % 4;
			int y = i / 4;
			
			int cardNo = deck.user_card_id_list[i];
			GameObject go = null;
			if (cardNo < 0) {
				// Without a dummy prefab, empty slots get no object at all.
				if (emptyObj == null)	continue;
				go = Instantiate(emptyObj) as GameObject;
				
				UILabel label = go.GetComponentInChildren<UILabel>();
				if (label != null) {
					label.text = getCharaSlotString();
				}
			} else {
				go = Instantiate(charaObj) as GameObject;
			}
			if (go == null) continue;
			
			go.transform.parent = gameObject.transform;
			// The slot index prefix, such as "3_", shows which deck slot an object belongs to.
			go.name = i + "_" + go.name;
			
			Vector3 pos = new Vector3(px[x], py[y], 0);
			go.transform.localPosition = pos;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			
			pjkDeckCard card = go.GetComponent<pjkDeckCard>();
			if (card == null) {
				if (_card_Prefab_Mode == true) {
					go.AddComponent<pjkDeckCard>();
					card = go.GetComponent<pjkDeckCard>();
				} else {
					// Without the component and outside prefab mode, the object stays placed but
					// is not filled with data.
					continue;
				}
			}
			
			if (cardNo >= 0) {
				card.data.copy(pjkDeckSystemData.getCardData(cardNo));
			} else {
				// Each empty slot gets its own negative id -(i+1): slot 0 gets -1 and slot 7 gets
				// -8. The id is written to both the card and the deck, so replaceCard can find
				// that empty slot by id.
				card.data.user_card_id = -(i+1);
				deck.user_card_id_list[i] = -(i+1);
			}
			// Every unit slot, filled or empty, gets card_type 1, which overrides any value the
			// data copy set.
			card.data.card_type = 1;

			if (this._hideParameter) {
				card.showParameter(false);
			}
			
			if (this._noneCollider) {
				BoxCollider col = go.GetComponent<BoxCollider>();
				if (col != null)	DestroyImmediate(col);
			}
			
			// Outside edit mode the "bg" child is made tappable: it gets a collider, white button
			// colours, tapFunctionCard as its click handler and an enter sound if it has none.
			if (this._EditDeck == false) {
				Transform transform = go.transform.FindChild("bg");
				if (transform != null) {
					transform.gameObject.AddComponent<BoxCollider>();
					utlUIButtonColor buttonColor = transform.gameObject.AddComponent<utlUIButtonColor>();
					if (buttonColor != null) {
						buttonColor.hover		= Color.white;
						buttonColor.pressed		= Color.white;
						buttonColor.disabled	= Color.white;
					}
					UIEventListener _eventListener = transform.gameObject.AddComponent<UIEventListener>();
					if (_eventListener != null) {
						_eventListener.onClick = tapFunctionCard;
					}
					SystemPlaySE _seControl = transform.gameObject.GetComponent<SystemPlaySE>();
					if (_seControl == null) {
						_seControl = transform.gameObject.AddComponent<SystemPlaySE>();
						_seControl._seNo = SystemSound.enmPrefabsSE.se_enter;
					}
				}
			}
			
			card.resetTexture();
			
			// Runs the new object's Update by message at once, so it refreshes in this frame.
			go.SendMessage("Update");
		}
	}
	
	///< デッキのメタルギアオブジェクトを配置.
	private void repositionGearCard(GameObject emptyObj, GameObject gearObj)
	{
		// Reset first, so a build that stops early leaves no stale reference.
		this._metal_gear_card = null;
		
		pjkDeckDataDeck deck = getUseDeck();
		if (deck == null)	return;
		
		GameObject go = null;
		
		int cardNo = deck.user_card_id_list[8];
		if (cardNo < 0) {
			if (emptyObj == null)	return;		
			go = Instantiate(emptyObj) as GameObject;
			
			UILabel label = go.GetComponentInChildren<UILabel>();
			if (label != null) {
				label.text = getGearSlotString();
			}
		} else {
			go = Instantiate(gearObj) as GameObject;
		}
		if (go == null) return;
		
		go.transform.parent = gameObject.transform;
		go.name = 8 + "_" + go.name;
		
		// The gear card sits at the local origin, in the gap between the -1 and +1 columns.
		Vector3 pos = Vector3.zero;
		go.transform.localPosition = pos;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		
		// Stored before the component checks, so the reference remains even if configuration stops
		// early.
		this._metal_gear_card = go;
		
		pjkDeckCard card = go.GetComponent<pjkDeckCard>();
		if (card == null) {
			if (_card_Prefab_Mode == true) {
				go.AddComponent<pjkDeckCard>();
				card = go.GetComponent<pjkDeckCard>();
			} else {
				return;
			}
		}
		
		if (cardNo >= 0) {
			card.data.copy(pjkDeckSystemData.getCardData(cardNo));
		} else {
			// The empty gear slot gets -9, following -1 to -8 for the unit slots. card_type 3 is
			// set only here, so a filled gear card keeps the type copied from its data.
			card.data.user_card_id = -9;
			deck.user_card_id_list[8] = -9;
			card.data.card_type = 3;
		}
		
		if (this._hideParameter) {
			card.showParameter(false);
		}
		
		if (this._noneCollider) {
			BoxCollider col = go.GetComponent<BoxCollider>();
			if (col != null)	DestroyImmediate(col);
		}
		
		if (this._EditDeck == false) {
			Transform transform = go.transform.FindChild("bg");
			if (transform != null) {
				transform.gameObject.AddComponent<BoxCollider>();
				utlUIButtonColor buttonColor = transform.gameObject.AddComponent<utlUIButtonColor>();
				if (buttonColor != null) {
					buttonColor.hover		= Color.white;
					buttonColor.pressed		= Color.white;
					buttonColor.disabled	= Color.white;
				}
				UIEventListener _eventListener = transform.gameObject.AddComponent<UIEventListener>();
				if (_eventListener != null) {
					_eventListener.onClick = tapFunctionCard;
				}
				SystemPlaySE _seControl = transform.gameObject.GetComponent<SystemPlaySE>();
				if (_seControl == null) {
					_seControl = transform.gameObject.AddComponent<SystemPlaySE>();
					_seControl._seNo = SystemSound.enmPrefabsSE.se_enter;
				}
			}
		}
		
		card.resetTexture();
		
		go.SendMessage("Update");
	}
	
	///< パラメータカードタップ時の動作
	private void tapFunctionCard(GameObject go)
	{
		// go is the tapped "bg" child, so the card component is looked up on its parent.
		if (go.transform.parent == null)	return;
		pjkDeckCard _card = go.transform.parent.GetComponent<pjkDeckCard>();
		if (_card == null)	return;
		
		GameObject _cardDetailMgr = GameObject.Find("__CardDetailMgr");
		if (_cardDetailMgr == null)	return;
		
		SceneCardDetailManager _card_detail_manager = _cardDetailMgr.GetComponent<SceneCardDetailManager>();
		if (_card_detail_manager == null)	return;
		
		GameObject cardDetails = GameObject.Find("UI_card_detail_Root");
		if (cardDetails == null)	return;
		
		CompositeManager.setActive("UI_card_detail_Root", false);
		CompositeManager.setActive("UI_card_detail_Root", true);

		_card_detail_manager.setData(_card.data, true);
		
		utlVirtualAreaAnimation _animation = cardDetails.GetComponent<utlVirtualAreaAnimation>();
		if (_animation != null) {
			_animation.setAnimationTYPE(utlVirtualAreaAnimation.TYPE.IN);
		}
		
		SystemPlaySE playSE = go.GetComponent<SystemPlaySE>();
		if (playSE != null) {
			playSE.playSound();
		}
	}

	///< デッキを再描画する.
	public void repositionDeck()
	{
		if (_repositionNow == false)	return;
		
		GameObject emptyObj = null;
		GameObject cardObj = null;
		
		emptyObj = _carddummy_Prefab;
		cardObj = _card_Prefab;

		// Prefab mode may skip empty slots, so only the card prefab is required there; otherwise
		// both prefabs must be set.
		if (_card_Prefab_Mode == true) {
			if (cardObj == null)	return;
		} else {
			if (cardObj == null || emptyObj == null)	return;
		}
		
		// Rebuild order: old objects are destroyed, then the eight unit slots, then the gear slot,
		// then the skill area refresh, and finally the labels, which read the new objects for
		// cost.
		destoryDeckCardObject();
		repositionCharaCard(emptyObj, cardObj);
		repositionGearCard(emptyObj, cardObj);
		resetSkill(); ///< スキルも更新する.
		
		updateLabel();

		// Cleared only after a full rebuild; the early returns keep the request pending, so it is
		// retried every frame.
		_repositionNow = false;
	}
	
	/// <summary>
	/// Swaps two ids in the deck. The first slot holding srcNo takes dstNo, then the first other
	/// slot holding dstNo takes srcNo. Example: [7,-2,...] with replaceCard(-2,7) becomes
	/// [-2,7,...], which moves card 7 into the empty slot. If dstNo is not in the deck, the srcNo
	/// slot simply takes dstNo.
	/// </summary>
	public void replaceCard(int dstNo, int srcNo)
	{
		pjkDeckDataDeck deck = getUseDeck();
		if (deck == null)	return;
		
		bool changeFlag = false;
		int destPos = -1;
		
		for(int i = 0; i < deck.user_card_id_list.Length; i++) {
			if (deck.user_card_id_list[i] != srcNo)	continue;
			deck.user_card_id_list[i] = dstNo;
			destPos = i;
			changeFlag = true;
			
			///< メタルギアと入れ替わっているなら、チップも空にする.
			if (i == 8) {
				if (_resetTabColor && _resetTabGroup != null) {
					_resetTabGroup.resetColor();
				}
				deck.resetSkillSlot();
			}
			
			break;
		}
		
		for(int i = 0; i < deck.user_card_id_list.Length; i++) {
			if (deck.user_card_id_list[i] != dstNo)	continue;
			if (i == destPos)	continue;
			deck.user_card_id_list[i] = srcNo;
			changeFlag = true;
			///< メタルギアと入れ替わっているなら、チップも空にする.
			if (i == 8) {
				if (_resetTabColor && _resetTabGroup != null) {
					_resetTabGroup.resetColor();
				}
				deck.resetSkillSlot();
			}
			break;
		}

		// Only a real change triggers the redraw and the parameter rewrite on the next Update.
		if (changeFlag) {
			this._repositionNow = true;
			setParamFlg();
		}
	}
	
	public bool IsReplaceCard(int dstNo, int srcNo)
	{
		// True when the modelled swap keeps the total cost at or below the edit deck's maximum.
		int totalCost = getReplaceTotalCost(dstNo, srcNo);
		int costMax = pjkDeckSystemData.getEditDeckCost();
		
		if (totalCost > costMax) {
			return false;
		}
		
		return true;
	}
	
	public void playSe()
	{
		SystemPlaySE playSE = GetComponent<SystemPlaySE>();
		if (playSE != null) {
			playSE.playSound();
		}
	}
	
	public void setDeckParam()
	{
		// Runs only in edit mode, when flagged, and when a submit button exists.
		if (this._EditDeck == false)	return;
		if (IsParamFlg() == false)	return;
		if (this._submit_button == null)	return;
		
		pjkDeckDataDeck deck = getUseDeck();
		if (deck == null)	return;
		
		_submit_button._link.setParam(_edit_deck_param_key, pjkDeckSystemData.getEditDeckNo().ToString());
		int maxCost = pjkDeckSystemData.getEditDeckCost();
		int total = getTotalCost();
		// An over-cost deck sends "0" for every card and skill entry. Otherwise ids of 0 or more
		// are sent as they are, and placeholders and other negative ids become "0".
		if (total > maxCost) {
			for(int i = 0; i < deck.user_card_id_list.Length; i++) {
				string key = _use_card_list_key;
				key += "[" + i + "]";
				_submit_button._link.setParam(key, "0");
			}
			for(int i = 0; i < deck.user_skill_id_list.Length; i++) {
				string key = _use_skill_list_key;
				key += "[" + i + "]";
				_submit_button._link.setParam(key, "0");
			}
		} else {
			for(int i = 0; i < deck.user_card_id_list.Length; i++) {
				string key = _use_card_list_key;
				key += "[" + i + "]";
				int cardNo = deck.user_card_id_list[i];
				if (cardNo >= 0) {
					_submit_button._link.setParam(key, cardNo.ToString());
				} else {
					_submit_button._link.setParam(key, "0");
				}
			}
			for(int i = 0; i < deck.user_skill_id_list.Length; i++) {
				string key = _use_skill_list_key;
				key += "[" + i + "]";
				int skillNo = deck.user_skill_id_list[i];
				if (skillNo >= 0) {
					_submit_button._link.setParam(key, skillNo.ToString());
				} else {
					_submit_button._link.setParam(key, "0");
				}
			}
		}
		
		// Cleared only after every parameter is written; the early returns leave the request
		// pending.
		resetParamFlg();
	}
	
	#region ### UI.内部でカードの置換モード切り替え ###
	public void updateSelectMode(pjkDeckComponentSelect src)
	{
		if (src == null)	return;
		// Highlights every other unselected card of the same kind, gear or unit, as the chosen
		// card. Nothing happens when src is itself a replace target.
		if (src.isReplaceTargetObject())	return;
		
		pjkDeckCard scard = src.GetComponent<pjkDeckCard>();
		pjkDeckComponentSelect[] objs = gameObject.GetComponentsInChildren<pjkDeckComponentSelect>(true);
		for(int i = 0; i < objs.Length; i++) {
			pjkDeckCard card = objs[i].GetComponent<pjkDeckCard>();
			if (card == null)	continue;
			if (objs[i].isSelect())	continue;
			if (scard.IsMetalGear() != card.IsMetalGear())	continue;
			
			if (scard.IsMetalGear()) {
				objs[i].setCardSelectMode(pjkDeckComponentSelect.enmSelectMode.CardSelect_GearHighLight);
			} else {
				objs[i].setCardSelectMode(pjkDeckComponentSelect.enmSelectMode.CardSelect_CharaHighLight);
			}
		}
	}
	#endregion
}
