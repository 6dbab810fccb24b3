/*
 * Fills a UIGrid with one copy of the select manager's skill template for each record in the
 * system skill list, and makes off-screen entries inert. A reposition request makes the next
 * Update destroy the old entries, copy every skill record into _sortList, instantiate and fill one
 * entry per record, and ask the grid to lay them out. The panel scroll is reset then and again one
 * frame later through _repositionDelay. Each frame, entries outside the visible band, or all of
 * them while the deck panel is left of -400, lose their scripts and colliders. Deactivating the
 * child grid stops all rebuilding until it is activated again.
 */
using System;
using UnityEngine;

[Serializable]
public class pjkDeckComponentSkillListArea : MonoBehaviour {
    public utlUIDraggablePanel _uidraggablePanel;
    public UIGrid _uiGrid;
    private pjkDeckDataSkill[] _sortList;
    /// <summary>
    /// Set after a rebuild so the next Update resets the panel once more, after the grid has had a
    /// frame to apply its repositionNow.
    /// </summary>
    private bool _repositionDelay;
    public pjkDeckComponentSelectManager _selectManager;
    public bool _repositionNow = true;
    /// <summary>
    /// Cleared by diactiveChildGrid; while false, reshowSkillList does nothing.
    /// </summary>
    private bool _grid_active = true;

	void Start () {
        setReposition();
	}

	void Update () {
        reshowSkillList();
        updateObjectEnable();
	}
    void updateObjectEnable() {
        if (_uidraggablePanel == null)
        {
            return;
        }

        if (_uiGrid == null)
        {
            return;
        }
        GameObject _btn = this.gameObject.transform.parent.gameObject;
        bool _isOut = _btn.transform.parent.localPosition.x <= -400f;//deck panel

        BoxCollider _panelBox = _btn.GetComponent<BoxCollider>();
        if (_panelBox != null) {
            if (_isOut == true) {
                if (_panelBox != null) {
                    _panelBox.enabled = false;
                }
            } else {
                if (_panelBox != null) {
                    _panelBox.enabled = true;
                }
            }
        }

        // Visible band: an entry is disabled when its x plus _panelx falls below -cellWidth or
        // above 540 + cellWidth. For example, with cellWidth 100 and panel x -600, _panelx is
        // -385, so an entry at x 200 (sum -185) is disabled and one at 400 (sum 15) stays enabled.
        float _panelx = _uidraggablePanel.transform.localPosition.x + 215f;
        float _posx = 0;
        for (int i = 0; i < _uiGrid.transform.GetChildCount(); ++i)
        {
            GameObject child = _uiGrid.transform.GetChild(i).gameObject;
            MonoBehaviour[] _childScript = child.GetComponents<MonoBehaviour>();
            BoxCollider _childBox = child.GetComponent<BoxCollider>();
            _posx = child.transform.localPosition.x;
            if (_posx + _panelx < -(_uiGrid.cellWidth) || _isOut)//Left space out deck panel
            {
                foreach (MonoBehaviour s in _childScript)
                {
                    if (s.enabled == false) {
                        break;
                    }
                    s.enabled = false;
                }
                if (_childBox != null)
                {
                    _childBox.enabled = false;
                }
            }
            else if (_posx + _panelx > 540 + _uiGrid.cellWidth)//Right space out panel area
            {
                foreach (MonoBehaviour s in _childScript)
                {
                    if (s.enabled == false){break;}
                    s.enabled = false;
                }
                if (_childBox != null)
                {
                    _childBox.enabled = false;
                }
            }
            else
            {                
                foreach (MonoBehaviour s in _childScript)
                {
                    if (s.enabled == true) { break; }
                    s.enabled = true;
                }
                if (_childBox != null)
                {
                    _childBox.enabled = true;
                }
            }
        }
    }

    public void setReposition() {
        _repositionNow = true;
        // Drops any pending delayed reset; the rebuild that follows sets its own.
        _repositionDelay = false;
    }

    private void repositionPanel()
    {
        if (_uidraggablePanel == null) {
            return;
        }
        _uidraggablePanel.ResetPosition();
    }

    private void repositionGrid()
    {
        if (_uiGrid == null)
        {
            return;
        }
        _uiGrid.repositionNow = true;
    }

    private void repositionAll()
    {
        repositionPanel();
    }

