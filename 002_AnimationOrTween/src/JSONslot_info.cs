/*
 * Serializable holder for the level at which a slot opens.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONslot_info : JSONbase {
	
	public int		open_level;
	
	public JSONslot_info() {
	}
}
