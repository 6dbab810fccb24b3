/*
 * Keeps a process-wide stack of back-navigation entries, each pairing a full request with its
 * action name. onPostLoadScene arms registration and also clears the stack when del_stack is set.
 * onParseEnd snapshots the current request, and copyBackRegister promotes that snapshot so the
 * next pushCurrentActionRegist records it instead of the caller's values. A push is skipped when
 * registration is disarmed or the top entry has the same action, and each push disarms it again.
 * popActionRegist falls back to the title scene when the stack is empty.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class JSONback_register : JSONbase
{
	public class ActionPair
	{
		public string name;

		public string action;

		public ActionPair(string iname, string iaction)
		{
			name = iname;
			action = iaction;
		}
	}

	public class BackupData
	{
		public JSONback_register _back;

		public string _fullAction;

		public string _action;
	}

	/// <summary>
	/// Static, so entries outlive each instance and each scene until cleared.
	/// </summary>
	static Stack<ActionPair> register = new Stack<ActionPair>();

	public int del_stack;

	public string[] ignore_list;

	private static string[] _gIgnoreList;

	/// <summary>
	/// Set by onPostLoadScene and cleared by noRegistCurrent and after each successful push.
	/// </summary>
	private static bool regist;

	private static BackupData _gTemp = null;

	private static BackupData _gCopy = null;

	public override void onPostLoadScene()
	{
		if (del_stack != 0)
		{
			register.Clear();
			del_stack = 0;
		}
		regist = true;
	}

	public override void onParseEnd()
	{
		// Static, so the most recently parsed instance replaces the ignore list and the snapshot.
		_gIgnoreList = ignore_list;
		_gTemp = new BackupData();
		_gTemp._back = this;
		try
		{
			// Stack.Peek throws on an empty stack; the catch then leaves _fullAction and _action
			// null.
			ActionPair actionPair = register.Peek();
			if (actionPair != null)
			{
				_gTemp._fullAction = SceneCommonRequest.getCurrentRequest();
				_gTemp._action = SceneCommonRequest.getCurrentAction();
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns names containing the second protocol unchanged. Otherwise it strips the KPI pair,
	/// appends objectName and always ends with back_btn=1. With key K, "s?a=1&amp;K=old" and "btn"
	/// give "s?a=1&amp;K=btn&amp;back_btn=1".
	/// </summary>
	public static string setBackActionName(string name, string objectName)
	{
		if (name.Contains(SceneCommonRequest._gProtocols[1]))
		{
			return name;
		}
		Regex regex = new Regex("&" + JSONlink._gKPIKeyName + "=[^&]*");
		string str = regex.Replace(name, string.Empty);
		if (!string.IsNullOrEmpty(objectName))
		{
			if (str[str.Length - 1].CompareTo('&') != 0)
			{
				str += "&";
			}
			str = str + JSONlink._gKPIKeyName + "=" + objectName;
		}
		return str + "&back_btn=1";
	}

	public static void noRegistCurrent()
	{
		regist = false;
	}

	public static bool checkIgnoreList(string action)
	{
		string[] array = _gIgnoreList;
		if (array != null)
		{
			string[] array2 = array;
			foreach (string text in array2)
			{
				if (action.CompareTo(text) == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool checkSameAction(string action)
	{
		if (SceneCommonRequest.getCurrentAction() != null && action.CompareTo(SceneCommonRequest.getCurrentAction()) == 0)
		{
			return true;
		}
		return false;
	}

	public static void pushCurrentActionRegist(string name, string action)
	{
		// A pending copy forces registration even when disarmed, and its values replace the
		// arguments.
		bool doRegist = regist || _gCopy != null;
		string fullAction = ((_gCopy != null) ? _gCopy._fullAction : name);
		string actionName = ((_gCopy != null) ? _gCopy._action : action);
		// The copy is consumed here whether or not anything is pushed.
		restoreBackRegister();
		if (!doRegist)
		{
			return;
		}
		try
		{
			ActionPair actionPair = register.Peek();
			// Only action names are compared, so a repeat of the top action is not stacked again.
			if (actionPair != null && actionName.CompareTo(actionPair.action) == 0)
			{
				return;
			}
		}
		catch
		{
		}
		ActionPair item = new ActionPair(fullAction, actionName);
		register.Push(item);
		regist = false;
	}

	public static ActionPair popActionRegist()
	{
		try
		{
			ActionPair result = register.Pop();
			return result;
		}
		catch
		{
			// Stack.Pop throws when empty, so an empty stack yields an entry pointing at the title
			// scene.
			return new ActionPair(SceneCommonRequest._gProtocols[1] + SystemError._gTitleSceneName, SystemError._gTitleSceneName);
		}
	}

	public static void clear()
	{
		register.Clear();
	}

	public static void copyBackRegister()
	{
		_gCopy = _gTemp;
	}

	public static void restoreBackRegister()
	{
		_gCopy = null;
	}
}
