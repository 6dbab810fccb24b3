/*
 * Tests the deck hub and the deck editor by building both screen roots under an inactive scn_deck
 * object, activating it and requesting the scn_deck reply. The tests then tap tabs, cards, slots
 * and buttons and check panel positions, labels, requests and the stored decks. Open sets the hub,
 * editor and deck fields that Edit, Back and Place read, so those helpers need Open first. Two
 * tests need no scene and start from TestEnv.Clean, and one needs only the reply.
 */
using System;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The deck screens: the hub (pjkDeckEditManager, deck tabs) and the editor (pjkDeckSelectManager, deck,
/// owned-card list, gear skill slots, skill list). Each test builds the objects the deck scene would hold and
/// feeds them the scn_deck reply.
/// </summary>
public class DeckTests
{
	/// <summary>
	/// Set by Open and read by the helpers and by the tests.
	/// </summary>
	private pjkDeckEditManager hub;
	private pjkDeckSelectManager editor;
	private pjkDeckComponentDeckArea deck;

	/// <summary>
	/// Places the object at local x, with y and z at zero. The models sit at 2000, and the editor's
	/// panel and sort window at -800.
	/// </summary>
	private static GameObject Go(string name, GameObject parent, float x = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, 0, 0);
		return go;
	}

	private static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	// A model (template) with its components and a child label.
	private static GameObject Model(string name, GameObject parent, params Type[] types)
	{
		GameObject go = Go(name, parent);
		Add<UILabel>("Label", go);
		foreach (Type type in types)
		{
			go.AddComponent(type);
		}
		return go;
	}

	private static UICamera RootCamera(GameObject root)
	{
		// Away later checks that the UICamera, the Camera and the collider are all disabled.
		UICamera cam = Add<UICamera>("camera", root);
		cam.gameObject.AddComponent<Camera>();
		cam.gameObject.AddComponent<BoxCollider>();
		return cam;
	}

	private static GameObject Panel(string name, GameObject root, float x)
	{
		GameObject go = Go(name, root, x);
		// The slide components on each panel; the tests check the 0 and -800 positions after Edit
		// and Back.
		go.AddComponent<utlVirtualAreaAnimation>();
		go.AddComponent<utlUISlideAnime>();
		return go;
	}

	private static utlUILink Button(string name, GameObject parent, pjkDeckComponentDeckArea target, string function)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<BoxCollider>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target.gameObject;
		message.functionName = function;
		go.AddComponent<utlUIButtonProc>();
		utlUILink link = go.AddComponent<utlUILink>();
		// As Unity's serializer fills it.
		link._link = new JSONlink { object_list = new JSONobjct_list() };
		return link;
	}

	private static pjkDeckComponentDeckArea DeckArea(GameObject parent, GameObject card, GameObject dummy)
	{
		pjkDeckComponentDeckArea area = Add<pjkDeckComponentDeckArea>("deck", parent);
		area._card_Prefab = card;
		area._carddummy_Prefab = dummy;
		return area;
	}

	/// <summary>
	/// The deck scene (the editor waiting off screen at x=-800), then the reply of the stand-in server.
	/// </summary>
	private void Open()
	{
		GameObject scene = new GameObject("scn_deck");
		// Building under an inactive root holds back the components' Awake until every field has
		// been assigned at scene.SetActive(true).
		scene.SetActive(false);
		GameObject models = Go("models", scene, 2000);
		// The chip, empty and item models get this component set, while the lock and not models
		// get only pjkDeckCardGearSkill.
		Type[] chip = { typeof(pjkDeckCardGearSkill), typeof(pjkDeckComponentSkillSelect), typeof(BoxCollider) };
		GameObject card = Model("card", models, typeof(pjkDeckCard), typeof(pjkDeckComponentSelect), typeof(BoxCollider));
		GameObject dummy = Model("dummy", models, typeof(pjkDeckCard), typeof(pjkDeckComponentSelect), typeof(BoxCollider));
		// Slots are clones named by index and model, such as "2_dummy(Clone)" and "2_card(Clone)",
		// and a dummy slot is marked isDummy.
		dummy.GetComponent<pjkDeckCard>().isDummy = true;

		GameObject hubRoot = Go("UI_deck_edit", scene);
		hub = Add<pjkDeckEditManager>("_UI_deck_edit_manager", hubRoot);
		hub._ui_root_camera = RootCamera(hubRoot);
		hub._ui_root_panel = hub._ui_root_anchor = Panel("hub", hubRoot, 0);
		hub._ui_deck_edit_card_deck = DeckArea(hub._ui_root_panel, card, dummy);
		pjkDeckComponentSelectTabControl tabs = hub._ui_deck_edit_tab_control = Add<pjkDeckComponentSelectTabControl>("tabs", hub._ui_root_panel);
		tabs._deckArea = hub._ui_deck_edit_card_deck;
		// Four tabs, tab0 to tab3, each pointing back at the control; Edit taps "tab" + no.
		tabs._tabObject = new pjkDeckComponentSelectTabObject[4];
		for (int i = 0; i < 4; i++)
		{
			tabs._tabObject[i] = Add<pjkDeckComponentSelectTabObject>("tab" + i, tabs.gameObject);
			tabs._tabObject[i]._tabControl = tabs;
		}

		GameObject root = Go("UI_deck_select", scene);
		editor = Add<pjkDeckSelectManager>("_UI_deck_select_manager", root);
		// The select manager sits on the editor's own object and shares the one deck area with the
		// editor.
		pjkDeckComponentSelectManager select = editor._ui_deck_select_select_manager = editor.gameObject.AddComponent<pjkDeckComponentSelectManager>();
		editor._ui_root_camera = RootCamera(root);
		GameObject panel = editor._ui_main_panel = Panel("editor", root, -800);
		editor._ui_sub_panel = Go("sort_window", root, -800);
		deck = select._deckArea = editor._ui_deck_select_card_deck = DeckArea(panel, card, dummy);
		deck._EditDeck = true;
		deck._attack = Add<UILabel>("atk", panel);
		deck._deffense = Add<UILabel>("def", panel);
		deck._cost = Add<UILabel>("cost", panel);
		deck._submit_button = Button("btn_deck_submit", panel, deck, "submitPrepareDeck");
		deck._cancel_button = Button("btn_deck_cancel", panel, deck, "cancelPrepareDeck");
		deck._cardArea = editor._ui_deck_select_card_list = Add<pjkDeckComponentCardArea>("cards", panel);
		deck._cardArea._card_Prefab = card;
		deck._cardArea._uiGrid = Add<UIGrid>("grid", deck._cardArea.gameObject);
		pjkDeckComponentSkillDeckArea skills = deck._skillDeckArea = editor._ui_deck_select_skill_deck = Add<pjkDeckComponentSkillDeckArea>("skills", Go("skill_btn", panel));
		skills._deckArea = deck;
		skills._normalSkillPrefabs = Model("chip", models, chip);
		skills._errorSkillPrefabs = Model("empty", models, chip);
		skills._lockSkillPrefabs = Model("lock", models, typeof(pjkDeckCardGearSkill));
		skills._notSkillPrefabs = Model("not", models, typeof(pjkDeckCardGearSkill));
		pjkDeckComponentSkillListArea list = editor._ui_deck_select_skill_list = Add<pjkDeckComponentSkillListArea>("list", Go("list_btn", panel));
		list._selectManager = select;
		select._skillCloneObject = Model("item", models, chip);
		list._uidraggablePanel = Add<utlUIDraggablePanel>("drag", list.gameObject);
		list._uiGrid = Add<UIGrid>("grid", list._uidraggablePanel.gameObject);
		// One tab group serves as both the main and the sub tab control.
		editor._ui_deck_select_main_tab_control = editor._ui_deck_select_sub_tab_control = Add<pjkDeckComponentTabGroupElement>("tab_group", panel);
		editor._ui_deck_select_sort_button = Add<pjkDeckComponentSortTypeButton>("sort_btn", panel);
		Add<BoxCollider>("UI_deck_select_card_to_skill_btn", panel);
		scene.SetActive(true);
		TestEnv.Request("scn_deck");
	}

	// A deck tab of the hub, then the hub hands over to the editor.
	private void Edit(int no)
	{
		// Taps the tab and then starts the hub's out animation. Ninety steps let the slides
		// finish.
		UICamera.Tap(GameObject.Find("tab" + no));
		hub.InitDeckEditOutAnimation();
		Engine.Run(90);
	}

	private void Back()
	{
		editor.InitDeckSelectOutAnimation();
		Engine.Run(90);
	}

	// Taps a card of the owned-card list, then a slot of the edited deck.
	private void Place(int id, string slot)
	{
		// Taps every listed card with that id, then the deck slot found by its child name.
		foreach (pjkDeckCard card in deck._cardArea._uiGrid.GetComponentsInChildren<pjkDeckCard>())
		{
			if (card.data.user_card_id == id)
			{
				UICamera.Tap(card.gameObject);
			}
		}
		UICamera.Tap(deck.transform.Find(slot).gameObject);
		Engine.Run(2);
	}

	private static void Tap(string path)
	{
		UICamera.Tap(GameObject.Find(path));
		TestEnv.Settle();
	}

	private static void Away(UICamera cam)
	{
		Assert.False(cam.enabled || cam.GetComponent<Camera>().enabled || cam.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void ADeckTabOpensTheEditorAndBackStoresTheSubmittedDeck()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Open();
			Edit(2);
			// Deck 2 opens with cost 14/20, with the hub slid to -800 and its camera, view and
			// collider all off.
			Assert.Equal(-800, hub._ui_root_panel.transform.localPosition.x);
			Assert.Equal(0, editor._ui_main_panel.transform.localPosition.x);
			Assert.Equal("14/20", deck._cost.text);
			Away(hub._ui_root_camera);

			Place(104, "2_dummy(Clone)");
			Tap("btn_deck_submit");
			Back();
			Assert.Equal(0, hub._ui_root_panel.transform.localPosition.x);
			Assert.Equal(-800, editor._ui_main_panel.transform.localPosition.x);
			Away(editor._ui_root_camera);
			// The stored deck 2 holds 104 at index 2, and the hub's slot 2 is now a card clone.
			Assert.Equal(104, pjkDeckSystemData.getDeckData(2).user_card_id_list[2]);
			Assert.Equal(104, hub._ui_deck_edit_card_deck.transform.Find("2_card(Clone)").GetComponent<pjkDeckCard>().data.user_card_id);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AnOwnDeckReplyWithoutItsListKeepsTheDecks()
	{
		TestEnv.Clean();
		pjkDeckDataDeck[] decks = pjkDeckSystemData._ownDeckList;
		JSONown_deck own = new JSONown_deck();
		// A reply with only cur_deck_no and no deck list.
		own.parse(new System.Collections.Hashtable { { "cur_deck_no", 1L } });
		own.onPostLoadScene();
		Assert.Same(decks, pjkDeckSystemData._ownDeckList);
	}

	[Fact]
	public void ACardDroppedOrReleasedNoLongerFollowsADrag()
	{
		TestEnv.Clean();
		foreach (string end in new string[] { "OnDrop", "OnPress" })
		{
			// OnDrop and then OnPress with false each end a drag.
			GameObject card = new GameObject("card");
			card.AddComponent<UIEventListener>();
			card.AddComponent<pjkDeckComponentDrag>();
			// One step lets the new components start before events are sent.
			Engine.Step();
			UICamera.Notify(card, "OnDrag", new Vector2(5, 0));
			// A drag of 5 moves the card by 5; the drag after the end event leaves it where it
			// was.
			Assert.Equal(5, card.transform.localPosition.x);
			UICamera.Notify(card, end, end == "OnPress" ? (object)false : null);
			UICamera.Notify(card, "OnDrag", new Vector2(5, 0));
			Assert.Equal(5, card.transform.localPosition.x);
		}
	}

	[Fact]
	public void CardsArePlacedUnderTheCostLimitThenSubmittedOrCancelled()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Open();
			Edit(2);
			Place(104, "2_dummy(Clone)");
			// Placing card 104 raises the cost from 14/20 to 17/20; after card 103 the cost stays
			// at 17/20.
			Assert.Equal("17/20", deck._cost.text);
			Assert.Equal("24", deck._attack.text);
			Assert.Equal("21", deck._deffense.text);
			Place(103, "3_dummy(Clone)");
			Assert.Equal("17/20", deck._cost.text);

			int sent = TestEnv.Requests(server, "=true");
			// Cancel asks first, and confirming the question sends no request.
			Tap("btn_deck_cancel");
			Assert.Contains("前の画面に戻りますか", TestEnv.Text("window_general(Clone)/Message"));
			Tap("window_general(Clone)/OKButton");
			Assert.Equal(sent, TestEnv.Requests(server, "=true"));

			Tap("btn_deck_submit");
			string request = TestEnv.LastRequest(server);
			Assert.StartsWith("GET /scn_deck_submit=true", request);
			// Slot 2 now holds 104, empty slots are sent as 0, and index 8 carries 201 beside the
			// skill ids.
			Assert.Contains("&deck_no=2&user_card_id_list[0]=101&user_card_id_list[1]=102&user_card_id_list[2]=104&user_card_id_list[3]=0&", request);
			Assert.Contains("[8]=201&user_deck_skill_id_list[0]=301&user_deck_skill_id_list[1]=302&user_deck_skill_id_list[2]=0&", request);

			// A deck already over the limit shows it and only gets a notice.
			Back();
			Edit(3);
			// Deck 3 is already over the limit and is shown in red markup. Submitting gives a
			// single-button notice and sends nothing.
			Assert.Equal("[ff0000]23/20[######]", deck._cost.text);
			sent = TestEnv.Requests(server, "=true");
			Tap("btn_deck_submit");
			Assert.Null(GameObject.Find("window_general(Clone)/NGButton"));
			Tap("window_general(Clone)/OKButtonSingle");
			Assert.Equal(sent, TestEnv.Requests(server, "=true"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ChipsGoIntoTheOpenGearSlotsAndANewGearEmptiesThem()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Open();
			Edit(1);
			Transform skills = deck._skillDeckArea.transform;
			// Slot 1 is empty and takes taps, slot 2 is locked and shows "Lv 10", and slot 3 is
			// shown as not usable.
			Assert.True(UICamera.Tap(skills.Find("1_empty(Clone)").gameObject));
			Assert.Equal("Lv 10", skills.Find("2_lock(Clone)").GetComponentInChildren<UILabel>().text);
			Assert.True(skills.Find("3_not(Clone)").gameObject.activeInHierarchy);

			// The third list item, then slot 0, fills that slot with Chip 03, and the submit sends
			// 303 at index 0.
			UICamera.Tap(editor._ui_deck_select_skill_list._uiGrid.transform.GetChild(2).gameObject);
			Assert.True(UICamera.Tap(skills.Find("0_empty(Clone)").gameObject));
			Engine.Run(2);
			Assert.Equal("Chip 03", skills.Find("0_chip(Clone)").GetComponentInChildren<UILabel>().text);
			Tap("btn_deck_submit");
			Tap("window_general(Clone)/OKButton");
			Assert.Contains("&user_deck_skill_id_list[0]=303&", TestEnv.LastRequest(server));

			// Placing card 202 on slot 8 resets the skill ids to -1 through -4 and empties slot 0
			// again.
			Place(202, "8_card(Clone)");
			Assert.Equal(new int[] { -1, -2, -3, -4 }, deck.getUseDeck().user_skill_id_list);
			Assert.NotNull(skills.Find("0_empty(Clone)"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheSkillListHasAnItemPerChipAndOnlyVisibleOnesTakeTaps()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Open();
			Edit(2);
			Transform grid = editor._ui_deck_select_skill_list._uiGrid.transform;
			// Fourteen items for the chips: item 2 takes taps and item 3 does not. After Back, not
			// even item 0 does.
			Assert.Equal(14, grid.childCount);
			Assert.Equal("Chip 01", grid.GetChild(0).GetComponentInChildren<UILabel>().text);
			Assert.Equal("Chip 14", grid.GetChild(13).GetComponent<pjkDeckCardGearSkill>().data.name);
			Assert.True(grid.GetChild(2).GetComponent<BoxCollider>().enabled);
			Assert.False(grid.GetChild(3).GetComponent<BoxCollider>().enabled);

			Back();
			Assert.False(grid.GetChild(0).GetComponent<BoxCollider>().enabled);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ChipsInNoDeckAreOfferedForSaleAndAtMostTenPicked()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Request("scn_deck");
			// Works from the reply alone: 11 chips are sellable, 301, 302 and 314 are never
			// listed, and picking stops at 10.
			Assert.True(SkillChipManager.setSkillData());
			Assert.Equal(11, SkillChipManager.getSellSkillNum());
			SkillChipManager.resetSelectChip();
			foreach (pjkDeckDataSkill chip in SkillChipManager.getSkillList())
			{
				Assert.DoesNotContain(chip.user_skill_id, new int[] { 301, 302, 314 });
				SkillChipManager.addSelectChip(chip);
			}
			Assert.Equal(10, SkillChipManager.getSelectNum());
		}
		finally
		{
			server.Stop();
		}
	}
}
