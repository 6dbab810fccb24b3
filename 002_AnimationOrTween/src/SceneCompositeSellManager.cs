/*
 * Runs the card-sell selection screen. It caches the card cells under _listObj and copies every
 * checked sell card into _selectList, then shows the count and total price and enables or disables
 * the sell and all-select buttons. Update waits until loading ends and a card list exists, runs
 * Initialize once, and refreshes the cached cells whenever the list repositions. selectSell passes
 * the selection to CompositeManager and opens the confirm screen. OnDisable saves the chosen sort
 * type and resets the state so the next enable starts over.
 */
using UnityEngine;
using System.Collections.Generic;

using Http = pjkHttpSystem.Http;

public class SceneCompositeSellManager : SceneCompositeBase
{
	public CardComponentList _listObj;
    public utlUICardPopUpList _popupObj;
	/// <summary>
	/// Holds the count and the summed price from the last setCheckData call. selectSell passes both
	/// values on.
	/// </summary>
	private int _select_num;	
	private int _select_money;	
	/// <summary>
	/// Holds copies of the checked cards, not the card manager's own objects. Flags changed later
	/// on the originals do not change this list.
	/// </summary>
	public List<pjkDeckDataCard> _selectList = new List<pjkDeckDataCard>();
	private	List<CardComponentData> _cardCellList = new List<CardComponentData>();
	
	void Start()
	{
		if(_listObj)
		{
			CardComponentData[] _list;
			_list = _listObj.gameObject.GetComponentsInChildren<CardComponentData>();
			for(int i=0; i<_list.Length; ++i)
			{
				_cardCellList.Add(_list[i]);
			}
		}
	}
	
	void Update()
	{
		// Nothing runs while a shared request is loading, so Initialize never runs against data
		// that is half loaded.
		if(SceneCommonRequest._isLoading){
			return;
		}

		if(!_initSetting)
		{
			Initialize();
		}
		else
		{
			// IsSetReposition is cleared before the rebuild, so the rebuild runs once for each
			// reposition the list reports.
			if(_listObj && _listObj.IsSetReposition)
			{
				_listObj.IsSetReposition = false;
				
				// Stays true only if no cell is checked. The button label then offers select-all;
				// otherwise it offers deselect.
				bool _is_all_select = true;
				_cardCellList.Clear();
				CardComponentData[] _list = _listObj.gameObject.GetComponentsInChildren<CardComponentData>();
				for(int i=0; i<_list.Length; ++i)
				{
					_cardCellList.Add(_list[i]);
					
					if(_list[i].Data.check_flag)
						_is_all_select = false;
				}
				
				CompositeManager.setButtonActive("composite_sell_all_select_btn",(_list.Length==0)?false:true);
				string _btn_text = CompositeTextManager.getAllSelectBtnText(_is_all_select);
				CompositeManager.setText("composite_sell_all_select_btn/Label",_btn_text);
			}
		}
	}
	
	void Initialize()
	{
		// Returns without setting _initSetting, so Update calls Initialize again on each frame
		// until the card list exists.
		if(!pjkDeckSystemData.isCardList()){
			return;
		}

		// キャンペーンテキスト
		setSellCampaignText();
		
		// カード情報を更新
		CompositeManager.setSelectedSellCard();

		// 売却ボタンのデフォ
		CompositeManager.setButtonActive("composite_sell_btn",false);

		// ダイアログ用データの初期化
		setCheckData(null);

		// 売却上限値の数値設定
		CompositeManager.setText("composite_sell_sales_value_max_text"," / 10");
		
		// ポップアップウィンドウのテキストを設定
		if(_popupObj!=null)
		{
			// テキストを設定
			CompositeTextManager.setPoplistText(_popupObj);

			// ソートの初期値はここで設定する
			SystemCompositeData _composite = SystemGlobalData.instance.composite;
			if(_composite!=null)
			{
				// The sort type saved by OnDisable is restored into both the popup and the list,
				// so the screen reopens with the same order.
				int select = _composite._data._sell_poplist_no;
				_popupObj.setStartSelection(select);
				_listObj.selectSortType(select);
			}
		}

		// 全選択、解除ボタンのデフォ
		CompositeManager.setButtonActive("composite_sell_all_select_btn",true);
		
		// ユーティリティボタンの操作方法を設定
		setUtilityBtnComp(JSONlink.TYPE.NONE);
		
		// 見出しテキストを設定
		_title_text = CompositeTextManager.getDictionaryMessage(CompositeTextManager.TitleSellKey);
		
		// The result screen sets this flag. When the screen is reached from there, the back
		// history is cleared and the back button is hidden, and the flag is reset so this happens
		// once.
		if(CompositeManager._result_back_no)
		{
			CompositeManager._result_back_no = false;

			CompositeBackRegister.clear();
			setBackButtonEnable(false);
		}
		else
		{
			setBackButtonEnable(true);
		}

		CompositeManager.setInAnimation(transform.parent.name);

		_initSetting = true;
	}

	
	void OnDisable()
	{
		// ソート順を保存
		if(_initSetting)
		{
			// The sort type is saved only after a full Initialize, so a screen disabled before it
			// loaded does not overwrite the saved choice.
			SystemCompositeData _composite = SystemGlobalData.instance.composite;
			if(_composite!=null)
			{
				_composite._data._sell_poplist_no = _listObj.getSortType();
				SystemGlobalData.save();
			}
		}
		
		_initSetting = false;
		_selectList.Clear();
		
		if(_listObj)
		{
			_listObj.Initialize();
		}
	}
	
