/*
 * Confirmation screen for a composite. Once OnDisable has re-armed it, Update runs Initialize,
 * which shows the base card and the material cards from CompositeManager.SelectCheckList, plus the
 * coin cost against the current money. When a material looks valuable, Initialize also shows a
 * caution checkbox that keeps the OK button off. selectCompositeOK writes the base and material
 * user card ids into the OK button's link, clears the deck and composite data, and targets the
 * direct-composite screen. setAnimationTYPE locks input for in and out animations, and the
 * animation-end overrides release it.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class SceneCompositeConfirmManager : SceneCompositeBase
{
	public GameObject _select_card_single;
	public GameObject _select_card_triple;
	public GameObject _select_card_multi;
	public UILabel _caution_text;
	public UILabel _caution_info_text;
	public UICheckbox _check_box;

	bool		_selectOkButton = false;
	/// <summary>
	/// Set by OnDisable and cleared only at the end of a complete Initialize. While it is true,
	/// Update retries Initialize every frame, so an empty card list or selection leaves it pending.
	/// </summary>
	bool        _selectInitSetting = false;
	/// <summary>
	/// Y positions for the caution text: the upper one when a rarity, level or auto warning
	/// applies, the lower one otherwise.
	/// </summary>
	float _caution_text_pos_up = 60.0f;
	float _caution_text_pos_down = 24.0f;

	private void Update()
	{
		if (_selectInitSetting)
		{
			Initialize();
		}		
	}
		
	private void OnDisable() 
	{
		_selectInitSetting = true;
	}
	
	private void Initialize()
	{
		if (!pjkDeckSystemData.isCardList())
		{
			return;
		}

		//選択したカードを設定
		List<pjkDeckDataCard> selectCheckList = CompositeManager.SelectCheckList;
		
		int selectNum = selectCheckList.Count;
		
		// With nothing selected, the screen is left as it was.
		if(selectNum <= 0) {
			return;
		}
		
		string charaImgObjectName = string.Empty;
		//素材カードの表示準備
		if (selectNum == 1)
		{
			// The layout depends on the count: 1 uses the single slot, 2 or 3 the triple group,
			// and 4 or more the multi group. Only the single case fills its card here; the others
			// are filled by the numbered loop below.
			CompositeManager.setActive(_select_card_single.name, true);
			CompositeManager.setActive(_select_card_triple.name, false);
			CompositeManager.setActive(_select_card_multi.name, false);
			
			pjkDeckDataCard data = selectCheckList[0];
			if(data != null)
			{
				setCardTexture("composite_confirm_materialcard_single_img", data.image, data.image_ver);
				setRankIcon("composite_confirm_materialcard_single_img", data);
			}
		}
		else if (selectNum <= 3)
		{
			CompositeManager.setActive(_select_card_single.name, false);
			CompositeManager.setActive(_select_card_triple.name, true);
			CompositeManager.setActive(_select_card_multi.name, false);
			charaImgObjectName = "composite_confirm_materialcard_triple_img_";
		}
		else
		{
			CompositeManager.setActive(_select_card_single.name, false);
			CompositeManager.setActive(_select_card_triple.name, false);
			CompositeManager.setActive(_select_card_multi.name,  true);
			charaImgObjectName = "composite_confirm_materialcard_img_"; 
		}
		
		pjkDeckDataCard displayCarddata = CompositeManager.base_card;
		if (displayCarddata != null)
		{
			setCardTexture("composite_confirm_basecard_img", displayCarddata.image, displayCarddata.image_ver);
			setRankIcon("composite_confirm_basecard_img", displayCarddata);
		}

		if (selectNum > 1)
		{
			// Walks ten numbered slots with a two-digit suffix. With three cards, _triple_img_00
			// to _02 are filled and shown, and _03 to _09 are hidden.
			for (int i = 0; i < 10; i++)
			{
				string selectCharaName = charaImgObjectName + i.ToString("D2");
				Debug.Log("セットしに行くオブジェクト名   " + selectCharaName);
				
				if (i < selectNum)
				{
					pjkDeckDataCard data = selectCheckList[i];
						
					if(data != null)
					{
						CompositeManager.setActive(selectCharaName, true);
						setCardTexture(selectCharaName, data.image, data.image_ver);
						setRankIcon(selectCharaName, data);
					}
				}	
				else
				{
					CompositeManager.setActive(selectCharaName, false);
				}
			}
		}
		
		//合成コインの表示
		int compositeCoin = CompositeManager.getCompositeTotal(selectCheckList);
		string compositeCoinTxt = compositeCoin.ToString();
		CompositeManager.setText("composite_confirm_coin_num_text", compositeCoinTxt);
		
		//コイン所持数の表示
		int upperLimit = CompositeManager.getMoney();
		// The money is shown after a " / " separator, next to the cost from getCompositeTotal.
		string coinTxt = " / " + upperLimit.ToString();
		CompositeManager.setText("composite_confirm_coin_num_current_text", coinTxt);

		// 警告判定		
		bool bRarity = false;
		// A material raises a warning when its rarity is 3 or more, it has any exp, its auto_flag
		// is set, or its evolution_level is above 1.
		bool bLv = false;
		bool bReinion = false;
		bool bAuto = false;
		for(int i = 0; i < selectNum; ++i)
		{
			pjkDeckDataCard data = selectCheckList[i];
			if (data.rarity >= 3)
			{
				bRarity = true;
			}

			if (data.exp > 0)
			{
				bLv = true;
			}

			if (data.auto_flag)
			{
				bAuto = true;
			}

			if (data.evolution_level > 1)
			{
				bReinion = true;
			}
		}
		
		//  ================================================================================================================
		//	OKボタンの制御
		//  ================================================================================================================
		GameObject ok_button = CompositeManager.getTargetObject("composite_confirm_ok_btn");
		if(ok_button != null)
		{
			UIButtonMessage uibm = ok_button.GetComponent<UIButtonMessage>();
			if (uibm != null)
			{
				uibm.target = this.gameObject;
				uibm.functionName = "selectCompositeOK";
			}
		}
		
		// Any warning shows the caution checkbox unchecked and turns OK off. setCheckBox then
		// makes OK follow the checkbox.
		if (bRarity || bLv || bAuto || bReinion)
		{
			CompositeManager.setActive("composite_confirm_caution_checkbox_info_text", true);
			CompositeManager.setActive("composite_confirm_caution_checkbox", true);
			CompositeManager.setButtonActive("composite_confirm_ok_btn", false);
			
			GameObject check_button = CompositeManager.getTargetObject("composite_confirm_caution_checkbox");
			if (check_button != null)
			{
				UICheckbox check = check_button.GetComponent<UICheckbox>();
				if (check != null)
				{
					check.isChecked = false;
				}
			}
		}
		else
		{
			CompositeManager.setActive("composite_confirm_caution_checkbox_info_text", false);
			CompositeManager.setActive("composite_confirm_caution_checkbox", false);
			CompositeManager.setButtonActive("composite_confirm_ok_btn", true);
		}
		
		if(_caution_text)
		{
			_caution_text.text = CompositeTextManager.getAlertCompositeMessage();
			// An evolution warning on its own leaves the text in the lower position.
			float pos = (bRarity || bLv || bAuto) ? _caution_text_pos_up : _caution_text_pos_down;
			_caution_text.transform.localPosition = new Vector3(0.0f, pos, -2.0f);
		}
		
		if(_caution_info_text)
		{
			// Messages are joined with newlines in the order level, rarity, auto, evolution. For
			// example, level and auto warnings give message 01, a newline, then message 03.
			string text = string.Empty;
            if (bLv) {
                text = CompositeTextManager.getAlertCommonMessage01();
            }
            if (bRarity) {
                if (!string.IsNullOrEmpty(text)) {
                    text += "\n";
                }
                text += CompositeTextManager.getAlertCommonMessage02();
            }
            if (bAuto) {
                if (!string.IsNullOrEmpty(text)) {
                    text += "\n";
                }
                text += CompositeTextManager.getAlertCommonMessage03();
            }
            if (bReinion) {
                if (!string.IsNullOrEmpty(text)) {
                    text += "\n";
                }
                text += CompositeTextManager.getAlertCommonMessage04();
            }
			_caution_info_text.text = text;
		}
		// Keeps the confirm screen out of the back history when it is left.
		_not_back_regist = true;
		_selectInitSetting = false;
		
		CompositeManager.DeactiveObjectFromDictionary("nodisp_comfirm");
        
        // For an evolution, the OK button's link action becomes action_card_evolution and its
        // first parameter value is replaced.
        if(CompositeManager.IsEvolution())
        {
        	GameObject ok_button2 = GameObject.Find("composite_confirm_ok_btn");
        	utlUILink u_link = ok_button2.GetComponent<utlUILink>();
        	u_link._link.action = "action_card_evolution";
        	u_link._link.param_list[0].value = "15";
        }
	}

	public void setAnimationTYPE(utlVirtualAreaAnimation.TYPE type)
	{
		// IN and OUT take the input lock once through beginLock, while IDLE and ACTIVE leave it as
		// it is. The animation-end overrides release the lock.
		if (type == utlVirtualAreaAnimation.TYPE.IDLE)
		{
			return;
		}
		
		switch (type)
		{
		case utlVirtualAreaAnimation.TYPE.IN:
		case utlVirtualAreaAnimation.TYPE.OUT:
			beginLock();
			break;
		case utlVirtualAreaAnimation.TYPE.ACTIVE:
			break;
		}
	}
	
//  ================================================================================================================
//	Common
//  ================================================================================================================	
	private void setCardTexture(string name, string img_name, int version)
	{
		UISprite sprite = CompositeManager.getSprite(name, "card");
		CompositeManager.loadTexture(img_name, sprite, version);
	}

	private void setRankIcon(string name, pjkDeckDataCard data)
	{
		UISprite sprite = CompositeManager.getSprite(name, "rank_icon");
		string rank_image_name = data.getRankImageName();
		// An empty rank image name hides the rank icon.
		if (rank_image_name != string.Empty) {
			sprite.gameObject.active = true;
			sprite.spriteName = data.getRankImageName();
		} else {    
			sprite.gameObject.active = false;
		}
	}
	
	private void setCheckBox(bool bFlag)
	{
		CompositeManager.setButtonActive("composite_confirm_ok_btn", bFlag);
		playCheckBoxSE(_check_box);
	}

	private void selectCompositeOK(GameObject _obj)
	{
		List<pjkDeckDataCard> SelectCheckList = CompositeManager.SelectCheckList;
		
		utlUILink link = _obj.GetComponent<utlUILink>();
		if (link != null)
		{
			// An evolution sends only the first material, as user_card_id_material. Otherwise each
			// material goes under user_card_id_list[i]; for example, two materials give
			// user_card_id_list[0] and user_card_id_list[1].
			int num = SelectCheckList.Count;
			
			//合成対象
			pjkDeckDataCard data = CompositeManager.base_card;
			if(data != null)
			{
				int user_card_id = data.user_card_id;
				link._link.setParam(_user_card_Key, user_card_id.ToString());
			}

			//　進化だった場合は
			if(CompositeManager.IsEvolution())
			{
				pjkDeckDataCard status = SelectCheckList[0];
				int user_card_id = status.user_card_id;
				link._link.setParam("user_card_id_material", user_card_id.ToString());
			}
			else
			{
				//　進化以外だった
				for (int i = 0; i < num; ++i)
				{
					pjkDeckDataCard status = SelectCheckList[i];
					string key = _use_card_list_key + "[" + i + "]";
					int user_card_id = status.user_card_id;
					link._link.setParam(key, user_card_id.ToString());
				}
			}
		}
		
		// The ids are already copied into the link as strings, so clearing the deck and composite
		// data here leaves the request unchanged.
		allClear();
		
		_obj.SendMessage(_after_function_name);
		JUMP_SCENE_NAME = "UI_composite_direct_Root";
		// _selectOkButton tells reachOutAnimationEnd to also hide the composite screen's parent.
		_selectOkButton = true;
		_initSetting = false;
	}
	
//  ================================================================================================================
//	Animation
//  ================================================================================================================	
	protected override void reachInAnimationEnd()
	{
		// Only releases the lock, so the base version's title, sound flag and button-colour
		// handling does not run for this screen.
		endLock();
	}
	
	protected override void reachOutAnimationEnd()
	{
		// The base hand-off runs first. Then the composite screen's camera collider is turned back
		// on, which undoes a setCameraCollider(false) on that screen.
		base.reachOutAnimationEnd();

		SceneCompositeManager scm = FindObjectOfType(typeof(SceneCompositeManager)) as SceneCompositeManager;
		if (scm != null)
		{
			BoxCollider box = CompositeManager.getCameraCollider(scm.gameObject);
			if (box)
			{
				box.enabled = true;
			}
			
			if (_selectOkButton)
			{
				if (scm)
				{
					CompositeManager.setActive(scm.transform.parent.name, false);
				}
				_selectOkButton = false;
			}
		}

		// Releases the lock taken by setAnimationTYPE for the out animation.
		endLock();
	}
}
