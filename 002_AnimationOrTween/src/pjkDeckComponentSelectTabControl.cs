/*
 * Turns a tab press into the deck that is shown and edited. setActiveTabObject finds the tab's
 * index in _tabObject, stores it as both the show and the edit deck number in pjkDeckSystemData,
 * and asks the deck area to rebuild. Start, and the first Update after the static _fast_exe_flg is
 * raised, call pressTabButton on the tab for the stored show deck, with _checkBoxUpdate held true
 * around the call. Tab colours are repainted lazily: _resetColor marks them stale, and Update
 * repaints them once an active tab exists.
 */
using UnityEngine;

/// <summary>
/// デッキ選択タブ(pjkDeckComponentSelectTabObject)の管理。押されたタブの番号を表示・編集する
/// デッキ番号にして、デッキ表示を作り直し、タブの色を切り替える。
/// </summary>
[System.Serializable]
public class pjkDeckComponentSelectTabControl : MonoBehaviour
{
	public pjkDeckComponentSelectTabObject[]	_tabObject;		// 要素番号がデッキ番号(0 はオートデッキ)
	public pjkDeckComponentDeckArea				_deckArea = null;	// 選んだデッキを表示するエリア

	public Color _ShowTabColor = Color.white;
	public Color _HideTabColor = Color.gray;

	// 所持情報を受け取った時に立つ。次の Update で現在のデッキのタブを選び直す
	public static bool _fast_exe_flg = false;

	private pjkDeckComponentSelectTabObject _activeTabObject = null;
	private bool _resetColor = true;
	private bool _checkBoxUpdate = false;

	void Start()
	{
		selectDeckTab( pjkDeckSystemData.getShowDeckNo() );
	}

	void Update()
	{
		if( _fast_exe_flg )
		{
			_fast_exe_flg = false;
			selectDeckTab( pjkDeckSystemData.getShowDeckNo() );
		}
		updateTabObjectColor();
	}

	// コードからタブを押している間は true(タブの SE を鳴らさない)
	public bool IsCheckBoxUpdate
	{
		get { return _checkBoxUpdate; }
	}

	public void setActiveTabObject( pjkDeckComponentSelectTabObject tab )
	{
		_activeTabObject = tab;
		_resetColor = true;

		// A null or unknown tab gives -1, so the deck numbers stay as they were, though the
		// colours are still repainted for the new active tab.
		int no = getTabNo( tab );
		if( no < 0 )
			return;

		pjkDeckSystemData.setShowDeckNo( no );
		pjkDeckSystemData.setEditDeckNo( no );
		if( _deckArea != null )
		{
			_deckArea.changeDeck();
		}
	}

	// 次の Update でタブの色を塗り直す
	public void setResetColor()
	{
		_resetColor = true;
	}

	// デッキ番号のタブを、SE を鳴らさずに押す
	private void selectDeckTab( int no )
	{
		// A deck number outside the array, for example 5 when there are four tabs, is ignored and
		// no tab is pressed.
		if( _tabObject == null || no < 0 || no >= _tabObject.Length )
			return;
		if( _tabObject[no] == null )
			return;

		// The flag is cleared as soon as the synchronous call returns, so it covers only this one
		// press.
		_checkBoxUpdate = true;
		_tabObject[no].pressTabButton( _tabObject[no].gameObject );
		_checkBoxUpdate = false;
	}

	private int getTabNo( pjkDeckComponentSelectTabObject tab )
	{
		if( _tabObject == null || tab == null )
			return -1;
		for( int i = 0 ; i < _tabObject.Length ; i++ )
		{
			if( _tabObject[i] == tab )
				return i;
		}
		return -1;
	}

	private void updateTabObjectColor()
	{
		if( !_resetColor )
			return;
		// 選ばれたタブが無い間は塗り直しを保留する
		if( _tabObject == null || _activeTabObject == null )
			return;

		for( int i = 0 ; i < _tabObject.Length ; i++ )
		{
			if( _tabObject[i] == null )
				continue;

			Color changeColor = ( _tabObject[i] == _activeTabObject ) ? _ShowTabColor : _HideTabColor;

			UILabel[] labels = _tabObject[i].GetComponentsInChildren<UILabel>();
			for( int j = 0 ; j < labels.Length ; j++ )
			{
				labels[j].color = changeColor;
			}
			UISprite[] sprites = _tabObject[i].GetComponentsInChildren<UISprite>();
			for( int j = 0 ; j < sprites.Length ; j++ )
			{
				sprites[j].color = changeColor;
			}
		}
		// The flag is cleared only after a full repaint. While no tab is active, the early return
		// keeps it set, so the repaint is tried again every frame.
		_resetColor = false;
	}
}