	private void selectSell(GameObject _obj)
	{
		// An error count opens the error window and stops. No selection is handed on and the
		// screen is not left.
		if(CompositeManager.checkErrorNum(_select_num))
		{
			// エラー処理
			CompositeManager.setErrorWindow(CompositeManager.enmErrorType.err_num);
			return;
		}
		
		// カード情報を更新
		CompositeManager.resetSelectCard();
		foreach(pjkDeckDataCard _data in _selectList)
		{
			CompositeManager.addSelectCard(_data);
		}

		// The collider stays off while the confirm screen is up.
		// SceneSellConfirmManager.reachOutAnimationEnd turns it back on.
		setCameraCollider(false);

		_obj.SendMessage(_after_function_name);

		CompositeManager.setSellValue(_select_num,_select_money);
		
		// The confirm root is set here only to name the object being activated, then reset to
		// empty right after.
		JUMP_SCENE_NAME = "UI_composite_sell_confirm_Root";
		CompositeManager.setActive(JUMP_SCENE_NAME,true);
		CompositeManager.setInAnimation(JUMP_SCENE_NAME);
		JUMP_SCENE_NAME = string.Empty;
	}
	
	/// <summary>
	/// Rebuilds the selection from the card manager's sell list. It then updates the sell button,
	/// the all-select label, the count and money labels and their color, and plays the checkbox
	/// sound. For example, three checked cards priced 100, 200 and 300 give _select_num 3 and
	/// _select_money 600.
	/// </summary>
	public void setCheckData(UICheckbox _check_box)
	{
		// 選択されているアイテムだけを配列に持つ
		int _count = CompositeCardManager.getSellCardNum();
		_selectList.Clear();
		for(int i=0; i<_count; ++i)
		{
			pjkDeckDataCard _data = CompositeCardManager.getSellCardDataFromNo(i);
			if(_data!=null &&_data.check_flag)
			{
				pjkDeckDataCard _add = new pjkDeckDataCard();
				_add.copy(_data);
				_selectList.Add(_add);
			}
		}
		
		_select_num = _selectList.Count;

		// 売却数が0の時は売却ボタンを押せなくする
		CompositeManager.setButtonActive("composite_sell_btn",(_select_num==0)?false:true);
		
		// １枚以上のものが１枚でも選択されているか探す
		bool _is_all_select = getListChecked();
		
		string _btn_text = CompositeTextManager.getAllSelectBtnText(_is_all_select);
		CompositeManager.setText("composite_sell_all_select_btn/Label",_btn_text);
		
		// 売却数の数値設定
		UILabel _value = CompositeManager.getLabel("composite_sell_sales_value_text");
		_value.text = _select_num.ToString();
		
		// 売却額の数値設定
		UILabel _money_value = CompositeManager.getLabel("composite_sell_sales_value_money_text");
		// The total is reset before summing, so each call reflects only the current selection.
		_select_money = 0;
		foreach(pjkDeckDataCard _data in _selectList)
		{
			_select_money += _data.price;
		}
		_money_value.text = _select_money.ToString();
		
		// エラーならば数値の色をかえる
		if(CompositeManager.checkErrorNum(_select_num))
		{
			_value.color = Color.red;
			_money_value.color = Color.red;
		}
		else
		{
			_value.color = Color.white;
			_money_value.color = Color.white;
		}

		// SE再生
		playCheckBoxSE(_check_box);
	}

	/// <summary>
	/// Acts as a toggle. If any cell is checked, every cell is unchecked; if none is checked, every
	/// cell is checked. The card manager's flag is set for every cell, even one with no checkbox.
	/// setCheckData then recomputes the totals from those flags.
	/// </summary>
	private void setAllSelect(GameObject _obj)
	{
		// 全部を選択状態にする
		// 一枚でも選択されていなければ、すべてを選択状態にする
		// すべてが選択されているならば、すべてを非選択状態にする
		bool _is_all_select = getListChecked();
		foreach(CardComponentData cell in _cardCellList)
		{
			UICheckbox _checkBox = cell.GetComponentInChildren<UICheckbox>();
			if(_checkBox)
			{
				// updateMode is true only while isChecked is assigned here, and is set back to
				// false right after.
				cell.updateMode = true;
				_checkBox.isChecked = _is_all_select;
				cell.updateMode = false;
			}
				CompositeCardManager.setSellCheckFlag(cell.Data.user_card_id, _is_all_select);
		}

		setCheckData(null);
		_obj.SendMessage(_after_function_name);
	}

	/// <summary>
	/// Returns true only when no cached cell is checked, and stops at the first checked cell it
	/// finds. An empty cell list also returns true.
	/// </summary>
	private bool getListChecked()
	{
		// 一枚でも選択されているならチェックを外して戻る
		foreach(CardComponentData cell in _cardCellList)
		{
			if(cell.Data.check_flag)
				return false;
		}

		return true;			
	}
	
	/// <summary>
	/// Sets up the first tab button before the base end-of-animation handling runs.
	/// </summary>
	protected override void reachOutAnimationEnd ()
	{
		// タブボタンのアニメーション
		GameObject _tab = CompositeManager.getTargetObject("composite_sell_refine_01_btn");
		if(_tab)
		{
			CardComponentTabButton _tab_comp = _tab.GetComponent<CardComponentTabButton>();
			if(_tab_comp)
			{
				_tab_comp.setTabButton();
			}
		}
		
		base.reachOutAnimationEnd();
	}
}
