/*
 * Forwards each lifecycle phase to every object list entry in array order; a null array is
 * skipped.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONshift_list : JSONbase {
	public JSONobjct_list[]			object_list;
	
	public JSONshift_list() {
	}

	public override void onPreLoadScene()
	{
		if(object_list != null)
		{
			foreach(JSONobjct_list j in object_list)
			{
				j.onPreLoadScene();
			}
		}
	}
	
	public override void onLoadScene()
	{
		if(object_list != null)
		{
			foreach(JSONobjct_list j in object_list)
			{
				j.onLoadScene();
			}
		}
	}
	
	public override void onPostLoadScene()
	{
		if(object_list != null)
		{
			foreach(JSONobjct_list j in object_list)
			{
				j.onPostLoadScene();
			}
		}
	}
}
