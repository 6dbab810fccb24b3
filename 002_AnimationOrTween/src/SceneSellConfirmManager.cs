/*
 * Runs the sell confirmation screen. It lays out one, up to three, or up to ten card images from
 * CompositeManager's selection, and shows the card count and coin total. A caution checkbox must
 * be ticked before OK is enabled when any card is rarity 3 or higher, has experience, or has
 * auto_flag set. On OK it writes each card id into the link parameters and moves to the result
 * screen. When the closing animation ends, it re-enables the sell screen's input, and hides that
 * screen as well if OK was pressed.
 */
using UnityEngine;
using Http = pjkHttpSystem.Http;

public class SceneSellConfirmManager : SceneCompositeBase
{
	public GameObject _select_card_single;		// 選択カード一列目の場合
	public GameObject _select_card_triple;		// 選択カード二列目の場合
	public GameObject _select_card_multi;		// 選択カード三列目の場合

	public UILabel _caution_text;				// 売却時の注意文字
	public UILabel _caution_info_text;			// 注意項目の文字

	public UICheckbox _check_box;				// チェックボックスクラス

	/// <summary>
	/// Set by selectSellOk and cleared in reachOutAnimationEnd, so the sell screen is hidden only
	/// after OK, not after a back or cancel.
	/// </summary>
	private bool _selectOkButton;

	// 注意文言ののY位置
	private float _caution_text_pos_down;		// チェックボックス非表示
	private float _caution_text_pos_up = 36f;	// チェックボックス表示

	void Update()
	{
		if(!_initSetting)
		{
			Initialize();
		}
	}
	
	void OnDisable()
	{
		_initSetting = false;
	}
	
	void Initialize()
	{
		if(!pjkDeckSystemData.isCardList()){
			return;
		}

		// One card uses the single layout. A count of 3 or less (including 0) uses the triple
		// layout, and anything larger uses the multi layout.
		int _sell_num = CompositeManager.getSellNum();
		
		string _card_img_name = string.Empty;
		
		//売却するカードの情報
		if(_sell_num==1)
		{
			CompositeManager.setActive(_select_card_single.name,true);
			CompositeManager.setActive(_select_card_triple.name,false);
			CompositeManager.setActive(_select_card_multi.name,false);
			
			pjkDeckDataCard _data = CompositeManager.getSelectData(0);
			if(_data!=null)
			{
				setCardTexture( "composite_sell_confirm_sellcard_single_img",_data.image,_data.image_ver);
				setRankIcon("composite_sell_confirm_sellcard_single_img",_data);
			}
		}
		else if(_sell_num<=3)
		{
			CompositeManager.setActive(_select_card_single.name,false);
			CompositeManager.setActive(_select_card_triple.name,true);
			CompositeManager.setActive(_select_card_multi.name,false);

			_card_img_name = "composite_sell_confirm_sellcard_triple_img_";
		}
		else
		{
			CompositeManager.setActive(_select_card_single.name,false);
			CompositeManager.setActive(_select_card_triple.name,false);
			CompositeManager.setActive(_select_card_multi.name,true);

			_card_img_name = "composite_sell_confirm_sellcard_img_";
		}
		
		if(_sell_num>1)
		{
			// Fills up to 10 slots named with a two-digit suffix; for example, i=3 gives "..._03".
			// Slots past _sell_num are hidden, so a count above 10 shows only the first 10.
			for(int i=0; i<10; ++i)
			{
				string _name = _card_img_name + i.ToString("D2");
				if(i<_sell_num)
				{
					pjkDeckDataCard _data = CompositeManager.getSelectData(i);
					if(_data!=null)
					{
						CompositeManager.setActive(_name,true);
						setCardTexture(_name,_data.image,_data.image_ver);
						setRankIcon(_name,_data);
					}
				}
				else 
				{
					CompositeManager.setActive(_name,false);
				}
			}
		}
		
		//売却数ラベル
		string _num = _sell_num.ToString();
		CompositeManager.setText( "composite_sell_confirm_sellsvalue_card_num_text",_num);
		
		//売却額ラベル
		int _money = CompositeManager.getSellMoney();
		string _coin = _money.ToString() + _coin_text;
		CompositeManager.setText("composite_sell_confirm_sellsvalue_value_text", _coin);

		// 売却カードのチェックボックス
		bool _is_rank = false;
		bool _is_leve = false;
		bool _is_autoflag = false;
		// Any single card meeting a rule raises that rule's flag. Null entries are skipped.
		for(int n=0; n<_sell_num; ++n)
		{
			pjkDeckDataCard _select_data = CompositeManager.getSelectData(n);
			if(_select_data==null)
				continue;
			
			if(_select_data.rarity>=3)
			{
				_is_rank = true;
			}
			
			if(_select_data.exp>0)
			{
				_is_leve = true;
			}

			if(_select_data.auto_flag)
			{
				_is_autoflag = true;
			}
		}
		
		//チェックボックスの表示非表示
		if(_is_rank==true || _is_leve==true || _is_autoflag==true)
		{
			CompositeManager.setActive("composite_sell_confirm_caution_checkbox_info_text",true);
			CompositeManager.setActive("composite_sell_confirm_caution_checkbox",true);
			// OK stays disabled and the checkbox starts unticked. setCheckBox enables OK only when
			// the box is ticked.
			CompositeManager.setButtonActive("composite_sell_confirm_ok_btn",false);
			
			UnityEngine.GameObject check_objdata = CompositeManager.getTargetObject("composite_sell_confirm_caution_checkbox");
			if(check_objdata != null)
			{
				UICheckbox check = check_objdata.GetComponent<UICheckbox>();
				if(check != null)
				{
					check.isChecked = false;
				}
			}
		}
		else
		{
			CompositeManager.setActive("composite_sell_confirm_caution_checkbox_info_text",false);
			CompositeManager.setActive("composite_sell_confirm_caution_checkbox",false);
			CompositeManager.setButtonActive("composite_sell_confirm_ok_btn",true);
		}
		
		// 注意文言の変更
		if(_caution_text)
		{
			_caution_text.text = CompositeTextManager.getAlertSellMessage();
			
			// カードデータに合わせ、y位置を変更
			float _cpy_y = (_is_rank||_is_leve||_is_autoflag) ? _caution_text_pos_up : _caution_text_pos_down;
			_caution_text.transform.localPosition = new Vector3(0f, _cpy_y, -2f);
		}
		if(_caution_info_text)
		{
			// Messages are joined with newlines in a fixed order: experience, rarity, auto flag.
			// For example, a card with experience and auto_flag gives message 01, a newline, then
			// message 03.
			string _info_text = string.Empty;
			if(_is_leve)
			{
				_info_text = CompositeTextManager.getAlertCommonMessage01();
			}
			
			if(_is_rank)
			{
				if(!string.IsNullOrEmpty(_info_text))
					_info_text += "\n";
				
				_info_text += CompositeTextManager.getAlertCommonMessage02();
			}

			if(_is_autoflag)
			{
				if(!string.IsNullOrEmpty(_info_text))
					_info_text += "\n";
				
				_info_text += CompositeTextManager.getAlertCommonMessage03();
			}
			_caution_info_text.text = _info_text;
		}
		
		// 戻れなくする
		_not_back_regist = true;
		
		// 初期化終了
		_initSetting = true;
	}
	
