/*
 * Tints the tabs so the active one stands out: every UILabel and UISprite under each listed tab
 * gets _ShowTabColor if that tab is the active one and _HideTabColor otherwise. Start makes the
 * first tab active and runs its press handler so its panels are shown. After that, a tab's press
 * calls setActiveTabObject, which raises _resetColor. The next Update repaints all tabs in one
 * pass and clears the flag, so tabs are not repainted every frame.
 */
using UnityEngine;

/*
 UTabControl
*/
[System.Serializable]
[AddComponentMenu("ZALNOVIA/UI/UITabControl")]
public class utlUITabControl : MonoBehaviour
{
	public utlUITabObject[] _tabObject;

	//	管理用	///////////////////////////////////////////
	
	private utlUITabObject _activeTabObject;
	
	public Color _ShowTabColor = Color.white;
	public Color _HideTabColor = Color.gray;
	
	private bool	_resetColor = true;
	
	
	/*----- 2013/02/06 毎秒初期化していたが、初回のみ初期化するように修正 -----*/
	
	void Start()
	{
		if	( _tabObject != null && _tabObject.Length > 0 )
		{
			setActiveTabObject( _tabObject[0] );
			_tabObject[0].pressTabButton( _tabObject[0].gameObject );
		}
	}
	
	void Update()
	{
		updateTabObjectColor();
	}
	
	public void setActiveTabObject( utlUITabObject obj )
	{
		_activeTabObject = obj;
		
		// Only raises the flag; the repaint waits for the next Update, so several calls in one
		// frame cost a single pass.
		_resetColor = true;
	}
	
	private void updateTabObjectColor()
	{
		if	( !_resetColor )
			return;
		
		if	( _tabObject == null )
			return;
		
		if	( _tabObject.Length <= 0 )
			return;
		
		for	(int i = 0 ; i < _tabObject.Length ; i++)
		{
			if	( _tabObject[i] == null )
				continue;
		
			GameObject go = _tabObject[i].gameObject;
			if	( go == null )
				continue;
			
			Color changeColor = _HideTabColor;
			
			// Tabs are matched by their GameObject, so the active tab gets the show color and all
			// others get the hide color.
			if	( _activeTabObject.gameObject.Equals( go ) )
				changeColor = _ShowTabColor;
			
			/*----- 2013/02/13 UILabel や UISprite を子オブジェクトと同じ色にしておく -----*/
			
			UILabel[] labels = go.GetComponentsInChildren<UILabel>();
			UISprite[] sprites = go.GetComponentsInChildren<UISprite>();
			
			if	( labels != null )
			{
				for	( int j = 0 ; j < labels.Length ; j ++ )
				{
					UILabel ulabel = labels[j];
					ulabel.color = changeColor;
				}
			}
			
			if	( sprites != null )
			{
				for	( int j = 0 ; j < sprites.Length ; j ++ )
				{
					UISprite usprite = sprites[j];
					usprite.color = changeColor;
				}
			}
		}
		
		_resetColor = false;
	}
}
