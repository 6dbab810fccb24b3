/*
 * Shared behaviour for the composite screens. Each screen object sits under a parent whose name
 * identifies the scene and picks its target through JUMP_SCENE_NAME. The animation callbacks
 * perform the hand-off: they record the scene being left in CompositeBackRegister, hide its
 * parent, show the target and start the target's in animation. Input is locked while animations
 * play, either through the _isLock-guarded beginLock/endLock pair or directly in OutAnimeStart and
 * reachInAnimationEnd. Other helpers fill the campaign labels, rewire the shared back button, open
 * the card detail view and clear deck and composite data.
 */
using UnityEngine;

public class SceneCompositeBase : MonoBehaviour
{
	public UILabel _campaignText01;
	public UILabel _campaignText02;

	/// <summary>
	/// Subclasses use this flag to run their lazy Initialize once. OnDestroy resets it.
	/// </summary>
	protected bool _initSetting = false;
	/// <summary>
	/// Gates checkbox sound effects. It is set when the in animation ends and cleared when the out
	/// animation ends or the object is destroyed.
	/// </summary>
	protected bool _se_flag = false;
	
	/// <summary>
	/// When true, the next hand-off shows the target scene without starting its in animation. It is
	/// cleared after each hand-off.
	/// </summary>
	protected bool _anim_cancel = false;
	
	/// <summary>
	/// Records whether this object holds the input lock, so beginLock and endLock each reach
	/// SceneCommonRequest at most once per pair.
	/// </summary>
	protected bool _isLock = false;
	
	/// <summary>
	/// When true, the next out-animation end skips pushing this scene onto the back history, for
	/// example when leaving through the back button. It is reset after one use.
	/// </summary>
	protected bool _not_back_regist = false;

	private string _jump_scene_name = string.Empty;

	/// <summary>
	/// Method name sent with SendMessage to the clicked button object, so the button runs its own
	/// link handling.
	/// </summary>
	protected string _after_function_name = "ButtonLinkTrigger";

	protected string _title_text = string.Empty;

	/// <summary>
	/// Keys for link parameters. Subclasses append an index such as [0] to the list key.
	/// </summary>
	protected readonly string _use_card_list_key = "user_card_id_list";
	protected readonly string _user_card_Key = "user_card_id";
	protected readonly string _card_list_key = "card_id_list";
	protected readonly string _card_id_key = "card_id";	
	
	protected readonly string _card_detail_root_name = "UI_card_detail_Root";
	
	protected readonly string _coin_text = " DP";
	
	protected readonly string _utl_comp_text = "強化";
	protected readonly string _utl_sell_text = "売却";

	public string JUMP_SCENE_NAME
	{
		get { return _jump_scene_name; }
		set { _jump_scene_name = value; }
	}

	protected void beginLock()
	{
		if (!_isLock)
		{
			_isLock = true;
			SceneCommonRequest.lockEnableInput();
		}
	}

	protected void endLock()
	{
		if (_isLock)
		{
			_isLock = false;
			SceneCommonRequest.unlockEnableInput();
		}
	}	



//  ================================================================================================================
//	Common
//  ================================================================================================================	
	protected virtual void jumpCardDetail(GameObject _obj)
	{
		// Reads the card data from the parent of the clicked object and shows the card detail
		// root. It also turns off this screen's camera collider so the screen stops taking clicks.
		// The data and this scene are passed to SceneCardDetailManager, which can then call
		// setRetrun on the way back.
		GameObject selectCard   = _obj.transform.parent.gameObject;
		if (selectCard != null)
		{
			CardComponentData ccd = selectCard.GetComponent<CardComponentData>();
			if (ccd != null)
			{
				CompositeManager.setActive(_card_detail_root_name, true);
				setCameraCollider(false);
				_obj.SendMessage(_after_function_name);
				SceneCardDetailManager scdm = FindObjectOfType(typeof(SceneCardDetailManager)) as SceneCardDetailManager;
				if (scdm)
				{
					scdm.setData(ccd.Data, false);
					scdm.prev_scene = this;
				}
			}
		}
	}  
	
