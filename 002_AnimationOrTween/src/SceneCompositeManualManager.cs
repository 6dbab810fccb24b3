/*
 * Runs the manual material selection screen in both normal and evolution mode. Initialize needs a
 * selected base card. It fills the base cell, then uses the base card type and the selection
 * counts in CompositeCardManager to show either the list UI or the no-material notice. It also
 * places the sell button, sets the scroll height and restores the saved sort order. Checkbox
 * clicks reach setCheckData, which in evolution mode keeps one card checked, rebuilds _selectList
 * from the checked cards and updates buttons and texts. selectMaterialCard checks the selection
 * and stores it in CompositeManager; OnDisable saves the sort type and resets the list so
 * Initialize runs again on the next enable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SceneCompositeManualManager : SceneCompositeBase
{
	/// <summary>
	/// Scrolling card list whose CardComponentData children are gathered into _cardCellList in
	/// Start and again after each reposition.
	/// </summary>
	public CardComponentList _listObj;
	public utlUICardPopUpList _popupObj;
	public CardComponentTabButton _all_button;

	//現在選択中のカードの枚数
	private int _select_num = 0;
	//合成できる金額のトータル
	private int _money_total = 0;
	//進化決定のみ
	private bool _isEvolution = false;
	//選択したカード
	public List<pjkDeckDataCard> _selectList = new List<pjkDeckDataCard>();

	//カードセルのリスト
	private List<CardComponentData> _cardCellList = new List<CardComponentData>();

	/// <summary>
	/// Scroll height used when the list UI is shown; 960 is used when only the notice is shown.
	/// </summary>
	private float _scrollsize_y = 3435.0f;

	//===========================================================
	#region -------------------------Mono_Function
	//===========================================================
	void Start()
	{
		if( _listObj ){
			CardComponentData[] card_component_data_lst = _listObj.gameObject.GetComponentsInChildren<CardComponentData>();
			for( int i=0; i<card_component_data_lst.Length; i++ ){
				_cardCellList.Add( card_component_data_lst[i] );
			}
		}
		//進化決定のみ
		_isEvolution = CompositeManager.IsEvolution();
	}

	void Update()
	{
		if( SceneCommonRequest._isLoading == true ){ return; }
		// After initialization, each list reposition rebuilds _cardCellList once, because
		// IsSetReposition is cleared first.
		if( !_initSetting ){
			Initialize();
		}else
		if( _listObj && _listObj.IsSetReposition ){
			//リストの初期位置を调整する
			_listObj.IsSetReposition = false;
			// Stays true only when no cell has check_flag set, the same value getListChecked
			// returns.
			bool b_all_selected = true;
			_cardCellList.Clear();
			CardComponentData[] card_component_data_lst = _listObj.gameObject.GetComponentsInChildren<CardComponentData>();
			for( int i=0; i<card_component_data_lst.Length; i++ ){
				_cardCellList.Add( card_component_data_lst[i] );
				//選択したかどうか
				if( card_component_data_lst[i].Data.check_flag == true ){
					b_all_selected = false;
				}
			}
			if( !_isEvolution ){
				//全選択ボタン
				CompositeManager.setButtonActive( "composite_manual_all_select_btn", (card_component_data_lst.Length!=0?true:false) );
				string text = CompositeTextManager.getAllSelectBtnText( b_all_selected );
				CompositeManager.setText("composite_manual_all_select_btn/Label", text);
			}
		}
	}
	void OnDisable()
	{
		// The sort type is saved only if Initialize completed, so disabling before setup does not
		// overwrite the saved value.
		if( _initSetting ){
			SystemCompositeData composite_data = SystemGlobalData.instance.composite;
			if( composite_data != null ){
				composite_data._data._manual_poplist_no = _listObj.getSortType();
				SystemGlobalData.save();//セーブ
			}
		}
		// Cleared on every disable, so the next enable runs Initialize again.
		_initSetting = false;
		if( _listObj ){
			_listObj.Initialize();//上にスクロールすると、変な表示になる。
		}
	}

	private void Initialize()
	{
		// Without a selected base card, return so Update retries next frame.
		if( CompositeManager.isSelectedBeseCard() != true ){ return; }

		//合成キャンペーンの情報
		setCompositeCampaignText();
		//======================================
		//カードセル
		GameObject card_cell_obj = CompositeManager.getTargetObject("composite_manual_basecard_cell");
		if( card_cell_obj ){
			CardComponentData card_component_data = card_cell_obj.GetComponent<CardComponentData>();
			if( card_component_data ){
				card_component_data.Data = CompositeManager.base_card;
			}
			//カード変更ボタン
			string up_name = "change_btn";
			//★弾く処理-------------
			CompositeManager.setButtonActive(up_name, true);
		}
		//======================================
		//条件判定
		bool b_view_flag = true;

		// For a metal gear base, the list is shown only when the matching selection count
		// (evolution or normal) is non-zero. For any other base, it is hidden only in evolution
		// mode with no evolution candidates. Example: non-gear base in evolution mode with 0
		// candidates gives false; the same in normal mode gives true.
		bool b_Equipment = CompositeManager.base_card.isMetalGear();

		if( b_Equipment ){
			if( _isEvolution ){
				b_view_flag = (0 == CompositeCardManager.getEvolutionSelectCardNum() ? false : true );
			}else{
				b_view_flag = (0 == CompositeCardManager.getSelectCardNum() ? false : true );
			}
		}else{
			if ( CompositeCardManager.getEvolutionSelectCardNum() == 0 ) {
				b_view_flag = (_isEvolution ? false : true );
			}
		}
		//確定ボタン
		CompositeManager.setActive("composite_manual_btn", b_view_flag );
		//選択カード数・所持金
		CompositeManager.setActive("composite_manual_coin_num", b_view_flag );
		//ページング
		CompositeManager.setActive("composite_manual_page", b_view_flag );
		//カードセルダミー
		CompositeManager.setActive("composite_manual_card_dummy", b_view_flag );
		//ヘルプ
		CompositeManager.setActive("composite_manual_help", b_view_flag );
		//リストを生成
		CompositeManager.setActive("composite_manual_list", b_view_flag );
		//リファインタブ
		CompositeManager.setActive("composite_manual_refine_tab", b_view_flag );
		//上黒帯
		CompositeManager.setActive("composite_manual_top_block", b_view_flag );
		//プルダウン
		CompositeManager.setActive("composite_manual_pop_list", b_view_flag );
		//素材コストがありません
		CompositeManager.setActive("composite_manual_notes", !b_view_flag );

		//======================================
		//一番下の売るボタンの調整
		GameObject composite_manual_sell_btn_obj = CompositeManager.getTargetObject("composite_manual_sell_btn_obj");
		if( composite_manual_sell_btn_obj != null ){
			// Keeps the sell button's x and z and only changes its y; evolution always uses the y
			// for the full list.
			Vector3 pos = composite_manual_sell_btn_obj.transform.localPosition;
			pos.y = (b_view_flag?-2625:-2080);
			if( _isEvolution ){
				pos.y = (-2625);
			}

			composite_manual_sell_btn_obj.transform.localPosition = pos;
		}
		//======================================
		//スクロールサイズの調整
		Camera camera = CompositeManager.getSameSceneCamera(gameObject);
		utlUIFullScroll fullscroll_component = camera.GetComponent<utlUIFullScroll>();
		if( fullscroll_component ){
			Vector2 sise = fullscroll_component.scrollSize;
			// Only the scroll height changes, 960 when hidden or _scrollsize_y when shown; the
			// width is kept.
			if( !b_view_flag ){
				fullscroll_component.scrollSize.Set( sise.x, 960 );
			}else{
				fullscroll_component.scrollSize.Set( sise.x, _scrollsize_y );
			}
		}
		// Passing null skips the evolution single-check step, so only _selectList, the buttons and
		// the texts are rebuilt.
		if( b_view_flag ){
			//選択したのカード数テキスト・合成金のテキスト
			//求める
			setCheckData(null);
			//值をテキストに入れる
			setNumMoneyText();
			// The count label is followed by a fixed " / 10" maximum.
			CompositeManager.setText("composite_manual_coin_num_max_text", " / 10" );

			//プルダウン
			if( _popupObj != null ){
				CompositeTextManager.setPoplistText( _popupObj );
				//前の選択を元に戻す
				SystemCompositeData composite_data = SystemGlobalData.instance.composite;
				if( composite_data != null ){
					int select_index = composite_data._data._manual_poplist_no;
					_popupObj.setStartSelection( select_index );
					_listObj.selectSortType( select_index );
				}
			}
			CompositeManager.setButtonActive("composite_manual_all_select_btn", true);
			CompositeManager.DeactiveObjectFromDictionary("nodisp_manual");
		}
		//======================================
		setUtilityBtnSell(JSONlink.TYPE.NONE);
		_title_text = CompositeTextManager.getDictionaryMessage(CompositeTextManager.TitleCompositeManualKey);

		//---------
		//Selectシーンから戻っているかどうか
		if( CompositeManager._result_back_no ){
			CompositeManager._result_back_no = false;
			CompositeBackRegister.clear();
			setBackButtonEnable( false );
		}else{
			setBackButtonEnable( true );
		}

		_initSetting = true;
	}
	#endregion

	//===========================================================
	#region -------------------------Other_Function
	//===========================================================
	//クリック、チェックボックスを操作した
	public void setCheckData( UICheckbox _check_box )
	{
		// In evolution mode only one card may be checked. Every other cell is unchecked, with
		// updateMode raised around the change, and its evolution flag is cleared; the clicked
		// cell's flag follows its checkbox. Cells are matched by parent name, so names must be
		// unique.
		if( _isEvolution ){
			if( _check_box != null )
			{
				foreach( CardComponentData card_component_data in _cardCellList ){
					UICheckbox check_box = card_component_data.GetComponentInChildren<UICheckbox>();
					//現在處理中の要素と同じ要素かどうかを判断
					if( check_box.transform.parent.name.Equals( _check_box.transform.parent.name ) == false ){
						if( check_box.isChecked ){
							card_component_data.updateMode = true;
							check_box.isChecked = false;
							card_component_data.updateMode = false;
						}
						CompositeCardManager.setEvolutionSelectCheckFlag( card_component_data.Data.user_card_id, false );
					}
					else
					{
						//カードの選択状態を更新する
						if( check_box.isChecked ){
							CompositeCardManager.setEvolutionSelectCheckFlag( card_component_data.Data.user_card_id, true );
						}else{
							CompositeCardManager.setEvolutionSelectCheckFlag( card_component_data.Data.user_card_id, false );
						}
					}
				}
			}
		}
		//進化のみ非表示
		if( !_isEvolution){
			// Only entries with check_flag set are kept, each as a new pjkDeckDataCard filled
			// through copy. Example: 5 entries with 2 flagged give a _selectList of 2.
			int num = CompositeCardManager.getSelectCardNum();
			_selectList.Clear();
			for(int i=0;i<num;i++){
				pjkDeckDataCard data = CompositeCardManager.getSelectCardDataFromNo(i);
				if( data != null ){
					if( data.check_flag == true ){
						pjkDeckDataCard setd = new pjkDeckDataCard();
						setd.copy( data );
						_selectList.Add( setd );
					}
				}
			}
		}else{
			int num = CompositeCardManager.getEvolutionSelectCardNum();
			_selectList.Clear();
			for(int i=0;i<num;i++){
				pjkDeckDataCard data = CompositeCardManager.getEvolutionSelectCardDataFromNo(i);
				if( data != null ){
					if( data.check_flag == true ){
						pjkDeckDataCard setd = new pjkDeckDataCard();
						setd.copy( data );
						_selectList.Add( setd );
					}
				}
			}
		}
		//選択中のカード数
		_select_num = _selectList.Count;
		//確定ボタンを表示・非表示にする
		CompositeManager.setButtonActive("composite_manual_btn", (_select_num==0?false:true) );
		//進化のみ非表示
		if( !_isEvolution ){
			//全選択ボタンのラベル変更
			string btn_label = CompositeTextManager.getAllSelectBtnText( getListChecked() );
			CompositeManager.setText("composite_manual_all_select_btn/Label", btn_label);

			setNumMoneyText();
		}

		playCheckBoxSE( _check_box );
	}

	//選択したのカード数テキスト・合成金のテキスト
	private void setNumMoneyText()
	{
		//選択中のカード数
		_select_num = _selectList.Count;

		// The count goes to the label and to setErrorTextColorNum, which gets the same number.
		CompositeManager.setText("composite_manual_coin_num_text", _select_num);
		CompositeManager.setErrorTextColorNum( "composite_manual_coin_num_text", (int)(_select_num) );
		//合成金のテキストを表示
		_money_total = CompositeManager.getCompositeTotal( _selectList );
		//所持金
		int max_money = CompositeManager.getMoney();
		// A total that checkErrorMoney reports is wrapped in bracketed colour markup; otherwise
		// plain text such as "1200 / 5000" is shown.
		if( CompositeManager.checkErrorMoney( _money_total ) ){
			string txt = "[ff0000]" + _money_total.ToString() + "[######] / " + max_money.ToString();
			CompositeManager.setText("composite_manual_coin_num_money_text", txt);
		}else{
			string txt = _money_total.ToString() + " / " + max_money.ToString();
			CompositeManager.setText("composite_manual_coin_num_money_text", txt);
		}
	}

	//戻る処理（ベースカード選択）
	private void selectBaseCard(GameObject _obj)
	{
		// The caller's follow-up function runs, then the select scene becomes the jump target.
		_obj.SendMessage( _after_function_name );	//Function実行

		JUMP_SCENE_NAME = "UI_composite_select_Root";
	}

	//確定処理（素材カード選択）
	private void selectMaterialCard(GameObject _obj)
	{
		//素材カードの枚数チェック
		if( CompositeManager.checkErrorNum( _select_num ) ){
			CompositeManager.setErrorWindow( CompositeManager.enmErrorType.err_num );
			return;
		}

		//所持金チェック
		if( CompositeManager.checkErrorMoney( _money_total ) ) {
			CompositeManager.setErrorWindow( CompositeManager.enmErrorType.err_money );
			return;
		}

		//素材選択初期化
		CompositeManager.resetSelectCard();
		//リストに素材を格納
		foreach(pjkDeckDataCard card in _selectList){
			CompositeManager.addSelectCard(card);
		}
		
		_obj.SendMessage( _after_function_name );	//Function実行
		// Evolution goes straight to the confirm scene with the camera collider on; normal mode
		// animates this screen out and jumps to the composite top scene.
		if( _isEvolution ){
			setCameraCollider( true );
			CompositeManager.SelectCheckList = _selectList;
			JUMP_SCENE_NAME = "UI_composite_confirm_Root";
			CompositeManager.setActive(JUMP_SCENE_NAME, true);
			CompositeManager.setInAnimation(JUMP_SCENE_NAME);
			JUMP_SCENE_NAME = string.Empty;
		}else{
			CompositeManager.setOutAnimation(transform.parent.gameObject.name);
			JUMP_SCENE_NAME = "UI_composite_Root";
			setCompositeSceneData();
		}
	}

	//----------------------------
	//全選択ボタンが押された
	//----------------------------
	private void setAllSelect( GameObject _obj )
	{
		// getListChecked is true when no cell is checked, so one button checks all from none and
		// clears all otherwise. Example: 0 of 8 checked gives 8 checked; 3 of 8 clears all.
		bool is_checked = getListChecked();
		//リストを調べ、全部のチェックボックスのフラグを操作する
		foreach( CardComponentData card_component_data in _cardCellList ){
			UICheckbox check_box = card_component_data.GetComponentInChildren<UICheckbox>();
			if( check_box ){
				card_component_data.updateMode = true;
				check_box.isChecked = is_checked;
				card_component_data.updateMode = false;
			}
			//選択状態をメモリが保存しておく
			CompositeCardManager.setSelectCheckFlag( card_component_data.Data.user_card_id, is_checked );
		}
		setCheckData( null );
		_obj.SendMessage( _after_function_name );	//Function実行
	}
	//----------------------------
	//全選択状態解除ボタンが押された
	//----------------------------
	private void setAllReset( GameObject _obj )
	{
		//リストを調べ、全部のチェックボックスのフラグを操作する
		foreach( CardComponentData card_component_data in _cardCellList ){
			// Unlike setAllSelect, this always clears, whatever is checked now.
			UICheckbox check_box = card_component_data.GetComponentInChildren<UICheckbox>();
			if( check_box ){
				card_component_data.updateMode = true;
				check_box.isChecked = false;
				card_component_data.updateMode = false;
			}
			CompositeCardManager.setSelectCheckFlag( card_component_data.Data.user_card_id, false );
		}
		setCheckData( null );
		_obj.SendMessage( _after_function_name );	//Function実行
	}

	//全部に選択チェックを入れるかどうか判断
	private bool getListChecked()
	{
		// Returns false at the first checked cell and true when none is checked, including for an
		// empty list.
		foreach( CardComponentData card_component_data in _cardCellList ){
			//選択状態
			if( card_component_data.Data.check_flag == true ){
				return false;
			}
		}
		return true;
	}

	//====================================
	//アニメーションが終了
	protected override void reachOutAnimationEnd()
	{
		// The tab button is updated before the base class handles the end of the animation.
		if( _all_button ){
			_all_button.setTabButton();
		}
		base.reachOutAnimationEnd();
	}
	#endregion
}
