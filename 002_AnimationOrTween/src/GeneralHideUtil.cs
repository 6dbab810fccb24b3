/*
 * Hides an object while remembering which of its descendants were active, so resetActive can turn
 * back on just those. hideNow records the active descendants and deactivates the whole hierarchy.
 * resetActive reactivates the object and each recorded descendant that still exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralHideUtil : MonoBehaviour
{
	List<GameObject> _activeChildren = new List<GameObject>();
	
	void Awake()
	{
		setNowActive( ref _activeChildren, gameObject.transform );
	}

	void setNowActive( ref List<GameObject> list, Transform parent )
	{
		for( int i = parent.GetChildCount() - 1; i >= 0; --i ) {
			Transform child = parent.GetChild( i );
			if( child.gameObject.active ) {
				list.Add( child.gameObject );
			}
			// Recursion also enters inactive children, so active grandchildren under them are
			// recorded too.
			setNowActive( ref list, child );
		}
	}

	public void
	hideNow()
	{
		if( !gameObject.active ) { return; }
		_activeChildren.Clear();
		setNowActive( ref _activeChildren, gameObject.transform );
		gameObject.SetActiveRecursively( false );
	}

	public void
	resetActive()
	{
		if( gameObject.active ) { return; }
		gameObject.active = true;
		foreach( GameObject obj in _activeChildren ) {
			if( obj != null ) {
				obj.active = true;
			}
		}
	}
}
