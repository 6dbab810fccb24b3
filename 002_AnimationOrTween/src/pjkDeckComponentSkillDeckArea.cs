/*
 * Builds the four skill slots shown for the gear card of the deck area's current deck, and holds
 * the skill-id list those slots edit. A reposition request makes the next Update destroy the old
 * slot objects and, on a clone request, re-read the deck from the deck area. It then instantiates
 * one prefab copy per slot, chosen from the card's slot info, the card level and the stored skill
 * id. replaceSkill swaps ids in that working deck, marks a slot for an effect highlight and
 * requests a rebuild, and the highlight is applied to the new chips once the rebuild finishes.
 * Each frame, child scripts and colliders are switched off while the deck panel sits left of -400.
 */
using UnityEngine;

public class pjkDeckComponentSkillDeckArea : MonoBehaviour {
    public GameObject _normalSkillPrefabs;
    public GameObject _errorSkillPrefabs;
    public GameObject _lockSkillPrefabs;
    public GameObject _notSkillPrefabs;
    public GameObject _dragSkillPrefabs;
    public pjkDeckComponentDeckArea _deckArea;
    public pjkDeckComponentSkillListArea _listArea;
    public UIPanel _drag_dummy_skill_panel;
    /// <summary>
    /// Starts true so the first Update builds the slots even before Start runs.
    /// </summary>
    public bool _repositionNow = true;
		
	/// <summary>
	/// With the defaults, the four slots sit at y 140, 60, -60 and -140, top to bottom; see the
	/// array built in repositionSkillObject.
	/// </summary>
	public float _height_space_near = 60f;
	public float _height_space_far = 140f;

	/// <summary>
	/// Working deck read by getGearSkill and replaceSkill; only createCloneMetalGear replaces it.
	/// </summary>
	private pjkDeckDataDeck _cloneDeck = new pjkDeckDataDeck();
	/// <summary>
	/// Consumed by createCloneMetalGear, so the working deck is re-read once per setCreateClone; a
	/// plain setReposition rebuilds from the edited working deck and keeps replaceSkill's changes.
	/// </summary>
	private bool _recreateClone = false;
    private enum enmEffectMode {
        EffectMode_None,
        EffectMode_Front,
        EffectMode_Back,
    }
    private enmEffectMode _eEffectMode = enmEffectMode.EffectMode_None;
    /// <summary>
    /// Index of the slot waiting for an effect highlight; -1 means none is pending.
    /// </summary>
    private int effectChipNo = -1;

