/*
 * Makes one tab work. A click routed through the required UIEventListener moves each show panel
 * onto the UI layer and each hide panel onto the hidden layer, then reports this tab as active to
 * its tab control so the colors repaint. If no listener is found, the component disables itself.
 */
using UnityEngine;

/*
 UTabObject
*/
[System.Serializable]
[AddComponentMenu("ZALNOVIA/UI/UITabObject")]
[RequireComponent( typeof( BoxCollider ) )]
[RequireComponent( typeof( UIEventListener ) )]
public class utlUITabObject : MonoBehaviour
{
//	操作対象となるパネル
	public UIPanel[]	_showPanelList;	// 新しくプッシュされた場合、表示するパネル
	public UIPanel[]	_hidePanelList;	// 新しくプッシュされた場合、非表示にするパネル
	public utlUITabControl	_tabControl;
	
	void Start()
	{
		UIEventListener listener = gameObject.GetComponent<UIEventListener>();
		if	( listener == null )
		{
			enabled = false;
			return;
		}
		listener.onClick = pressTabButton;
	}

	void Update()
	{
	}
	
	/// <summary>
	/// Null entries in either list are skipped. A panel listed in both ends on the hide layer,
	/// because the hide pass runs second.
	/// </summary>
	public void pressTabButton( GameObject go )
	{
		if( _showPanelList != null )
		{
			for( int i = 0 ; i < _showPanelList.Length ; ++i )
			{
				if( _showPanelList[i] == null ) continue;
				_showPanelList[i].gameObject.layer = utlUICommon._gUILayer;
			}
		}
		
		if( _hidePanelList != null )
		{
			for( int i = 0 ; i < _hidePanelList.Length ; ++i )
			{
				if( _hidePanelList[i] == null ) continue;
				_hidePanelList[i].gameObject.layer = utlUICommon._gUIHideLayer;
			}	
		}	
		
		if	( _tabControl != null )
			_tabControl.setActiveTabObject( this );
	}
}