	/// <summary>
	/// Undoes jumpCardDetail: re-enables the camera collider and hides the detail root.
	/// </summary>
	public void setRetrun()
	{
		setCameraCollider(true);
		CompositeManager.setActive(_card_detail_root_name, false);
	}

	private void selectComposite(GameObject _obj)
	{
		_obj.SendMessage(_after_function_name);
		
		CompositeManager._reset_composite_top = true;
		// _anim_cancel makes the hand-off show the composite root without an in animation.
		_anim_cancel = true;
		JUMP_SCENE_NAME = "UI_composite_Root";
	}  

	private void selectSell(GameObject _obj)
	{
		_obj.SendMessage(_after_function_name);
		JUMP_SCENE_NAME = "UI_composite_sell_Root";
		// Unlike selectComposite, this path leaves _anim_cancel alone, so the sell screen plays
		// its in animation.
		CompositeManager._reset_composite_top = true;
	}

	protected virtual void setCompositeCampaignText()
	{
		setCampaignText(enmSecneType.Type_Compoiste);
	}
	
	protected virtual void setSellCampaignText()
	{
		setCampaignText(enmSecneType.Type_Sell);
	}
	
	protected virtual void setCampaignText(enmSecneType type)
	{
		// Both labels are required. Each label is shown, then hidden again if its text from
		// CompositeTextManager is null or empty, so callers can count the active labels
		// afterwards.
		if (_campaignText01 == null || _campaignText02 == null)
		{
			return;
		}

		CompositeManager.setActive(_campaignText01.gameObject.name, true);
		CompositeManager.setActive(_campaignText02.gameObject.name, true);
		
		if (_campaignText01 != null)
		{
			string s = string.Empty;
			// Any type other than Type_Compoiste reads the sell texts.
			if (type == enmSecneType.Type_Compoiste)
			{
				s = CompositeTextManager.getCompositeCampaignText01();
			}
			else
			{
				s = CompositeTextManager.getSellCampaignText01();
			}
			
			if (string.IsNullOrEmpty(s))
			{
				CompositeManager.setActive(_campaignText01.gameObject.name, false);
			}
			else
			{
				_campaignText01.text = s;
			}
		}
		if (_campaignText02 != null)
		{
			string s = string.Empty;
			if (type == enmSecneType.Type_Compoiste)
			{
				s = CompositeTextManager.getCompositeCampaignText02();
			}
			else
			{
				s = CompositeTextManager.getSellCampaignText02();
			}
			
			if (string.IsNullOrEmpty(s))
			{
				CompositeManager.setActive(_campaignText02.gameObject.name, false);
			}
			else
			{
				_campaignText02.text = s;
			}
		}
	}
	
	protected void setUtilityBtnComp(JSONlink.TYPE type)
	{  
	}
	
	protected void setUtilityBtnSell(JSONlink.TYPE type) 
	{
	}
	
	public enum enmSecneType
	{
		Type_Compoiste,
		Type_Sell,
	}

    /// <summary>
    /// Turns the scripts on the object named Button on or off. Afterwards it restores each
    /// utlUIButtonColor component to its earlier enabled state, so only the other scripts follow
    /// bFlag.
    /// </summary>
    protected void setBackButtonEnable(bool bFlag)
    {
		GameObject button = GameObject.Find("Button");
	    if (button != null)
	    {
	    	utlUIButtonColor[] colors = button.GetComponents<utlUIButtonColor>();
	    	if (colors == null)
	    	{
	    		return;
	    	}
	    	
	    	// The snapshot is taken before the loop below, which can change the enabled flag of
	    	// these components.
	    	bool[] enables = new bool[colors.Length];
	    	for (int i = 0; i < colors.Length; i++)
	    	{
	    		if (colors[i].enabled)
	    		{
	    			enables[i] = true;
	    		}
	    		else
	    		{
	    			enables[i] = false;
	    		}
	    	}
	    	
	    	MonoBehaviour[] scripts = button.GetComponents<MonoBehaviour>();
	    	foreach (MonoBehaviour script in scripts)
	    	{
	    		script.enabled = bFlag;
	    	}

	    	for (int i = 0; i < colors.Length; i++)
	    	{
	    		colors[i].enabled = enables[i];
	    	}
	    	
	    	// When enabling, the button's message is routed to this object's backScene and its
	    	// link is marked as a back link.
	    	if (bFlag)
	    	{
		    	UIButtonMessage uibm = button.GetComponent<UIButtonMessage>();
		    	if (uibm != null)
		    	{
		    		uibm.target = this.gameObject;
		    		uibm.functionName = "backScene";
		    	}
		    	
		    	utlUILink link = button.GetComponent<utlUILink>();
		    	if (link != null)
		    	{
		    		link._link.type = (int)JSONlink.TYPE.BACK;
		    	}
	    	}	    	
	    }
    }

