/*
 * Builds in code the card list screen and the card detail overlay as object trees under
 * UI_card_list and UI_card_detail_Root, and keeps their main components in static fields for the
 * card tests. Child creates or reuses objects along a slash-separated path, Add and Button put
 * components on them, and Cell makes one card cell. Cell aims its buttons at Manager, so Manager
 * must be set before any Cell call, as Build does. Calling Build again replaces the static fields
 * with the new objects.
 */
using UnityEngine;

/// <summary>
/// The objects the card-list scene would hold (scenes are engine content): the list screen under
/// UI_card_list and the card detail overlay UI_card_detail_Root with its zoom.
/// </summary>
public static class CardScene
{
	/// <summary>
	/// Set by Build; each call to Build overwrites them.
	/// </summary>
	public static SceneCardListManager Manager;
	public static CardComponentList List;
	public static utlUICardPopUpList Popup;
	public static SceneCardDetailManager Detail;

	/// <summary>
	/// The object at path under parent, made (with the objects on the way) if missing.
	/// </summary>
	public static GameObject Child(GameObject parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			// Each segment is looked up among the current object's direct children. A missing one
			// is made and parented, so later calls with the same path reuse it.
			Transform t = parent.transform.FindChild(name);
			if (t == null)
			{
				t = new GameObject(name).transform;
				t.parent = parent.transform;
			}
			parent = t.gameObject;
		}
		return parent;
	}

	public static T Add<T>(GameObject parent, string path) where T : Component
	{
		// Creates the path first, so a component can be put anywhere in the tree in one call.
		return Child(parent, path).AddComponent<T>();
	}

	/// <summary>
	/// A button: a collider and a message to target.
	/// </summary>
	public static GameObject Button(GameObject parent, string path, GameObject target, string function)
	{
		GameObject go = Child(parent, path);
		// The collider is what a tap hits; the message calls function on target.
		go.AddComponent<BoxCollider>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}

	/// <summary>
	/// A card cell with its labels, picture, rank icon and leader button (a link to scn_card_leader).
	/// </summary>
	public static GameObject Cell(GameObject parent, string name, string tap)
	{
		// Uses Manager, so Manager must already be set.
		GameObject cell = Button(parent, name, Manager.gameObject, tap);
		foreach (string label in new string[] { "lv/value_text", "cost/value_text", "atk/value_text", "def/value_text", "name/Name", "skill/type_text", "skill/value_text", "skill_lv/type_text", "skill_lv/value_text", "action_btn/Label" })
		{
			Add<UILabel>(cell, label);
		}
		Add<UISprite>(cell, "card_img/card");
		Add<UISprite>(cell, "card_img/rank_icon");
		// action_btn already exists from its label above, so this turns that object into the
		// button and keeps Label as its child.
		GameObject leader = Button(cell, "action_btn", Manager.gameObject, "setLeaderCardButton");
		JSONlink link = new JSONlink();
		link.action = "scn_card_leader";
		leader.AddComponent<utlUILink>()._link = link;
		leader.AddComponent<utlUIButtonProc>();
		cell.AddComponent<CardComponentData>();
		return cell;
	}

	public static void Build()
	{
		GameObject root = new GameObject("UI_card_list");
		// A collider on the list camera, which the detail test expects to be switched off while
		// the detail is open.
		Add<Camera>(root, "Camera").gameObject.AddComponent<BoxCollider>();
		Manager = Add<SceneCardListManager>(root, "card_list_mgr");
		// The leader cell and the dummy cell sit outside the grid.
		Manager._leaderCell = Cell(root, "leader_cell", "jumpCardDetailLearder");
		Manager._dummyCell = Child(root, "dummy_cell");

		List = Add<CardComponentList>(root, "card_list_list");
		List.gameObject.AddComponent<utlUICloseUpList>();
		List._uiGrid = Add<UIGrid>(List.gameObject, "grid");
		// Ten cells make one page of the list: 24 cards fill pages of 10, 10 and 4.
		for (int i = 0; i < 10; i++)
		{
			Cell(List._uiGrid.gameObject, "card_cell_" + i, "jumpCardDetail");
		}
		CardComponentPage page = Add<CardComponentPage>(root, "card_list_page");
		page._card_list_Obj = List;
		// Five page buttons, page_1 to page_5, each with a Label.
		for (int i = 1; i <= 5; i++)
		{
			GameObject button = Button(page.gameObject, "page_" + i, null, null);
			Add<UILabel>(button, "Label");
			page._page_list.Add(button);
		}
		List._pageObj = page.gameObject;
		Manager._listObj = List;

		Manager._tab_group = Add<CardComponentTabGroup>(root, "tab_group");
		Manager._tab_group._tabButton = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			CardComponentTabButton tab = Add<CardComponentTabButton>(Manager._tab_group.gameObject, "tab_" + i);
			tab._tabGroup = Manager._tab_group;
			tab._cardList = List;
			// The tab index is cast straight to a sort element, so tab_i uses value i.
			tab._sortElement = (CardSystem.enmSortElement)i;
			Manager._tab_group._tabButton[i] = tab.gameObject;
		}
		Popup = Manager._popupObj = Add<utlUICardPopUpList>(root, "sort_popup");
		// A change of selection calls selectSortType on the list.
		Popup.eventReceiver = List.gameObject;
		Popup.functionName = "selectSortType";

		GameObject detail = new GameObject("UI_card_detail_Root");
		Detail = Add<SceneCardDetailManager>(detail, "__CardDetailMgr");
		Detail._name = Add<UILabel>(detail, "Anchor/Panel/name");
		Detail._level = Add<UILabel>(detail, "Anchor/Panel/level");
		Detail._card_img = Add<UISprite>(detail, "Anchor/Panel/card");
		Detail._rank_icon = Add<UISprite>(detail, "Anchor/Panel/rank_icon");
		Detail._big_img = Add<UISprite>(detail, "Panel/card_detail_big_img");
		// 650 by 860 is the big picture's design size; the zoom test doubles it.
		Detail._big_img.transform.localScale = new Vector3(650, 860, 1);
		Button(detail, "btn_close", Detail.gameObject, "closeCardDetail");
		SceneCardDetailBigManager big = Add<SceneCardDetailBigManager>(detail, "big");
		Add<Camera>(detail, "Camera");
		// The zoom's close button sits under the detail camera, which the zoom test moves and then
		// expects to be put back.
		Button(detail, "Camera/btn_big_close", big.gameObject, "colseCardDetail").AddComponent<utlUIButtonColor>();
	}
}
