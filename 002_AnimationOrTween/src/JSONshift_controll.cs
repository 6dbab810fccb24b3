/*
 * After a scene loads, creates a JSON event named by name with a scaled interval.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONshift_controll : JSONbase {
	public string	name;
	public int		interval;

	public JSONshift_controll() {
	}
	
	public override void onPostLoadScene()
	{
		// The interval is scaled by 0.001, so 1500 becomes 1.5f.
		SystemJSONEvent.createJSONEvent(name, (float)interval * 0.001f);
	}
}