	private void backScene(GameObject _obj)
	{
		// A popped name means there is an earlier composite screen to return to. Otherwise the
		// button falls back to ButtonLinkTrigger with an OPEN_ROOT link and fires it.
		string scene_name = CompositeBackRegister.popSceneRegist();
		if (!string.IsNullOrEmpty(scene_name))
		{
			// Keeps the screen being left from being pushed onto the history it was just popped
			// from.
			_not_back_regist = true;
			CompositeManager.setOutAnimation(this.gameObject.transform.parent.name);
			JUMP_SCENE_NAME = scene_name;
			// The composite root needs its card data set before it is shown.
			if (scene_name == "UI_composite_Root")
			{
				setCompositeSceneData();
			}
			
    		SystemPlaySE sy_se = _obj.GetComponent<SystemPlaySE>();
    		if (sy_se != null)
    		{
				sy_se.playSound();
			}
		}
		else
		{
	    	UIButtonMessage uibm = _obj.GetComponent<UIButtonMessage>();
	    	if (uibm != null)
	    	{
	    		uibm.target = null;
	    		uibm.functionName = "ButtonLinkTrigger";
	    	}
	    	
	    	utlUILink link = _obj.GetComponent<utlUILink>();
	    	if (link != null)
	    	{
	    		link._link.type = (int)(JSONlink.TYPE.OPEN_ROOT);
	    	}
	    	_obj.SendMessage(_after_function_name);
	    }
	}
	
	/// <summary>
	/// Clears _reset_composite_top, shows the composite root, and asks its SceneCompositeManager to
	/// refresh its card through setCard.
	/// </summary>
	protected void setCompositeSceneData()
	{
		CompositeManager._reset_composite_top = false;
		CompositeManager.setActive("UI_composite_Root", true);
		
		SceneCompositeManager scm = FindObjectOfType(typeof(SceneCompositeManager)) as SceneCompositeManager;
		if (scm)
		{
			scm.setCard();
		}
	}
	
	protected void setTitleText(string key)
	{
	    GameObject title_text = GameObject.Find("header_title_text");
		if (title_text != null)
		{
			UILabel txt = title_text.GetComponent<UILabel>();
			if (txt != null)
			{
				txt.text = CompositeTextManager.getDictionaryMessage(key);
			}
		}	
	}
	
	protected void allClear()
	{
		pjkDeckSystemData.clearCardList();
		pjkDeckSystemData.clearSkillList();
		CompositeManager.Clear();
       	CompositeCardManager.Clear();
	}

//  ================================================================================================================
//	Animation
//  ================================================================================================================	
	protected virtual void OnDestroy()
	{
		_initSetting = false;
		_se_flag = false;
	}
	
	protected virtual void OutAnimeStart()
	{
		// Locks input directly rather than through beginLock, so the unlock in reachInAnimationEnd
		// is what releases it. The button colour effects are also turned off for the duration.
		SceneCommonRequest.lockEnableInput();
		GameObject button = GameObject.Find("Button");
		if (button == null) 
		{
			return;
		}
    	utlUIButtonColor[] colors = button.GetComponents<utlUIButtonColor>();
    	if (colors == null)
    	{
    		return;
    	}		
    	for (int i = 0; i < colors.Length; i++)
    	{
    		colors[i].enabled = false;
    	}
	}

