// Stand-in for NGUI 2's UICheckbox: an on/off toggle flipped by clicks that notifies a receiver.
// The check sprite is shown or hidden; eventReceiver gets functionName with the new state.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	// The checkbox whose notification is being sent.
	public static UICheckbox current;

	public UISprite checkSprite;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked = true;

	// Checkboxes below the same root act as radio buttons: checking one unchecks the others.
	public Transform radioButtonRoot;

	// Whether a radio button may be unchecked, leaving none of its group checked.
	public bool optionCanBeNone = false;

	[System.NonSerialized] bool mChecked = true;
	[System.NonSerialized] bool mStarted = false;

	// Before Start this is the starting state; changes are only notified once started.
	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set { Set(value, false); }
	}

	protected virtual void Start()
	{
		mChecked = startsChecked;
		mStarted = true;
		ShowState();
	}

	// Messages reach disabled behaviours too, so the click checks enabled itself.
	protected virtual void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}

	// byGroup: another radio button of the group is being checked.
	void Set(bool state, bool byGroup)
	{
		if (!mStarted)
		{
			startsChecked = state;
			mChecked = state;
			ShowState();
			return;
		}
		if (mChecked == state)
		{
			return;
		}
		if (radioButtonRoot != null && !byGroup)
		{
			// The checked radio button can't be turned off by itself.
			if (!state && !optionCanBeNone)
			{
				return;
			}
			if (state)
			{
				foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				{
					if (cb != this && cb.radioButtonRoot == radioButtonRoot)
					{
						cb.Set(false, true);
					}
				}
			}
		}
		mChecked = state;
		ShowState();
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			UICheckbox previous = current;
			current = this;
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			current = previous;
		}
	}

	// The check sprite is fully shown when checked and fully transparent when not.
	void ShowState()
	{
		if (checkSprite != null)
		{
			Color c = checkSprite.color;
			c.a = isChecked ? 1f : 0f;
			checkSprite.color = c;
		}
	}
}
