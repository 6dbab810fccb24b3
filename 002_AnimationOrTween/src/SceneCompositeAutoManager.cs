/*
 * Drives the automatic-composite screen. Update waits until no scene request is loading, then runs
 * Initialize once per enable to fill the base-card cell, load the checkbox options, place the
 * checkbox rows under the campaign labels and set up the back button. The button handlers choose
 * the next scene through JUMP_SCENE_NAME. selectAuto arms _waitAutoSetting so that a later Update
 * can check the selection count and start the out animation back to the composite root.
 * reachOutAnimationEnd saves the checkbox choices before the base class hides the scene.
 */
using UnityEngine;

public class SceneCompositeAutoManager : SceneCompositeBase
{
	private bool _waitAutoSetting;

	private void Start()
	{
	}

	private void Update()
	{
	    // Nothing runs during a load, so neither initialization nor the auto-select follow-up can
	    // start mid-load.
	    if (SceneCommonRequest._isLoading) { return; }

		// Initialize leaves _initSetting false when the card list or the base card is missing, so
		// it is retried every frame until both exist.
		if (!_initSetting)
		{
			Initialize();
		}

		// The flag is armed by selectAuto and acts once CompositeManager.SelectedAuto reads true.
		// It is cleared before the count check, so an empty selection is not retried on later
		// frames.
		if (_waitAutoSetting && CompositeManager.SelectedAuto)
		{
			_waitAutoSetting = false;
			
			// 選択報酬未設定だった場合、アウトアニメーションから復帰
			if(!checkSelectCardNum(false)) {
				return;
			}
				
			CompositeManager.setOutAnimation(this.gameObject.transform.parent.name);
			setCompositeSceneData();
		}
	}
	
	private void OnDisable() 
	{
		// Forces a full Initialize the next time this screen is enabled.
		_initSetting = false;
	}
	
	private void Initialize()
	{
		if (!pjkDeckSystemData.isCardList())
		{
			return;
		}
		
		if (!CompositeManager.isSelectedBeseCard())
		{
			return;
		}

		setCompositeCampaignText();

		//選択したカードを設定
		GameObject composite_auto_basecard_cell = CompositeManager.getTargetObject("composite_auto_basecard_cell");
		if (composite_auto_basecard_cell)
		{
			CardComponentData ccd = composite_auto_basecard_cell.GetComponent<CardComponentData>();
			if (ccd)
			{
				ccd.Data = CompositeManager.base_card;
			}
		}
		
		CardComponentCheckBox ccc = gameObject.GetComponent<CardComponentCheckBox>();
		if (ccc != null)
		{
			ccc.loadCheckParam();
		}
		
		// Must run after setCompositeCampaignText, because it counts the campaign labels that call
		// left active.
		setCheckBoxPosition();
		
		setUtilityBtnSell(JSONlink.TYPE.NONE);

		_title_text = CompositeTextManager.getDictionaryMessage(CompositeTextManager.TitleCompositeAutoKey);

		// A pending _result_back_no is consumed here: the back history is cleared and the back
		// button is disabled. Otherwise the back button is re-armed to call backScene.
		if (CompositeManager._result_back_no) {
			CompositeManager._result_back_no = false;
			CompositeBackRegister.clear();
			setBackButtonEnable(false);
	    } else {
			setBackButtonEnable(true);
		}

		_initSetting = true;
	}

	/// <summary>
	/// Counts the active campaign labels (0 to 2) and moves the checkbox rows below them. Example:
	/// one label on a non-metal card puts rare/skill at y -98 and auto/lv at -160, and leaves
	/// strong/attribute where they were. For a metal-gear card, rare and skill are hidden and only
	/// the whole group moves; with two labels the group stays where it is.
	/// </summary>
	private void setCheckBoxPosition()
	{
		int campaign_num = 0;
		if (_campaignText01 != null && _campaignText01.gameObject.active) { campaign_num++;}
		if (_campaignText02 != null && _campaignText02.gameObject.active) { campaign_num++;}
		
		// 金属装備選択中である
		if (CompositeManager.base_card.isMetalGear())
		{
			CompositeManager.setActive("composite_auto_checkbox_rare", false);
			CompositeManager.setActive("composite_auto_checkbox_skill", false);
			 
			if (campaign_num == 0)
			{
				setPositionY("composite_auto_checkbox", 23.0f);
			}
			else if (campaign_num == 1)
			{
				setPositionY("composite_auto_checkbox", 5.0f);
			}
		}
		else
		{
			CompositeManager.setActive("composite_auto_checkbox_rare", true);
			CompositeManager.setActive("composite_auto_checkbox_skill", true);
			
			if (campaign_num == 1)
			{
				setPositionY("composite_auto_checkbox_rare", -98.0f);
				setPositionY("composite_auto_checkbox_skill", -98.0f);
				setPositionY("composite_auto_checkbox_auto", -160.0f);
				setPositionY("composite_auto_checkbox_lv", -160.0f);
			}
			else if (campaign_num == 2)
			{
				setPositionY("composite_auto_checkbox_rare", -128.0f);
				setPositionY("composite_auto_checkbox_skill",-128.0f);
				setPositionY("composite_auto_checkbox_auto", -180.0f);
				setPositionY("composite_auto_checkbox_lv", -180.0f);
				setPositionY("composite_auto_checkbox_strong", -234.0f);
				setPositionY("composite_auto_checkbox_attribute", -234.0f);
			}
			else
			{
				setPositionY("composite_auto_checkbox_rare", -80.0f);
				setPositionY("composite_auto_checkbox_skill",-80.0f);
				setPositionY("composite_auto_checkbox_auto", -150.0f);
				setPositionY("composite_auto_checkbox_lv", -150.0f);
				setPositionY("composite_auto_checkbox_strong", -220.0f);
				setPositionY("composite_auto_checkbox_attribute", -220.0f);
			}
		}
	}