	protected virtual void reachInAnimationEnd()
	{
		_se_flag = true;
		GameObject utility_button = GameObject.Find("utility_button");
		if (utility_button)
		{
			BoxCollider box = utility_button.GetComponent<BoxCollider>();
			if (box != null)
			{
				box.enabled = true;
			}
		}

		// The title is written only when a subclass has set _title_text, as the auto screen does
		// in its Initialize.
		if (!string.IsNullOrEmpty(_title_text))
		{
			GameObject title_text = GameObject.Find("header_title_text");
			if (title_text != null)
			{
				UILabel txt = title_text.GetComponent<UILabel>();
				if (txt != null)
				{
					txt.text = _title_text;
				}
			}
		}	
		
		SceneCommonRequest.unlockEnableInput();
		GameObject button = GameObject.Find("Button");
		if (button == null) 
		{
			return;
		}
    	utlUIButtonColor[] colors = button.GetComponents<utlUIButtonColor>();
    	if (colors == null)
    	{
    		return;
    	}
    	
    	UIButtonMessage uibm = button.GetComponent<UIButtonMessage>();
    	if (uibm == null)
    	{
    		return;
    	}
    	
    	// Colours come back only when the button's UIButtonMessage is enabled, so a back button
    	// turned off by setBackButtonEnable(false) keeps its colours off.
    	for (int i = 0; i < colors.Length; i++)
    	{
    		if (uibm.enabled)
    		{
    			colors[i].enabled = true;
    		}
    	}
	}
	
	protected virtual void reachOutAnimationEnd()
	{
		// Hand-off order: record this scene for back navigation unless suppressed, hide this
		// scene's parent, then show the target and animate it in unless _anim_cancel is set.
		// Example: with JUMP_SCENE_NAME "UI_composite_Root" and no cancel, this parent is pushed
		// and hidden, and the composite root is shown and animated in. The flags and the jump name
		// are then reset.
		_se_flag = false;
		if (!_not_back_regist)
		{
			CompositeBackRegister.pushCurrentSceneRegist(this.gameObject.transform.parent.name);
		}
		_not_back_regist = false;
		CompositeManager.setActive(this.gameObject.transform.parent.name, false);
		if (!string.IsNullOrEmpty(_jump_scene_name))
		{
			CompositeManager.setActive(_jump_scene_name, true);
			if (!_anim_cancel)
			{
				CompositeManager.setInAnimation(_jump_scene_name);
			}
			_anim_cancel = false;
			_jump_scene_name = string.Empty;
		}
	}
	
	/// <summary>
	/// Split form of reachOutAnimationEnd. It records history and shows the target, but keeps this
	/// scene shown and keeps the jump name. nextSceneAnimeStart can then start the in animation,
	/// and outAnimeEndSceneFalse must come last because it hides this scene and clears the name.
	/// </summary>
	protected void outAnimeEnd()
	{
		_se_flag = false;
		if (!_not_back_regist)
		{
			CompositeBackRegister.pushCurrentSceneRegist(this.gameObject.transform.parent.name);
		}
		_not_back_regist = false;
		if (!string.IsNullOrEmpty(_jump_scene_name))
		{
			CompositeManager.setActive(_jump_scene_name, true);
		}
	}
	
	/**  親Prefabから直接呼び出すためにPublicにしておく */
	public void nextSceneAnimeStart()
	{
		// Does nothing once outAnimeEndSceneFalse or a full hand-off has cleared the jump name.
		if (!string.IsNullOrEmpty(_jump_scene_name))
		{
			if (!_anim_cancel)
			{
				CompositeManager.setInAnimation(_jump_scene_name);
			}
			_anim_cancel = false;
		}
	}

	public void outAnimeEndSceneFalse()
	{
		CompositeManager.setActive(this.gameObject.transform.parent.name, false);
		_jump_scene_name = string.Empty;
	}

	protected void setCameraCollider(bool bFlag)
	{
		// The collider is looked up for this screen's object. When none is found, nothing changes.
		BoxCollider box = CompositeManager.getCameraCollider(this.gameObject);
		if (box)
		{
			box.enabled = bFlag;
		}
	}
	
	protected void playCheckBoxSE(UICheckbox _check_box)
	{
		// Before the in animation ends, or after the out animation ends, checkbox changes stay
		// silent.
		if (_se_flag && _check_box != null)
		{
    		SystemPlaySE sy_se = _check_box.gameObject.GetComponent<SystemPlaySE>();
    		if (sy_se)
    		{
    			sy_se.playSound();
    		}
    	}
	}
}
