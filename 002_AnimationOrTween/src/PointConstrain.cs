/*
 * Sets this object's position to the target's world position plus a fixed world offset, one unit
 * up by default, in each Update. It switches itself off when no target is set.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Mobile/Constrain/PointConstrain")]
public class PointConstrain : MonoBehaviour
{
	public GameObject _constrainTo = null;
	public Vector3 _localPosition = Vector3.up;
	
	void Start ()
	{
		if( _constrainTo == null ) {
			enabled = false;
		}
	}
	void Update ()
	{
		transform.position	= _constrainTo.transform.position + _localPosition;
	}
}
