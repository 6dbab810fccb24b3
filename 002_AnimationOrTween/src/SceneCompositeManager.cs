/*
 * Drives the top screen of the composite flow. Once loading is done and a card list exists,
 * Initialize restores or saves the selected base id, shows either the base placeholder or the base
 * cell, and rebuilds the material cells. It also resets the buttons and coin texts and picks the
 * scene to jump to before calling reachOutAnimationEnd. Checkbox toggles go through setCheckData,
 * which keeps _selectCheckList in step and refreshes the count and cost text through
 * setSelectCardText. setCard rebuilds the base and material cells from CompositeManager's stored
 * selection, and selectComposite checks count, money and level before opening the confirm scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneCompositeManager : SceneCompositeBase
{
	/// <summary>
	/// Shown only while no base card is selected; if left unassigned, Initialize looks it up by
	/// name.
	/// </summary>
	public GameObject _base_dummy;			//ベースカード未指定
	/// <summary>
	/// Shown only while a base card is selected; its CardComponentData receives
	/// CompositeManager.base_card.
	/// </summary>
	public GameObject _base_cell;			//ベースカード指定済み
	public GameObject _material_dummy;		//素材カード未選択
	/// <summary>
	/// Parent of the material cells; its CardComponentData children become _cardList, which
	/// setSelectCardData fills by selection index.
	/// </summary>
	public GameObject _material_list;		//素材カードリスト
	/// <summary>
	/// Read once in Start; when true, Initialize skips all setup and only routes back to the select
	/// scene.
	/// </summary>
	private bool _isEvolution;

	//===========================================================
	#region -------------------------Mono_Function
	//===========================================================
	void Start()
	{
		_isEvolution = CompositeManager.IsEvolution();
	}

	//============================
	// ★アップデート
	//============================
	void Update()
	{
		// Initialization waits until no common request is loading, then retries each frame until
		// Initialize sets _initSetting.
		if( SceneCommonRequest._isLoading == true ){ return; }
		if( !_initSetting ){ Initialize(); }
	}

	private void Initialize()
	{
		// In evolution mode this screen is passed through: the jump target is the select scene and
		// the out animation ends at once.
		if( _isEvolution ){
			JUMP_SCENE_NAME = "UI_composite_select_Root";
			_not_back_regist = true;
			reachOutAnimationEnd();
			_initSetting = true;
			return;
		}

		// Returning here leaves _initSetting false, so Update calls Initialize again next frame.
		if( pjkDeckSystemData.isCardList() != true ){ return; }

		setCompositeCampaignText();

		SystemCompositeData composite_data = SystemGlobalData.instance.composite;

		//====================
		//前のシーンに戻ってきたかどうかのチェック
		if( CompositeManager.SelectedBaseId == -1 ){
			if( composite_data != null ){
				// A SelectedBaseId of -1 means no base is chosen in this session, so the saved id
				// is restored; otherwise the in-memory id is written to storage. Example: saved id
				// 42 and session id -1 gives SelectedBaseId 42.
				CompositeManager.SelectedBaseId = composite_data._data._base_id;
			}
		}else{
			if( composite_data != null ){
				composite_data._data._base_id = CompositeManager.SelectedBaseId;
				SystemGlobalData.save();//セーブ
			}
		}

		//====================
		//SWしたベースカードの情報を取得。
		CompositeManager.setSelectedBeseCard();
		// If the id does not resolve to a base card, the saved id is reset to -1 so a later visit
		// does not restore it.
		bool is_selected_base = CompositeManager.isSelectedBeseCard();
		if( !is_selected_base ){
			if( composite_data != null ){
				composite_data._data._base_id = -1;
				SystemGlobalData.save();//セーブ
			}
		}
		//====================
		if( _base_dummy == null ){ _base_dummy = CompositeManager.getTargetObject("composite_base_card_dummy"); }
		// The placeholder and the base cell always take opposite visibility.
		if( _base_dummy != null ){ _base_dummy.SetActiveRecursively(!is_selected_base); }

		if( _base_cell == null ){ _base_cell = CompositeManager.getTargetObject("composite_basecard_cell"); }
		if( _base_cell != null ){
			_base_cell.SetActiveRecursively(is_selected_base);
			if( is_selected_base ){
				CardComponentData card_component_data = _base_cell.GetComponent<CardComponentData>();
				if( card_component_data ){
					card_component_data.Data = CompositeManager.base_card;
				}
			}
		}
		//====================
		if( _material_dummy == null ){ _material_dummy = CompositeManager.getTargetObject("composite_material_card_dummy"); }
		if( _material_dummy != null ){ _material_dummy.SetActiveRecursively(true); }

		if( _material_list == null ){ _material_list = CompositeManager.getTargetObject("composite_list"); }
		if( _material_list != null ){
			_material_list.SetActiveRecursively(true);
			// _cardList is cleared before refilling, so a second Initialize run after OnEnable
			// does not duplicate cells; each cell goes through setDisable first.
			CardComponentData[] compList = _material_list.GetComponentsInChildren<CardComponentData>();
			_cardList.Clear();
			for(int i=0;i<compList.Length;i++){
				compList[i].setDisable();
				_cardList.Add( compList[i] );
			}
			utlUICloseUpList closeuplist_component = _material_list.GetComponent<utlUICloseUpList>();
			if( closeuplist_component ){
				closeuplist_component.listUpData();
			}
		}
		//====================
		CompositeManager.setButtonActive("composite_material_card_btn", is_selected_base);
		CompositeManager.setButtonActive("composite_material_auto_btn", is_selected_base);
		CompositeManager.setButtonActive("composite_top_sell_btn", true);
		//合成
		CompositeManager.setButtonActive("composite_btn", false);
		CompositeManager.setButtonActive("composite_top_btn", false);

		//素材数初期化
		CompositeManager.setText("composite_material_card_num_text", "0 / 10");
		//合成金初期化
		CompositeManager.setText("composite_coin_num_text", 0);
		CompositeManager.setText("composite_coin_num_top_text", 0);
		int max_money = CompositeManager.getMoney();
		string str_max_money_text = " / " + max_money.ToString();
		CompositeManager.setText("composite_coin_num_max_text", str_max_money_text);
		CompositeManager.setText("composite_coin_num_top_max_text", str_max_money_text);
		//====================
		if( _isEvolution ){
			JUMP_SCENE_NAME = "UI_composite_select_Root";
		}else
		if( is_selected_base ){
			// A character card as base routes to the auto screen, any other base to the manual
			// screen, and no base to the select screen.
			if( CompositeManager.isCharaToBeseCard() ){//キャラカードを強化する場合はオート強化から戻る。
				JUMP_SCENE_NAME = "UI_composite_auto_Root";
			}else{
				JUMP_SCENE_NAME = "UI_composite_manual_Root";
			}
		}else{
			JUMP_SCENE_NAME = "UI_composite_select_Root";
		}
		_not_back_regist = true;
		reachOutAnimationEnd();
		// Set last, so any early return above leaves Initialize to be retried on the next frame.
		_initSetting = true;
	}
	#endregion

	//===========================================================
	#region -------------------------Other_Function
	//===========================================================
	private List<CardComponentData> _cardList = new List<CardComponentData>();
	/// <summary>
	/// Cards checked on this screen; they drive the count and cost text and are passed to
	/// CompositeManager.SelectCheckList in selectComposite.
	/// </summary>
	private List<pjkDeckDataCard> _selectCheckList = new List<pjkDeckDataCard>();

	//----------------------------
	//チェックボックスが押された
	//----------------------------
	public void setCheckData( UICheckbox _check_box ,bool bFlag)
	{
		// The checkbox must be a direct child of the card cell, whose CardComponentData supplies
		// the card.
		GameObject sel_obj = _check_box.transform.parent.gameObject;
		CardComponentData sel_card_data = sel_obj.GetComponent<CardComponentData>();
		if( sel_card_data != null ){
			pjkDeckDataCard data = sel_card_data.Data;
			// Checking appends the card with no duplicate check; unchecking removes the first
			// entry with the same user_card_id. The break right after Remove matters, since a
			// foreach that went on over the changed list would throw.
			if( bFlag ){//ON
				_selectCheckList.Add( data );
			}else{//OFF
				foreach( pjkDeckDataCard card in _selectCheckList ){
					if( card.user_card_id == data.user_card_id ){
						_selectCheckList.Remove( card );
						break;
					}
				}
			}
		}
		//選択中のカード数
		int sel_num = _selectCheckList.Count;

		//素材選択テキスト表示
		setSelectCardText();
		//合成ボタン有効
		bool is_active = (sel_num==0?false:true);
		// Both composite buttons are enabled only while at least one card is checked: 0 disables
		// them, 1 or more enables them.
		CompositeManager.setButtonActive("composite_btn", is_active);
		CompositeManager.setButtonActive("composite_top_btn", is_active);

		playCheckBoxSE( _check_box );
	}

	//----------------------------
	//素材カード選択完了後
	//----------------------------
	public void setCard()
	{
		// Unlike Initialize, this uses _base_dummy, _base_cell and the material objects without
		// null checks, so Initialize must have assigned them first.
		setCompositeCampaignText();
		bool is_selected_base = CompositeManager.isSelectedBeseCard();
		_base_dummy.SetActiveRecursively(!is_selected_base);
		_base_cell.SetActiveRecursively(is_selected_base);
		if( is_selected_base ){
			CardComponentData card_component_data = _base_cell.GetComponent<CardComponentData>();
			if( card_component_data ){
				card_component_data.Data = CompositeManager.base_card;
			}
			CompositeManager.setButtonActive("composite_material_card_btn", true);
			CompositeManager.setButtonActive("composite_material_auto_btn", true);
		}
		//====================
		setSelectCardData();

		setUtilityBtnSell(JSONlink.TYPE.NONE);
		//Titleを再定義
		_title_text = CompositeTextManager.getDictionaryMessage(CompositeTextManager.TitleCompositeKey);
		setBackButtonEnable(true);
	}

	//----------------------------
	//素材カードの情報をリストに反映する
	//----------------------------
	private void setSelectCardData()
	{
		// The count comes from CompositeManager's stored selection, not _selectCheckList, which is
		// rebuilt below to match it.
		int sel_num = CompositeManager.getSelectNum();
		// With no materials the placeholder is shown, the list hidden and both composite buttons
		// disabled; otherwise the reverse.
		if( sel_num == 0 ){
			_material_dummy.SetActiveRecursively(true);
			_material_list.SetActiveRecursively(false);
			//合成ボタン無効
			CompositeManager.setButtonActive("composite_btn", false);
			CompositeManager.setButtonActive("composite_top_btn", false);
		}else{
			_material_dummy.SetActiveRecursively(false);
			_material_list.SetActiveRecursively(true);
			CompositeManager.setButtonActive("composite_btn", true);
			CompositeManager.setButtonActive("composite_top_btn", true);
		}
		//カードセル初期化
		foreach(CardComponentData cardData in _cardList){
			cardData.updateStrLabel("name/Name", string.Empty);
			cardData.gameObject.SetActiveRecursively(false);
		}
		_selectCheckList.Clear();
		//表示
		for(int i=0;i<sel_num;i++){
			pjkDeckDataCard select_card = CompositeManager.getSelectData(i);
			if( select_card != null ){
				CardComponentData cell = _cardList[i];
				cell.Data = select_card;
				cell.updateStrLabel("name/Name", cell.Data.name);
				cell.gameObject.SetActiveRecursively(true);
				cell.setCheckBoxFlag( true );
				if( i == 0 ){
					cell.transform.localPosition = new Vector3(0f,0f,0f);
				}
				_selectCheckList.Add( select_card );
			}
		}
		//素材選択テキスト表示
		setSelectCardText();

		// The close-up list is refreshed after the cells' visibility has changed.
		utlUICloseUpList closeuplist_component = _material_list.GetComponent<utlUICloseUpList>();
		if( closeuplist_component ){
			closeuplist_component.listUpData();
		}
	}

	//----------------------------
	//素材カードの枚数・金額をテキストに反映する
	//----------------------------
	private void setSelectCardText()
	{
		// With 3 cards checked, the count text reads "3 / " followed by SELECT_MAX_STR. The cost
		// comes from getCompositeTotal over the same list and goes to both coin labels with error
		// colouring.
		int select_num = _selectCheckList.Count;
		//素材カード何枚を出力
		string sel_num_txt = select_num.ToString() + " / " + CompositeManager.SELECT_MAX_STR;
		CompositeManager.setText("composite_material_card_num_text", sel_num_txt);
		//合成金を計算
		int total_money = CompositeManager.getCompositeTotal( _selectCheckList );
		CompositeManager.setText("composite_coin_num_text", (int)(total_money));
		CompositeManager.setText("composite_coin_num_top_text", (int)(total_money));
		CompositeManager.setErrorTextColorMoney("composite_coin_num_text", total_money );
		CompositeManager.setErrorTextColorMoney("composite_coin_num_top_text", total_money );
		//所持金を出力
		int max_money = CompositeManager.getMoney();
		// The owned money is shown as a suffix, e.g. 5000 gives " / 5000", on both the list and
		// top labels.
		string str_max_money_text = " / " + max_money.ToString();
		CompositeManager.setText("composite_coin_num_max_text", str_max_money_text);
		CompositeManager.setText("composite_coin_num_top_max_text", str_max_money_text);
	}
	//----------------------------
	//合成処理
	//----------------------------
	private void selectComposite( GameObject _obj )
	{
		//素材カードの枚数チェック
		int sel_num = _selectCheckList.Count;
		// Checks run in the order count, money, level; the first failure opens its error window
		// and returns, so later checks and the scene change are skipped.
		int total_money = CompositeManager.getCompositeTotal( _selectCheckList );

		if( CompositeManager.checkErrorNum( sel_num ) ){
			CompositeManager.setErrorWindow( CompositeManager.enmErrorType.err_num );
			return;
		}

		//所持金チェック
		if( CompositeManager.checkErrorMoney( total_money ) ){
			CompositeManager.setErrorWindow( CompositeManager.enmErrorType.err_money );
			return;
		}
		CompositeManager.enmErrorType error_type = CompositeManager.checkErrorLv();
		if( error_type != CompositeManager.enmErrorType.err_none ){
			CompositeManager.setErrorWindow( error_type );
			return;
		}

		// The camera collider is turned off and the caller's follow-up function runs before the
		// confirm scene opens.
		setCameraCollider( false );
		_obj.SendMessage( _after_function_name );		//Function実行
		CompositeManager.SelectCheckList = _selectCheckList;
		JUMP_SCENE_NAME = "UI_composite_confirm_Root";
		// The confirm scene is activated and animated in directly by name, then JUMP_SCENE_NAME is
		// cleared so no jump target remains set.
		CompositeManager.setActive(JUMP_SCENE_NAME, true);
		CompositeManager.setInAnimation(JUMP_SCENE_NAME);
		JUMP_SCENE_NAME = string.Empty;
	}
	#endregion

	//============================
	// ★Selectタイプの場合更新の必要あり。
	//============================
	void OnEnable()
	{
		// A reset request from CompositeManager is used up here, and clearing _initSetting makes
		// the next Update run Initialize again.
		if( CompositeManager._reset_composite_top ){
			_initSetting = false;
			CompositeManager._reset_composite_top = false;
		}
	}

	//============================
	// ★デストラクタ
	//============================
	protected override void OnDestroy()
	{
		// Base cleanup runs first, then allClear and the back register clear.
		base.OnDestroy();
		allClear();
		CompositeBackRegister.clear();
	}
}