	private void setCardTexture(string name,string img_name,int version)
	{
		UISprite image = CompositeManager.getSprite(name,"card");
		CompositeManager.loadTexture(img_name,image,version);
	}
	
	private void selectSellOk( GameObject _obj )
	{
		// リンクにパラメータを設定していく
		utlUILink _link = _obj.GetComponent<utlUILink>();
		if(_link != null)
		{
			// 選ばれているカード情報を取得
			int sell_num = CompositeManager.getSelectNum();
			// Each card id is written under the list key plus an index, such as key + "[0]" for
			// the first card, before allClear runs.
			for(int i=0; i<sell_num; ++i)
			{
				pjkDeckDataCard _data = CompositeManager.getSelectData(i);
				string _key = _use_card_list_key;
				_key += "[" + i + "]";
				int id = _data.user_card_id;
				_link._link.setParam(_key,id.ToString());
			}
		}
		
		// ここまでやったらカード情報を全部解放
		allClear();
		
		// 結果画面へジャンプ
		_obj.SendMessage(_after_function_name);
		
		JUMP_SCENE_NAME = "UI_composite_sell_result_Root";
		
		// Records that OK was pressed, so reachOutAnimationEnd also hides the sell screen.
		_selectOkButton = true;
		string _voice_num = CompositeTextManager.getDictionaryMessage("snd_no");
		if(!string.IsNullOrEmpty(_voice_num))
		{
			// The sound number is parsed only when the dictionary entry is not empty.
			int _voice = int.Parse(_voice_num);
			SoundVoice.generate(_voice);
		}
	}
	
	private void setRankIcon(string name,pjkDeckDataCard data)
	{
		UISprite image = CompositeManager.getSprite(name,"rank_icon");
		string path = data.getRankImageName();
		// An empty rank image name hides the icon object, so a slot reused for another card does
		// not keep the old icon.
		if(path != string.Empty)
		{
			image.gameObject.active = true;
			image.spriteName = data.getRankImageName();
		}
		else
			image.gameObject.active = false;
	}
	
	private void setCheckBox(bool bFlag)
	{
		CompositeManager.setButtonActive("composite_sell_confirm_ok_btn",bFlag);

		playCheckBoxSE(_check_box);
	}
	
	/// <summary>
	/// Finds the sell screen by type, then turns its camera collider back on, which selectSell had
	/// turned off.
	/// </summary>
	protected override void reachOutAnimationEnd()
	{
		base.reachOutAnimationEnd ();
		
		// 再び押せるように当たり判定をオンに
		SceneCompositeSellManager _composite_sell = FindObjectOfType( typeof(SceneCompositeSellManager)) as SceneCompositeSellManager;
		if(_composite_sell)
		{
			BoxCollider _collider = CompositeManager.getCameraCollider(_composite_sell.gameObject);
			if(_collider)
			{
				_collider.enabled = true;
			}
		}
		
		if(_selectOkButton)
		{
			if(_composite_sell)
			{
				CompositeManager.setActive(_composite_sell.transform.parent.name,false);
			}
			_selectOkButton = false;
		}
	}
}
