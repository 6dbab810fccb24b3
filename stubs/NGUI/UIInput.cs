// Stand-in for NGUI 2's UIInput: a text field shown through its label, typed into with OnInput messages.
// '\b' deletes, '\n' submits; submitting sends functionName with the text to eventReceiver (or this object).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The input whose submission is being sent.
	public static UIInput current;

	public UILabel label;

	// Longest text accepted (0 = no limit).
	public int maxChars = 0;

	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	// The text the field shows before anything is typed; taken from the label if not set.
	[SerializeField] string mDefaultText;

	// Text when there is no label.
	[SerializeField] string mText = "";

	public string defaultText
	{
		get
		{
			TakeDefault();
			return mDefaultText;
		}
		set { mDefaultText = value ?? ""; }
	}

	public string text
	{
		get { return (label != null) ? label.text : mText; }
		set
		{
			TakeDefault();
			string v = value ?? "";
			if (maxChars > 0 && v.Length > maxChars)
			{
				v = v.Substring(0, maxChars);
			}
			mText = v;
			if (label != null)
			{
				label.text = v;
			}
		}
	}

	void TakeDefault()
	{
		if (mDefaultText == null)
		{
			mDefaultText = (label != null) ? label.text : mText;
		}
	}

	// Typed characters, as UICamera would send them.
	protected virtual void OnInput(string input)
	{
		if (!enabled || string.IsNullOrEmpty(input))
		{
			return;
		}
		string t = text;
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (t.Length > 0)
				{
					t = t.Substring(0, t.Length - 1);
				}
			}
			else if (c == '\n' || c == '\r')
			{
				text = t;
				Submit();
				return;
			}
			else if (c >= ' ')
			{
				t += c;
			}
		}
		text = t;
	}

	void Submit()
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject go = (eventReceiver != null) ? eventReceiver : gameObject;
		UIInput previous = current;
		current = this;
		go.SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
		current = previous;
	}
}
