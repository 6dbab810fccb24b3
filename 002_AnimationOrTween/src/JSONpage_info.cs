/*
 * Serializable holder for a page number and its item count.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONpage_info {
	public int	page;
	public int	item_count;
	
	public JSONpage_info() {
	}
}
