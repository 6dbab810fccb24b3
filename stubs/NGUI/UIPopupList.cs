// Stand-in for NGUI 2's UIPopupList: a choice among items, shown in textLabel, that notifies a receiver.
// A new selection sends functionName with the item to eventReceiver. The drop-down itself is never opened.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	// The list whose notification is being sent.
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public UILabel textLabel;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	[SerializeField] string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
			{
				return;
			}
			mSelectedItem = value;
			if (textLabel != null)
			{
				textLabel.text = value;
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				UIPopupList previous = current;
				current = this;
				eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
				current = previous;
			}
		}
	}
}