	private pjkDeckDataSkill getSortListData (int no)
	{
		if(_sortList==null)
		{
			return null;
		}
		
		if(no>=_sortList.Length)
		{
			return null;		
		}
		return _sortList[no];
	}
	
	private int getSortListNum()
	{
		if(_sortList==null)
		{
			return 0;
		}
		return _sortList.Length;
	}

	/// <summary>
	/// Returns false without touching _sortList when no skill list is available. Otherwise every
	/// entry is a new copy, and records the system returns as null stay null and are skipped later.
	/// </summary>
	private bool resetSortList()
	{
		if(!pjkDeckSystemData.isSkillList())
		{
			return false;
		}
		
		int _skillNum = pjkDeckSystemData.getSkillNum();
		_sortList = new pjkDeckDataSkill[_skillNum];
		
		for(int i=0;i<_skillNum;++i)
		{
			pjkDeckDataSkill _skillData = pjkDeckSystemData.getSkillDataFromNo(i);
			if(_skillData==null)
			{
				continue;
			}
			_sortList[i]= new pjkDeckDataSkill();
			_sortList[i].copy(_skillData);
		}
		
		return true;
	}

	private bool sortSortList()
	{
		if(_sortList==null)
		{
			return false;
		}

        return true;
	}

	/// <summary>
	/// The result is false when no skill list exists, in which case reshowSkillList clears the grid
	/// and adds nothing.
	/// </summary>
	private bool sortSetting()
	{
		if(!resetSortList())
		{
			return false;
		}

		return sortSortList();
	}

	private void reshowSkillList()
	{
        if (_grid_active == false) {
            return;
        }
		if(_uiGrid==null)
		{
			return;
		}
        // The delayed reset runs before the rebuild check, so it fires on the frame after a
        // rebuild.
        if (_repositionDelay)
        {
            _repositionDelay = false;
            repositionAll();
        }
        if (_repositionNow == false)
        {
            return;
        }
		
		// Returning here keeps _repositionNow set, so the rebuild is retried every frame until the
		// manager and template are available.
		if(this._selectManager==null)
		{
			return;	
		}
		GameObject _skillObj = this._selectManager.getSkillCloneObject();
		if(_skillObj==null)
		{
			return;	
		}
		
		GameObject _gridObj = _uiGrid.gameObject;
		
		pjkDeckCardGearSkill[] _eul = _gridObj.GetComponentsInChildren<pjkDeckCardGearSkill>();
		for(int i=0;i<_eul.Length;++i)
		{
			// DestroyImmediate makes sure the grid's layout pass counts only the new entries.
			GameObject.DestroyImmediate(_eul[i].gameObject);
		}
       
		if(sortSetting())
		{
			for(int i=0;i<getSortListNum();++i)
			{
				pjkDeckDataSkill data = getSortListData(i);
				if(data==null)
				{
					continue;
				}

				GameObject _o = Instantiate(_skillObj) as GameObject;
				_o.transform.parent = _gridObj.transform;
				// Entries start at zero; the grid's layout places them.
				_o.transform.localPosition =  Vector3.zero;
				_o.transform.localRotation = Quaternion.identity;
				_o.transform.localScale = Vector3.one;
				
				pjkDeckCardGearSkill _skill = _o.GetComponent<pjkDeckCardGearSkill>();
				if(_skill!=null)
				{
					_skill.data.copy(data);
				}

			}
		}

		repositionGrid();
		repositionAll();
		_repositionNow = false;
        _repositionDelay = true;
	}

    public void activeChildGrid() {
        // Inactive children are included, so hidden entries change with the rest.
        BoxCollider[] _boxs = this.gameObject.GetComponentsInChildren<BoxCollider>(true);
        
        foreach (BoxCollider _box in _boxs) {
            if (_box != null) {
                _box.enabled = true;
            }
        }
        _grid_active = true;
    }
    public void diactiveChildGrid() {
        BoxCollider[] _boxs = this.gameObject.GetComponentsInChildren<BoxCollider>(true);

        foreach (BoxCollider _box in _boxs) {
            if (_box != null) {
                _box.enabled = false;
            }
        }
        _grid_active = false;
    }
    /// <summary>
    /// Deactivates the grid when invoked by this name.
    /// </summary>
    void reachOutAnimationEnd() {
        diactiveChildGrid();
    }
}
