/*
 * Serializable key and value string pair, used as list parameters that are pushed to link targets.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONparams {
	public string	key;
	public string	value;
	
	public JSONparams() {
	}
}