	/// <summary>
	/// Changes only the local y. A name with no matching object is skipped.
	/// </summary>
	private void setPositionY(string name , float y_pos)
	{
		GameObject obj = CompositeManager.getTargetObject(name);
		if (obj != null)
		{
			Vector3 pos = obj.transform.localPosition;
			pos.y = y_pos;
			obj.transform.localPosition = pos;
		}
	}
	
//  ================================================================================================================
//	Common
//  ================================================================================================================	
	private void selectAuto(GameObject _obj)
	{
		// The checkbox options for the clicked object are sent before the button message fires.
		// SelectedAuto is then reset and _waitAutoSetting armed, so Update finishes the hand-off.
		CardComponentCheckBox ccc = gameObject.GetComponent<CardComponentCheckBox>();
		if (ccc != null)
		{
			ccc.sendCheckParam(_obj);
		}
		
		_obj.SendMessage(_after_function_name);
		JUMP_SCENE_NAME = "UI_composite_Root";
		
		CompositeManager.SelectedAuto = false;
		_waitAutoSetting = true;
	}
	
	private void selectBaseCard(GameObject _obj)
	{
		_obj.SendMessage(_after_function_name);
		JUMP_SCENE_NAME = "UI_composite_select_Root";
	}  
	
	/// <summary>
	/// Moves to the manual screen only when CompositeCardManager reports at least one selected
	/// card. Otherwise checkSelectCardNum has already shown the error window.
	/// </summary>
	private void seleceSelf(GameObject _obj)
	{
		// 選択報酬未設定だった場合、処理を終了
		if(!checkSelectCardNum(true)) {
			return;
		}
		
		_obj.SendMessage(_after_function_name);
		JUMP_SCENE_NAME = "UI_composite_manual_Root";
	}  
	
	private void OnCheckBox(bool bFlag)
	{
		// _se_flag is true only between the end of the in animation and the end of the out
		// animation, so checkbox changes outside that window make no sound.
		if (_se_flag)
		{
			CardComponentCheckBox ccc = gameObject.GetComponent<CardComponentCheckBox>();
			if (ccc != null)
			{
				ccc.playSE();
			}
		}
	}

	/// <summary>
	/// 選択カードの数を調べる。
	/// </summary>
	/// <param name="bFlag">
	/// true:手動合成, false:一括合成
	/// </param>
	/// <returns>合成する場合はtrue</returns>
	private bool checkSelectCardNum(bool bFlag) {
		// A count of zero or below opens the err_select_none window and returns false.
		int cardNum = 0;
		if(bFlag) {
			cardNum = CompositeCardManager.getSelectCardNum();
		}else {
			cardNum = CompositeManager.getSelectNum();
		}

		//選択数チェック
		if(cardNum <= 0)
		{
			CompositeManager.setErrorWindow(CompositeManager.enmErrorType.err_select_none);
			return false;
		}
		return true;
	}

//  ================================================================================================================
//	Animation
//  ================================================================================================================	
	protected override void reachOutAnimationEnd()
	{
		// The options are saved before base.reachOutAnimationEnd hides this scene's parent.
		CardComponentCheckBox ccc = gameObject.GetComponent<CardComponentCheckBox>();
		if (ccc != null)
		{
			// 選択したオプションを記録しておく
			ccc.saveCheckParam();
		}

		base.reachOutAnimationEnd();
	}

	/**  親Prefabから直接呼び出すためにPublicにしておく */
	public void inAnime() { }
}
