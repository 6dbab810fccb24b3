/*
 * A component that only carries an assignable UILabel field and defines no methods.
 */
using UnityEngine;

public class DebugShowRevision : MonoBehaviour
{
	public UILabel _label	= null;
}
