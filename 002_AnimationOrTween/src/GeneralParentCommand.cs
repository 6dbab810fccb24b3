/*
 * Puts child under the first transform named parentName, checking root and then its children
 * depth-first from the last index, and keeps the child's local position and rotation; returns
 * false if no name matches.
 */
using UnityEngine;

public class GeneralParentCommand : MonoBehaviour {

	static public bool parent(Transform root,string parentName,Transform child)
	{
		if( parentName.CompareTo(root.name)==0 )
		{
			Vector3 pos = child.transform.localPosition;
			Quaternion rot = child.transform.localRotation;
			
			child.parent		= root;
			child.localPosition	= pos;
			child.localRotation	= rot;
			return true;
		}

		for( int i=root.GetChildCount()-1;i>=0;i-- )
		{
			if( parent( root.GetChild(i) , parentName , child) )return true;
		}
		return false;
	}
}
