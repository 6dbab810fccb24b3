/*
 * Runs the base card selection screen. Initialize sets the title, waits for the card list,
 * restores the saved sort order and refreshes campaign text on each listed cell. In evolution mode
 * with no listed cards it shows the placeholder and disables the composite buttons. selectBaseCard
 * finds the tapped cell by name and checks the level in normal mode. It then stores the card as
 * CompositeManager.base_card, saves its id and routes to the auto or manual screen. OnDisable
 * saves the sort type and resets the list, so Initialize runs again when the screen returns.
 */
using UnityEngine;
using System;

public class SceneCompositeSelectManager : SceneCompositeBase
{
	public CardComponentTabButton _all_button;
	public CardComponentList _listObj;
	public utlUICardPopUpList _popupObj;
	/// <summary>
	/// Set at the end of Initialize, so selectBaseCard sees the mode from the latest
	/// initialization.
	/// </summary>
	private bool _isEvolution;


	/// <summary>
	/// Like _select_list, looked up by name in Initialize if left unassigned.
	/// </summary>
	public GameObject _select_dummy;		//素材カードダミー
	public GameObject _select_list;			//素材カードリスト（プルダウンオブジェクト以下に設定する）


	//===========================================================
	#region -------------------------Mono_Function
	//===========================================================
	//============================
	// ★アップデート
	//============================
	void Update()
	{
		if( SceneCommonRequest._isLoading == true ){ return; }
		if( !_initSetting ){ Initialize(); }
	}

	void OnDisable()
	{
		// The sort type is saved only after a completed Initialize, so an early disable does not
		// overwrite the saved value.
		if( _initSetting ){
			SystemCompositeData composite_data = SystemGlobalData.instance.composite;
			if( composite_data != null ){
				composite_data._data._base_poplist_no = _listObj.getSortType();
				SystemGlobalData.save();//セーブ
			}
		}
		_initSetting = false;
		if( _listObj ){
			_listObj.Initialize();//上にスクロールすると、変な表示になる。
		}
	}

	private void Initialize()
	{
		//Titleを再定義
		_title_text = CompositeTextManager.getDictionaryMessage(CompositeTextManager.TitleCompositeSelectKey);

		if( pjkDeckSystemData.isCardList() != true ){ return; }

		//合成キャンペーンの情報
		setCompositeCampaignText();
		//プルダウン
		if( _popupObj != null ){
			CompositeTextManager.setPoplistText( _popupObj );
			//前の選択を元に戻す
			SystemCompositeData composite_data = SystemGlobalData.instance.composite;
			if( composite_data != null ){
				int select_index = composite_data._data._base_poplist_no;
				_popupObj.setStartSelection( select_index );
				_listObj.selectSortType( select_index );
			}
		}
		//リストに表示しているカード数
		int card_component_num = 0;
		//cell
		if( _listObj){
			CardComponentData[] card_component_data_lst = _listObj.GetComponentsInChildren<CardComponentData>();
			// The number of listed cells decides the empty evolution case below.
			card_component_num = card_component_data_lst.Length;
			for(int i=0;i<card_component_data_lst.Length;i++){
				card_component_data_lst[i].setCampainText();
			}
		}

		//======================================
		setUtilityBtnSell(JSONlink.TYPE.NONE);
		//---------
		//Selectシーンから戻っているかどうか
		if( CompositeManager._result_back_no ){
			CompositeManager._result_back_no = false;
			CompositeBackRegister.clear();//進化・融合シリーズからは戻れない限定処理
			setBackButtonEnable( false );
		}else{
			setBackButtonEnable( true );
		}
		//======================================
		//進化決定シーン
		//進化を要求している＆カードが表示されていない場合
		if( (CompositeManager.IsEvolution() == true) && ( card_component_num < 1 ) )
		{
			//素材カードダミー
			if( _select_dummy == null ){ _select_dummy = CompositeManager.getTargetObject("composite_select_card_dummy"); }
			// Only in evolution mode with zero listed cells: the placeholder is shown, the list
			// hidden and both composite buttons disabled.
			if( _select_dummy != null ){ _select_dummy.SetActiveRecursively( true ); }
			//素材カードリスト
			if( _select_list == null ){ _select_list = CompositeManager.getTargetObject("composite_select_list"); }
			if( _select_list != null ){ _select_list.SetActiveRecursively( false ); }
			CompositeManager.setButtonActive("composite_btn", false);
			CompositeManager.setButtonActive("composite_top_btn", false);
		}

		// _initSetting stays false after an early return, so Update retries until the card list
		// exists.
		_initSetting = true;
		//進化決定のみ
		_isEvolution = CompositeManager.IsEvolution();
		CompositeManager.DeactiveObjectFromDictionary("nodisp_select");
	}
	#endregion

	//===========================================================
	#region -------------------------Other_Function
	//===========================================================
	//----------------------------
	//ベースカードが指定された
	//----------------------------
	private void selectBaseCard(GameObject _obj)
	{
		// The tapped object's parent is matched to a cell by name, so cell names must be unique;
		// the first match wins.
		GameObject card_obj = CompositeManager.getParentObj( _obj );
		//リストを調べ、該当するカードを見つける
		if( _listObj ){
			CardComponentData[] card_component_data_lst = _listObj.GetComponentsInChildren<CardComponentData>();
			for(int i=0;i<card_component_data_lst.Length;i++){
				GameObject cell_obj = card_component_data_lst[i].gameObject;
				if( cell_obj.name.CompareTo(card_obj.name) == 0 ){
					pjkDeckDataCard card = card_component_data_lst[i].Data;
					// The level check runs only outside evolution mode, and an error returns
					// before base_card changes.
					if( !_isEvolution ){
						//ベースカード指定可能かどうか
						CompositeManager.enmErrorType error_type = CompositeManager.checkErrorLv( card );
						if( error_type != CompositeManager.enmErrorType.err_none ){
							CompositeManager.setErrorWindow( error_type );
							return ;
						}
					}
					//注意：当カードはコピー参考場合候補、代わりに定義できた情報で出来ている。
					CompositeManager.base_card = card;
					break;
				}
			}
		}

		// If no cell matched, base_card keeps its earlier value and that card's id is the one
		// saved.
		SystemCompositeData composite_data = SystemGlobalData.instance.composite;
		if( composite_data != null ){
			pjkDeckDataCard card = CompositeManager.base_card;
			composite_data._data._base_id = card.user_card_id;
			SystemGlobalData.save();//セーブ
		}
		_obj.SendMessage( _after_function_name );	//Function実行
		// A character card as base routes to the auto screen only outside evolution; every other
		// case goes to manual.
		if( CompositeManager.isCharaToBeseCard() && !_isEvolution ){//キャラカードを強化する場合はオート強化から戻る。
			JUMP_SCENE_NAME = "UI_composite_auto_Root";
		}else{
			JUMP_SCENE_NAME = "UI_composite_manual_Root";
		}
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