    /// <summary>
    /// Slots 0 and 1 map to the front effect, and 2 and 3 to the back. Any other value, including
    /// -1, changes only the index and leaves the previous mode in place.
    /// </summary>
    private void setEffectNo(int no) {
        effectChipNo = no;
        switch (no)
        {
            case 0:
            case 1:
                _eEffectMode = enmEffectMode.EffectMode_Front;
                break;
            case 2:
            case 3:
                _eEffectMode = enmEffectMode.EffectMode_Back;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs right after the slots are rebuilt, so the chips found are the new ones, taken in child
    /// order. For example, a pending index 3 in Back mode gives the fourth slot chip the back
    /// effect and card chips 4 to 7 the back card mode.
    /// </summary>
    private void effectSkillChipSet() {
        if (effectChipNo < 0) {
            return;
        }
        if (_deckArea == null) {
            return;
        }
        pjkDeckComponentSkillSelect[] _skillChips_array = this.gameObject.GetComponentsInChildren<pjkDeckComponentSkillSelect>();
        if (_skillChips_array != null) {
            if (effectChipNo < _skillChips_array.Length) {
                switch (_eEffectMode) {
                    case enmEffectMode.EffectMode_Front:
                        _skillChips_array[effectChipNo].setSkillSelectMode(pjkDeckComponentSkillSelect.enmSelectMode.SkillSelect_SkillEffectFront);
                        break;
                    case enmEffectMode.EffectMode_Back:
                        _skillChips_array[effectChipNo].setSkillSelectMode(pjkDeckComponentSkillSelect.enmSelectMode.SkillSelect_SkillEffectBack);
                        break;
                }
            }
        }
        pjkDeckComponentSelect[] _cardChips_array = _deckArea.gameObject.GetComponentsInChildren<pjkDeckComponentSelect>();
        if (_cardChips_array != null) {
            switch (_eEffectMode) {
                case enmEffectMode.EffectMode_Front:
                    for (int i = 0; i < 4; i++) {
                        _cardChips_array[i].setCardSelectMode(pjkDeckComponentSelect.enmSelectMode.CardSelect_SkillFront);
                    }
                    break;
                case enmEffectMode.EffectMode_Back:
                    for (int i = 4; i < 8; i++) {
                        _cardChips_array[i].setCardSelectMode(pjkDeckComponentSelect.enmSelectMode.CardSelect_SkillBack);
                    }
                    break;
            }
        }
        // Clears the pending index so each replaceSkill produces one highlight.
        setEffectNo(-1);
    }

    /// <summary>
    /// Hides the template objects so only instantiated copies are visible; the copies are
    /// re-activated right after instantiation.
    /// </summary>
    void OnEnable() {
        if (_normalSkillPrefabs != null) {
            _normalSkillPrefabs.SetActiveRecursively(false);
        }
        if (_errorSkillPrefabs != null) {
            _errorSkillPrefabs.SetActiveRecursively(false);
        }
        if (_lockSkillPrefabs != null) {
            _lockSkillPrefabs.SetActiveRecursively(false);
        }
        if (_notSkillPrefabs != null) {
            _notSkillPrefabs.SetActiveRecursively(false);
        }
        if (_dragSkillPrefabs != null) {
            _dragSkillPrefabs.SetActiveRecursively(false);
        }
    }

	void Start () {
        setCreateClone();
		setReposition();
	}

	void Update () {
		// Rebuilding first lets updateObjectEnable see the new slot objects in the same frame.
		repositionDeck();
        updateObjectEnable();
	}
    void updateObjectEnable() {
        // The slide position is read from this object's grandparent, the deck panel.
        GameObject _btn = this.gameObject.transform.parent.gameObject;
        bool _isOut = _btn.transform.parent.localPosition.x <= -400f;//deck panel
        for (int i = 0; i < this.gameObject.transform.GetChildCount(); ++i ) {
            GameObject child = this.gameObject.transform.GetChild(i).gameObject;
            MonoBehaviour[] _childScript = child.GetComponents<MonoBehaviour>();
            BoxCollider _childBox = child.GetComponent<BoxCollider>();
            // When disabling, the loop stops at the first script that is already off, and when
            // enabling, at the first one already on. The collider is set every frame regardless.
            if (_isOut) {
                foreach (MonoBehaviour s in _childScript) {
                    if (s.enabled == false) {
                        break;
                    }
                    s.enabled = false;
                }
                if (_childBox != null) {
                    _childBox.enabled = false;
                }
            } else {
                foreach (MonoBehaviour s in _childScript) {
                    if (s.enabled == true) {
                        break;
                    }
                    s.enabled = true;
                }
                if (_childBox != null) {
                    _childBox.enabled = true;
                }
            }
        }
    }

    public void setReposition() {
        _repositionNow = true;
    }

	public void setCreateClone() {
		_recreateClone = true;
        setReposition();
	}
	
	/// <summary>
	/// Returns null and leaves the working deck as it is when no clone request is pending.
	/// Otherwise it clears the request and stores the deck area's current deck, or null when there
	/// is no deck area.
	/// </summary>
	public pjkDeckDataDeck createCloneMetalGear()
	{
		if(!_recreateClone)
		{
			return null;		
		}
		
		_recreateClone = false;
		
		_cloneDeck = null;
		
		if(_deckArea==null)
		{
			return _cloneDeck;
		}
		
		_cloneDeck = _deckArea.getUseDeck();
		
		return _cloneDeck;
	}
	
	public pjkDeckDataDeck getCloneDeck ()
	{
		return _cloneDeck;
	}
	
	public bool isEnabledMetalGear ()
	{	
		if(_deckArea==null)
		{
			return false;		
		}
		
		pjkDeckDataDeck deck = _deckArea.getUseDeck();
		if(deck==null)
		{
			return false;
		}
		
		int cardId = deck.getMetalGearId();
		// A gear card is present when the deck's gear id is zero or more.
		return (cardId>=0) ? true : false;
	}
	
	public pjkDeckDataCard getMetalGearCardData ()
	{	
		if(_deckArea==null)
		{
			return null;		
		}
		
		pjkDeckDataDeck deck = _deckArea.getUseDeck();
		if(deck==null)
		{
			return null;
		}
		
		int cardId = deck.getMetalGearId();
		return pjkDeckSystemData.getCardData(cardId);
	}
	
	/// <summary>
	/// Returns -1 when there is no working deck or the index is past the list; callers treat a
	/// negative id as an empty slot.
	/// </summary>
	private int getGearSkill (int no)
	{
		pjkDeckDataDeck deck = getCloneDeck();
		if(deck==null)
		{
			return -1;	
		}
		if(no>=deck.user_skill_id_list.Length)
		{
			return -1;		
		}
		return deck.user_skill_id_list[no];
	}

	private void endReposition ()
	{
		_repositionNow = false;
		return;
	}

	private bool isReposition ()
	{
		return _repositionNow;
	}
	
	/// <summary>
	/// Inactive children are included so slot objects from the last build are destroyed even while hidden.
	/// </summary>
	private void destoryDeckSkillObject ()
	{
		pjkDeckCardGearSkill[] _eul = gameObject.GetComponentsInChildren<pjkDeckCardGearSkill>(true);
		for(int i=0;i<_eul.Length;++i)
		{
			// DestroyImmediate removes the old slots at once, so the same-frame rebuild and
			// effectSkillChipSet's index lookup count only the new children.
			DestroyImmediate(_eul[i].gameObject);
		}
	}

	/// <summary>
	/// Chooses each slot's object as follows. An opened_level of -1, or a slot past slot_info_list,
	/// gives the not-available object. A card level below opened_level gives the lock object; for
	/// example, level 5 against opened_level 10 shows a lock labelled "Lv 10". Otherwise a negative
	/// skill id gives the empty object and any other id gives the normal skill object.
	/// </summary>
	private void repositionSkillObject (GameObject emptyObj, GameObject skillObj, GameObject lockObj, GameObject notObj)
	{
		pjkDeckDataCard card = getMetalGearCardData();
        pjkDeckDataDeck deck = getCloneDeck();
        if (deck == null || card == null || notObj == null || emptyObj == null) {
			return;
		}
		
		// Y offsets indexed by slot number k.
		float[] _sa = new float[]{_height_space_far, _height_space_near, -this._height_space_near,-_height_space_far};
		for(int k=0;k<4;++k)
		{
			int no = getGearSkill(k);
			bool _isLock = false;
			GameObject _o = null;
			if (k < card.slot_info_list.Length)
			{
				pjkDeckDataCard.slot_info _slot = card.slot_info_list[k];

				if (_slot.opened_level == -1) {
					_o = Instantiate(notObj) as GameObject;
					_isLock = true;
				}
				else if (card.level < _slot.opened_level) {
					_o = Instantiate(lockObj) as GameObject;
					// The copy is activated before searching for the label, because the template
					// was deactivated and GetComponentInChildren skips inactive objects.
					_o.SetActiveRecursively(true);
					_isLock = true;
					UILabel label = _o.GetComponentInChildren<UILabel>();
					if (label != null)
					{
						label.text = "Lv "+ _slot.opened_level;
					}
				}
				else if (no < 0) {
					_o = Instantiate(emptyObj) as GameObject;
				}
				else {
					_o = Instantiate(skillObj) as GameObject;
				}
			}
			else {
				_o = Instantiate(notObj) as GameObject;
				_isLock = true;
			}
			if(_o==null)
			{
				continue;
			}
			_o.SetActiveRecursively(true);
			_o.transform.parent = gameObject.transform;
			// Prefixes the slot index, so slot 2 becomes "2_" followed by the copy's name.
			_o.name = k + "_" + _o.name;
			_o.transform.localPosition = new Vector3(0,_sa[k],0);
			_o.transform.localRotation = Quaternion.identity;
			_o.transform.localScale = Vector3.one;
			
			pjkDeckCardGearSkill _skill = _o.GetComponent<pjkDeckCardGearSkill>();
			// Objects without a gear-skill component stay shown but get no skill data.
			if(_skill==null)
			{
				continue;
			}
			if(no>=0)
			{
                pjkDeckDataSkill skill = pjkDeckSystemData.getSkillData(no);
				_skill.data.copy(skill);
			}else
			{
				// Any negative id, including one in a locked slot, becomes -(k+1), so slot 2 gets
				// -3 in both the object and the working deck. Each empty slot then has a distinct
				// id that replaceSkill can find by value.
				_skill.data.user_skill_id = -(k + 1);
				deck.user_skill_id_list[k] = -(k + 1);
			}
			_skill.setLock(_isLock);
			// Runs the copy's Update methods at once so it shows the new data in this frame.
			_o.SendMessage("Update");
		}
	}
	
	public void repositionDeck () {
		if(!isReposition())
		{
			return;
		}
		// The request is consumed before any early return. A deck without a gear card, or with
		// missing prefabs, therefore leaves the area empty until the next request.
		endReposition();

        destoryDeckSkillObject();

		if(!isEnabledMetalGear())
		{
			return;
		}
		
		GameObject _emptyObj = _errorSkillPrefabs;
		GameObject _skillObj = _normalSkillPrefabs;
		GameObject _lockObj = _lockSkillPrefabs;
		GameObject _notObj = _notSkillPrefabs;
		
		if(_emptyObj == null || _skillObj == null) {
			return;
		}
		
		if(_lockObj == null || _notObj == null) {
			return;
		}
		
		// Re-reads the working deck, if a clone was requested, before the slots read it through
		// getGearSkill.
		createCloneMetalGear();

		repositionSkillObject(_emptyObj, _skillObj, _lockObj, _notObj);
        effectSkillChipSet();

	}

	/// <summary>
	/// Swaps srcNo and dstNo in the working deck. For example, with [5, -2, 7, -4] and the call (7,
	/// 5), slot 0 turns 5 into 7, then slot 2, which held 7, gets 5, giving [7, -2, 5, -4] and a
	/// back highlight on slot 2. If srcNo is absent, only a slot holding dstNo is changed. If dstNo
	/// is absent, only the first write happens.
	/// </summary>
	public void replaceSkill(int dstNo, int srcNo){
		pjkDeckDataDeck deck = getCloneDeck();
		if(deck==null)
		{
			return;
		}
		
		bool _update = false;
        int _src = -1;
        int i = 0;
        for (i = 0; i < deck.user_skill_id_list.Length; i++)
        {
            if (deck.user_skill_id_list[i] == srcNo)
            {
                deck.user_skill_id_list[i] = dstNo;
                _src = i;
                _update = true;
                break;
            }
        }
		for(i=0;i<deck.user_skill_id_list.Length;++i)
		{
			if(deck.user_skill_id_list[i]!=dstNo)
			{
				continue;
			}
			if(i==_src)
			{
				continue;	
			}
			deck.user_skill_id_list[i] = srcNo;
			_update = true;
            // A srcNo of zero or more is a real skill, so the slot it moved into is marked for the
            // effect highlight; negative ids mark empty slots.
            if (srcNo >= 0)
            {
                setEffectNo(i);
            }
            else
            {
                setEffectNo(-1);
            }
			break;
		}
		
		if(_update)
		{
			// Rebuilds without re-reading the deck, so the swap survives, and tells the deck area
			// to refresh its parameters and label.
			this.setReposition();

            if (_deckArea != null)
            {
                _deckArea.setParamFlg();
                _deckArea.updateLabel();
            }
		}
	}

    public void playSe() {
        SystemPlaySE _se = this.GetComponent<SystemPlaySE>();
        if (_se)
            _se.playSound();
    }

    /// <summary>
    /// Chips are taken in child order, inactive ones included. Every unselected chip with a
    /// gear-skill component gets a highlight: front for the first two, back for the rest. Nothing
    /// changes when src is itself a replace target.
    /// </summary>
    public void updateSelectMode(pjkDeckComponentSkillSelect src) {
        if (src == null) {
            return;
        }
        if (src.isReplaceTargetObject()) {
            return;
        }
        pjkDeckComponentSkillSelect[] _skillDeckCardGear_array = gameObject.GetComponentsInChildren<pjkDeckComponentSkillSelect>(true);
        for (int i = 0; i < _skillDeckCardGear_array.Length; ++i)
        {
            pjkDeckCardGearSkill _skill = _skillDeckCardGear_array[i].GetComponent<pjkDeckCardGearSkill>();
            if (_skill == null) {
                continue;
            }
            if (_skillDeckCardGear_array[i].IsSelected())
            {
                continue;
            }
            if (i < 2)
            {
                _skillDeckCardGear_array[i].setSkillSelectMode(pjkDeckComponentSkillSelect.enmSelectMode.SkillSelect_FrontHighLight);
            }
            else
            {
                _skillDeckCardGear_array[i].setSkillSelectMode(pjkDeckComponentSkillSelect.enmSelectMode.SkillSelect_BackHighLight);
            }
        }
    }
}
