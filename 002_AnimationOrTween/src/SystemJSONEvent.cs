/** 実行のみのJSONイベント */

using UnityEngine;
using System;

public class SystemJSONEvent : MonoBehaviour
{
/// <summary>
/// The new object counts down `interval` seconds in Update, then calls
/// SystemDataShift.doShiftNext(shiftName) once and destroys its own GameObject.
/// </summary>
public static void createJSONEvent(string shiftName, float interval)
{		// 起動中はjsonが無限ループできるのでとりあえず
	GameObject obj				= new GameObject("_jsonEventObject");
	SystemJSONEvent eventObj	= obj.AddComponent<SystemJSONEvent>();
	eventObj._interval = interval;
	eventObj._shiftName = shiftName;
}
public static void destroyJSONEvent()
{
	// Destroys every SystemJSONEvent component found; DestroyImmediate is given the component, not
	// its GameObject.
	UnityEngine.Object[] objs = GameObject.FindObjectsOfType(typeof(SystemJSONEvent));
	foreach (UnityEngine.Object obj in objs)
	{
		GameObject.DestroyImmediate(obj);
	}
}
private float _interval;
private string _shiftName;
void Update()
{
	// An interval of zero or less fires on the first Update.
	if (_interval <= 0.0f)
	{
		SystemDataShift.doShiftNext(_shiftName);
		// Unity's null check is false once the object is destroyed, which guards against
		// doShiftNext having already removed it.
		if (this != null)
		{
			GameObject.DestroyImmediate(this.gameObject);
		}
	}else{
		_interval -= Time.deltaTime;
	}
}
} // end of class
