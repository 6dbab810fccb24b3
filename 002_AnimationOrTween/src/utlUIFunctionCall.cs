/*
 * Turns animation state changes into `SendMessage` calls with a configured method name for each
 * state, sent to a named scene object or to this object.
 */
using UnityEngine;

[AddComponentMenu("PJK/UI/FunctionCall UIアニメーション補助")]
public class utlUIFunctionCall : MonoBehaviour
{
	public string _target_name;
	public string _in_function_name;
	public string _out_function_name;
	public string _active_function_name;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Looks the name up among shown objects first, then hidden ones; an empty name or no match
	/// gives null.
	/// </summary>
	GameObject getTargetObject()
	{
		if (string.IsNullOrEmpty (_target_name)) {
			return null;
		}

		GameObject go;
		go = SceneRootInfo.findByName (_target_name);
		if (go == null) {
			go = SceneRootInfo.findHideByName (_target_name);
		}

		if (go == null) {
			return null;
		}

		return go;
	}

	/// <summary>
	/// IDLE does nothing. Other states send their configured method if it is set.
	/// `DontRequireReceiver` keeps a missing method from raising an error.
	/// </summary>
	public void setAnimationTYPE(utlVirtualAreaAnimation.TYPE type)
	{
		if (type == utlVirtualAreaAnimation.TYPE.IDLE)
		{
			return;
		}

		GameObject go = getTargetObject ();
		if(go == null) {
			go = gameObject;
		}

		switch (type) {
		case utlVirtualAreaAnimation.TYPE.IN:
			if (string.IsNullOrEmpty (_in_function_name)) {
				break;
			}
			go.SendMessage(_in_function_name, SendMessageOptions.DontRequireReceiver);
			break;
		case utlVirtualAreaAnimation.TYPE.OUT:
			if (string.IsNullOrEmpty (_out_function_name)) {
				break;
			}
			go.SendMessage(_out_function_name, SendMessageOptions.DontRequireReceiver);
			break;
		case utlVirtualAreaAnimation.TYPE.ACTIVE:
			if (string.IsNullOrEmpty (_active_function_name)) {
				break;
			}
			go.SendMessage(_active_function_name, SendMessageOptions.DontRequireReceiver);
			break;
		default:
			break;
		}
	}
}
