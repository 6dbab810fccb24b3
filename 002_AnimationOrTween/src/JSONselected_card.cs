/*
 * After a scene loads, clears the composite manager's card selection and auto-selects the listed
 * user card ids.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONselected_card : JSONbase {

	public int[]	user_card_id_list;

	public JSONselected_card() {
	}

	public override void onPostLoadScene()
	{
		// The reset comes first so the previous selection is not merged with the new list.
		CompositeManager.resetSelectCard();
		CompositeManager.setAutoSelectCard(user_card_id_list);
	}

	public override void onParseEnd()
	{
		base.onParseEnd();
	}

}
