using System;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Fusion, evolution and selling. Screens are engine content, so Open builds the objects the
/// composite screens hold and feeds them the reply; the test sends reachOutAnimationEnd where the
/// screens' animations would.
/// </summary>
public class CompositeTests
{
	/// <summary>
	/// Names of the screen roots. Screen creates roots under these names, Shown and
	/// CompositeManager.setActive find screens by them, and Out reaches each manager as root +
	/// "/mgr".
	/// </summary>
	const string Top = "UI_composite_Root", Select = "UI_composite_select_Root", Auto = "UI_composite_auto_Root", Manual = "UI_composite_manual_Root",
		Confirm = "UI_composite_confirm_Root", Result = "UI_composite_result_Root", Sell = "UI_composite_sell_Root",
		SellConfirm = "UI_composite_sell_confirm_Root", SellResult = "UI_composite_sell_result_Root";

	/// <summary>
	/// Creates a named object, parents it when a parent is given, and adds each component type in
	/// order. It returns the object so that callers can chain further children or components onto
	/// it.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] types)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root, as with the back "Button" and
		// "composite_err_text".
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		foreach (Type type in types)
		{
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>
	/// One UILabel object per name, which TestEnv.Text later reads by name.
	/// </summary>
	static void Labels(GameObject parent, params string[] names)
	{
		foreach (string name in names)
		{
			Make(name, parent, typeof(UILabel));
		}
	}

	/// <summary>
	/// A tappable button: a collider plus a UIButtonMessage that sends the given function name to
	/// the target's object, with a link and a button proc beside it. A null target leaves the
	/// message with no target object.
	/// </summary>
	static GameObject Button(string name, GameObject parent, Component target, string function)
	{
		GameObject go = Make(name, parent, typeof(BoxCollider), typeof(UIButtonMessage), typeof(utlUILink), typeof(utlUIButtonProc));
		go.GetComponent<UIButtonMessage>().target = target == null ? null : target.gameObject;
		go.GetComponent<UIButtonMessage>().functionName = function;
		return go;
	}

	/// <summary>
	/// A tick box that reports through "setCheckBox" to the receiver's object. A null receiver
	/// leaves eventReceiver empty, as for the auto filter boxes, which are gathered into a
	/// CardComponentCheckBox instead.
	/// </summary>
	static UICheckbox Check(string name, GameObject parent, Component receiver)
	{
		UICheckbox box = Make(name, parent, typeof(BoxCollider), typeof(UICheckbox)).GetComponent<UICheckbox>();
		box.eventReceiver = receiver == null ? null : receiver.gameObject;
		box.functionName = "setCheckBox";
		return box;
	}

	static void Image(string name, GameObject parent)
	{
		// The named holder, with a "rank_icon" UISprite child under it.
		Make("rank_icon", Make(name, parent), typeof(UISprite));
	}

	// A screen root with its camera and its manager.
	static T Screen<T>(string root) where T : Component
	{
		// The root has no parent, so it can be found by its bare name. The manager sits directly
		// under it as "mgr", which is what Root and Out depend on.
		GameObject go = Make(root, null);
		Make("Camera", go, typeof(Camera), typeof(BoxCollider));
		return Make("mgr", go, typeof(T)).GetComponent<T>();
	}

	// A card list of ten cells (a tick box in each, or a button to select) with its pager.
	static CardComponentList List(GameObject root, string name, CardComponentList.enmListType type, string cell, Component select)
	{
		// The grid object carries the grid, the list and the close-up component together, and the
		// list's _uiGrid points back at that same grid.
		GameObject go = Make(name, root, typeof(UIGrid), typeof(CardComponentList), typeof(utlUICloseUpList));
		CardComponentList list = go.GetComponent<CardComponentList>();
		list._list_type = type;
		list._uiGrid = go.GetComponent<UIGrid>();
		// The pager is a sibling named after the list plus "_page", holding a single page "p1".
		list._pageObj = Make(name + "_page", root, typeof(CardComponentPage));
		list._pageObj.GetComponent<CardComponentPage>()._page_list.Add(Make("p1", list._pageObj));
		// Cells are named cell + index, so "sel_cell6" is the seventh cell. With a select target
		// each cell gets a "btn" that calls selectBaseCard on it; otherwise each cell gets a
		// "check" box that reports to the cell's own CardComponentData.
		for (int i = 0; i < 10; i++)
		{
			CardComponentData data = Make(cell + i, go, typeof(CardComponentData)).GetComponent<CardComponentData>();
			if (select != null)
			{
				Button("btn", data.gameObject, select, "selectBaseCard");
			}
			else
			{
				Check("check", data.gameObject, data);
			}
		}
		return list;
	}

	// The sort pop-up of a list, named after it.
	static utlUICardPopUpList Popup(GameObject root, CardComponentList list)
	{
		// Named list name + "_pop", which is how Choose finds it. It notifies the list's object
		// through "selectSortType".
		utlUICardPopUpList popup = Make(list.name + "_pop", root, typeof(utlUICardPopUpList)).GetComponent<utlUICardPopUpList>();
		popup.eventReceiver = list.gameObject;
		popup.functionName = "selectSortType";
		return popup;
	}

	static GameObject Root(Component manager)
	{
		// Screen puts the manager directly under the screen root, so the manager's parent is that
		// root.
		return manager.transform.parent.gameObject;
	}

	/// <summary>
	/// The objects of the composite screens; the sub-screens are hidden at start, as the reply's obj
	/// actions would.
	/// </summary>
	static void Build()
	{
		// The top screen: the base card cell, the material dummy, the count and coin labels, a
		// tick-box list whose cells are named "top_cell", and composite_btn, which calls
		// selectComposite.
		SceneCompositeManager top = Screen<SceneCompositeManager>(Top);
		GameObject go = Root(top);
		Make("composite_base_card_dummy", go);
		Make("composite_basecard_cell", go, typeof(CardComponentData));
		Make("composite_material_card_dummy", go);
		Labels(go, "composite_material_card_num_text", "composite_coin_num_text", "composite_coin_num_top_text");
		List(go, "composite_list", CardComponentList.enmListType.Type_Select, "top_cell", null);
		Button("composite_btn", go, top, "selectComposite");

		SceneCompositeSelectManager select = Screen<SceneCompositeSelectManager>(Select);
		go = Root(select);
		// The base list uses buttons rather than tick boxes, so each "sel_cell" tap sends
		// selectBaseCard to the select manager.
		select._listObj = List(go, "composite_select_list", CardComponentList.enmListType.Type_Base, "sel_cell", select);
		select._popupObj = Popup(go, select._listObj);
		Button("composite_select_sell_btn", go, select, "selectSell");

		SceneCompositeAutoManager auto = Screen<SceneCompositeAutoManager>(Auto);
		go = Root(auto);
		// Six filter boxes kept in this array order, and the request's filters[i] follow the same
		// order. In the auto test, tapping skill (index 1) and strong (index 4) leaves those two
		// at 0 and the other four at 1.
		auto.gameObject.AddComponent<CardComponentCheckBox>()._checkbox_list = Array.ConvertAll(new string[] { "rare", "skill", "auto", "lv", "strong", "attribute" }, name => Check("composite_auto_checkbox_" + name, go, null));
		Button("composite_auto_btn", go, auto, "selectAuto");
		Button("composite_auto_manual_btn", go, auto, "seleceSelf");

		SceneCompositeManualManager manual = Screen<SceneCompositeManualManager>(Manual);
		go = Root(manual);
		manual._listObj = List(go, "composite_manual_list", CardComponentList.enmListType.Type_Select, "man_cell", null);
		manual._popupObj = Popup(go, manual._listObj);
		Labels(go, "composite_manual_coin_num_text", "composite_manual_coin_num_money_text");
		Button("composite_manual_btn", go, manual, "selectMaterialCard");
		Button("composite_manual_all_select_btn", go, manual, "setAllSelect");
		Button("change_btn", go, manual, "selectBaseCard");
		// The sell button holder starts at (100, 0, 5). The manual test checks that only its y is
		// moved, to -2625.
		Make("composite_manual_sell_btn_obj", go).transform.localPosition = new Vector3(100, 0, 5);

		SceneCompositeConfirmManager confirm = Screen<SceneCompositeConfirmManager>(Confirm);
		go = Root(confirm);
		// Single, triple and multi holders for the chosen materials; only the single holder gets
		// an image here.
		confirm._select_card_single = Make("composite_confirm_materialcard_single", go);
		confirm._select_card_triple = Make("composite_confirm_materialcard_triple", go);
		confirm._select_card_multi = Make("composite_confirm_materialcard_multi", go);
		Image("composite_confirm_materialcard_single_img", confirm._select_card_single);
		Image("composite_confirm_basecard_img", go);
		// The caution box reports to the confirm manager, and the ok button below is built with no
		// target and no function.
		Check("composite_confirm_caution_checkbox", go, confirm);
		Button("composite_confirm_ok_btn", go, null, null);

		// The prefab's link, which the result screen fills from the dictionary.
		Button("composite_result_continue_btn", Root(Screen<SceneCompositeResultManager>(Result)), null, "OnLinkTrigger").GetComponent<utlUILink>()._link = new JSONlink();

		SceneCompositeSellManager sell = Screen<SceneCompositeSellManager>(Sell);
		go = Root(sell);
		sell._listObj = List(go, "composite_sell_list", CardComponentList.enmListType.Type_Sell, "sell_cell", null);
		sell._popupObj = Popup(go, sell._listObj);
		Labels(go, "composite_sell_sales_value_text", "composite_sell_sales_value_money_text");
		Button("composite_sell_btn", go, sell, "selectSell");

		SceneSellConfirmManager sellConfirm = Screen<SceneSellConfirmManager>(SellConfirm);
		go = Root(sellConfirm);
		sellConfirm._select_card_single = Make("composite_sell_confirm_sellcard_single", go);
		sellConfirm._select_card_triple = Make("composite_sell_confirm_sellcard_triple", go);
		sellConfirm._select_card_multi = Make("composite_sell_confirm_sellcard_multi", go);
		// The triple holder of the sell confirm screen gets two images, _00 and _01.
		Image("composite_sell_confirm_sellcard_triple_img_00", sellConfirm._select_card_triple);
		Image("composite_sell_confirm_sellcard_triple_img_01", sellConfirm._select_card_triple);
		Labels(go, "composite_sell_confirm_sellsvalue_card_num_text", "composite_sell_confirm_sellsvalue_value_text");
		Check("composite_sell_confirm_caution_checkbox", go, sellConfirm);
		Button("composite_sell_confirm_ok_btn", go, sellConfirm, "selectSellOk");

		Labels(Root(Screen<SceneSellResultManager>(SellResult)), "composite_sell_result_sellsvalue_card_num_text", "composite_sell_result_sellsvalue_value_text");

		// A root-level "Button" with utlUIButtonColor. The tests tap it to go back and check
		// whether its UIButtonMessage is enabled.
		Button("Button", null, null, null).AddComponent<utlUIButtonColor>();
		Labels(null, "composite_err_text");
		// Hides every sub-screen through CompositeManager.setActive; only the top root is left
		// shown.
		foreach (string root in new string[] { Select, Auto, Manual, Confirm, Result, Sell, SellConfirm, SellResult })
		{
			CompositeManager.setActive(root, false);
		}
	}

	/// <summary>
	/// The reply, then the screen (its managers read evolution at Start), then the reply again for
	/// the links of its buttons.
	/// </summary>
	static void Open(string reply)
	{
		TestEnv.Request(reply);
		Build();
		TestEnv.Request(reply);
	}

	// A test on the screen of a reply, from a new start.
	static void Run(string reply, Action<StandInServer> test)
	{
		// The finally block stops the server even when the test delegate throws.
		StandInServer server = TestEnv.Start();
		try
		{
			Open(reply);
			test(server);
		}
		finally
		{
			server.Stop();
		}
	}

	static void Tap(string name)
	{
		// Passing the name as the assertion message makes a failed tap report which object it was;
		// Settle then lets the tap's effects run.
		Assert.True(UICamera.Tap(GameObject.Find(name)), name);
		TestEnv.Settle();
	}

	// The end of the screen's out animation.
	static void Out(string root)
	{
		// Sends reachOutAnimationEnd to the screen's "mgr", then runs three engine steps so the
		// next screen can come up.
		GameObject.Find(root + "/mgr").SendMessage("reachOutAnimationEnd");
		Engine.Run(3);
	}

	static bool Shown(string root)
	{
		// GameObject.Find only returns active objects, so a hidden screen counts as not shown.
		return GameObject.Find(root) != null;
	}

	// The cards the list's shown cells hold.
	static string Cells(string list)
	{
		// Joins the user_card_id of each active CardComponentData under the list in hierarchy
		// order. Inactive cells are skipped, so a list showing two cards gives something like
		// "11,10".
		return string.Join(",", Array.ConvertAll(GameObject.Find(list).GetComponentsInChildren<CardComponentData>(), cell => cell.Data.user_card_id));
	}

	static string Err()
	{
		return TestEnv.Text("composite_err_text");
	}

	// Chooses a sort in the list's pop-up.
	static void Choose(string list, string sort)
	{
		// Sets the selection on the pop-up that Popup wired to the list through selectSortType.
		GameObject.Find(list + "_pop").GetComponent<utlUICardPopUpList>().selection = sort;
	}

	static UICheckbox Box(string name)
	{
		return GameObject.Find(name).GetComponent<UICheckbox>();
	}

	[Fact]
	public void BaseIsChosenFromTheSortedListAndLeadsOnByKind()
	{
		Run("scn_composite", server =>
		{
			// All but materials and sell cards, by ATK+DEF high (the default saved sort 11).
			Assert.Equal("8,7,6,5,4,2,3,1,14,15", Cells("composite_select_list"));

			// Card 2 is at its level cap without a skill.
			Tap("sel_cell5/btn");
			Assert.Equal("2", Err());
			Assert.Null(CompositeManager.base_card);

			// Gear goes on to manual, a character to auto; the id is saved.
			Tap("sel_cell7/btn");
			Out(Select);
			Assert.True(Shown(Manual));
			Assert.Equal(1, SystemGlobalData.instance.composite._data._base_id);
			// change_btn takes manual back to the select screen, so a second base can be picked.
			Tap("change_btn");
			Out(Manual);
			Tap("sel_cell6/btn");
			Out(Select);
			Assert.True(Shown(Auto));
			Assert.Equal(3, SystemGlobalData.instance.composite._data._base_id);
		});
	}

	[Fact]
	public void AutoSendsTheBaseAndFiltersAndTheReplyFillsTheTopScreen()
	{
		Run("scn_composite", server =>
		{
			Tap("sel_cell6/btn");
			Out(Select);
			Tap("composite_auto_checkbox_skill");
			Tap("composite_auto_checkbox_strong");

			// Editing the button's link action points the next tap at the
			// "scn_composite_auto_none" reply instead.
			JSONlink link = GameObject.Find("composite_auto_btn").GetComponent<utlUILink>()._link;
			link.action = "scn_composite_auto_none";
			Tap("composite_auto_btn");
			// The base is card 3, and the six filter flags follow the order of the auto check box
			// array in Build.
			Assert.Contains("&user_card_id=3&filters[0]=1&filters[1]=0&filters[2]=1&filters[3]=1&filters[4]=0&filters[5]=1&", TestEnv.LastRequest(server));
			// With the _none reply the error label reads 5 and the auto screen stays shown.
			Assert.Equal("5", Err());
			Assert.True(Shown(Auto));

			link.action = "scn_composite_auto";
			Tap("composite_auto_btn");
			Out(Auto);
			// The auto reply filled two of the ten material slots, with cards 11 and 10.
			Assert.Equal("11,10", Cells("composite_list"));
			Assert.Equal("2 / 10", TestEnv.Text("composite_material_card_num_text"));
			// (600 + 101) x 75% rounded up, more than the 500 held.
			Assert.Equal("526", TestEnv.Text("composite_coin_num_text"));
			Assert.Equal(Color.red, GameObject.Find("composite_coin_num_text").GetComponent<UILabel>().color);
		});
	}

	[Fact]
	public void MaterialsPickedByHandGoToTheTopScreenWithinTheMoney()
	{
		Run("scn_composite", server =>
		{
			Tap("sel_cell6/btn");
			Out(Select);
			Tap("composite_auto_manual_btn");
			Out(Auto);
			// Characters, materials and sell cards by ATK+DEF low; no gear, leader, deck card or base.
			Assert.Equal("13,12,9,10,11,2,4,5,6,7", Cells("composite_manual_list"));
			// The sell button goes below the list and keeps its own x and z.
			Assert.Equal(new Vector3(100, -2625, 5), GameObject.Find("composite_manual_sell_btn_obj").transform.localPosition);

			// All select ticks all ten cells: the count reads 10, and the cost of 678 is wrapped
			// in red markup against the 500 held.
			Tap("composite_manual_all_select_btn");
			Assert.Equal("10", TestEnv.Text("composite_manual_coin_num_text"));
			Assert.Equal("[ff0000]678[######] / 500", TestEnv.Text("composite_manual_coin_num_money_text"));
			Tap("composite_manual_btn");
			// Confirming while the cost is over the money shows error 1 and stays on manual; a
			// second all-select tap then clears every tick.
			Assert.Equal("1", Err());
			Tap("composite_manual_all_select_btn");
			Assert.Equal("0", TestEnv.Text("composite_manual_coin_num_text"));

			// Cells 0 and 1 hold cards 13 and 12 in the list order shown above.
			Tap("man_cell0/check");
			Tap("man_cell1/check");
			Assert.Equal("2", TestEnv.Text("composite_manual_coin_num_text"));
			// 2 x 101 at 75% is 151.5, rounded up.
			Assert.Equal("152 / 500", TestEnv.Text("composite_manual_coin_num_money_text"));
			Tap("composite_manual_btn");
			Out(Manual);
			Assert.Equal("13,12", Cells("composite_list"));
		});
	}

	[Fact]
	public void ConfirmAsksConsentForRareMaterialsThenSendsTheFusion()
	{
		Run("scn_composite", server =>
		{
			Tap("sel_cell6/btn");
			Out(Select);
			Tap("composite_auto_btn");
			Out(Auto);
			// Unticking the dearer material brings the cost within the money.
			Tap("top_cell0/check");
			Assert.Equal("76", TestEnv.Text("composite_coin_num_text"));
			Tap("composite_btn");
			Assert.True(Shown(Confirm));

			// Material 10 is of rarity 3.
			Assert.True(Shown("composite_confirm_caution_checkbox"));
			// Assert.Same on the stored string shows that no new request was made while the
			// caution box is unticked.
			string before = TestEnv.LastRequest(server);
			Tap("composite_confirm_ok_btn");
			Assert.Same(before, TestEnv.LastRequest(server));
			Tap("composite_confirm_caution_checkbox");
			Tap("composite_confirm_ok_btn");
			Assert.StartsWith("GET /scn_composite_fusion=true", TestEnv.LastRequest(server));
			// Fusion sends mode 0, base card 3 and a list holding material 10.
			Assert.Contains("&mode=0&user_card_id=3&user_card_id_list[0]=10&", TestEnv.LastRequest(server));
			// After the fusion request, the deck card list, the composite card load and the base
			// card are all cleared.
			Assert.False(pjkDeckSystemData.isCardList());
			Assert.False(CompositeCardManager.isLoadCard());
			Assert.Null(CompositeManager.base_card);
		});
	}

	[Fact]
	public void EvolutionTakesOneMaterialByHandAndSendsItsOwnAction()
	{
		Run("scn_composite_evolution", server =>
		{
			// The evolution reply opens directly on the select screen.
			Assert.True(Shown(Select));
			Tap("sel_cell6/btn");
			Out(Select);
			Assert.True(Shown(Manual));

			Tap("man_cell0/check");
			Tap("man_cell1/check");
			// Ticking a second cell unticks the first, so only one material is held.
			Assert.False(Box("man_cell0/check").isChecked);
			Assert.True(Box("man_cell1/check").isChecked);
			Tap("composite_manual_btn");
			Assert.True(Shown(Confirm));
			Tap("composite_confirm_ok_btn");
			Assert.StartsWith("GET /action_card_evolution=true", TestEnv.LastRequest(server));
			// Evolution sends mode 15 with a single user_card_id_material: card 12, from
			// man_cell1.
			Assert.Contains("&mode=15&user_card_id=3&user_card_id_material=12&", TestEnv.LastRequest(server));
		});
	}

	[Fact]
	public void EvolutionWithNoCardsListedAndNoListObjectStillSetsUpTheSelectScreen()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Request("scn_composite_evolution");
			// Only the select screen is built here, without Build or a second request.
			SceneCompositeSelectManager select = Screen<SceneCompositeSelectManager>(Select);
			select._listObj = List(Root(select), "base_list", CardComponentList.enmListType.Type_Base, "sel_cell", select);
			// Every cell is hidden, so the list shows no card at all.
			foreach (CardComponentData cell in select._listObj.GetComponentsInChildren<CardComponentData>())
			{
				cell.gameObject.SetActive(false);
			}
			Button("composite_btn", Root(select), select, "selectComposite");
			Engine.Run(2);
			// After two steps, the composite_btn under the select root no longer takes taps.
			Assert.False(GameObject.Find("composite_btn").GetComponent<UIButtonMessage>().enabled);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void SellingShowsTheSumAsksConsentForAutoDeckCardsAndShowsTheResult()
	{
		Run("scn_composite", server =>
		{
			Tap("composite_select_sell_btn");
			Out(Select);
			// Newest first, without the leader (15) and the card of deck 1 (14).
			Assert.Equal("13,12,11,10,9,8,7,6,5,4", Cells("composite_sell_list"));
			// Cells 0 and 1 hold cards 13 and 12, which together sell for 500.
			Tap("sell_cell0/check");
			Tap("sell_cell1/check");
			Assert.Equal("2", TestEnv.Text("composite_sell_sales_value_text"));
			Assert.Equal("500", TestEnv.Text("composite_sell_sales_value_money_text"));

			Tap("composite_sell_btn");
			Assert.Equal("2", TestEnv.Text("composite_sell_confirm_sellsvalue_card_num_text"));
			Assert.Equal("500 DP", TestEnv.Text("composite_sell_confirm_sellsvalue_value_text"));
			// Card 13 is in the auto deck.
			Assert.False(GameObject.Find("composite_sell_confirm_ok_btn").GetComponent<UIButtonMessage>().enabled);
			Tap("composite_sell_confirm_caution_checkbox");
			Tap("composite_sell_confirm_ok_btn");
			Assert.StartsWith("GET /scn_composite_sell=true", TestEnv.LastRequest(server));
			// The sold ids are sent in list order, 13 then 12.
			Assert.Contains("&user_card_id_list[0]=13&user_card_id_list[1]=12&", TestEnv.LastRequest(server));

			// Ending the confirm screen's out animation shows the result with the same count and
			// sum. The back "Button" is disabled there.
			Out(SellConfirm);
			Assert.Equal("2", TestEnv.Text("composite_sell_result_sellsvalue_card_num_text"));
			Assert.Equal("500 DP", TestEnv.Text("composite_sell_result_sellsvalue_value_text"));
			Assert.False(GameObject.Find("Button").GetComponent<UIButtonMessage>().enabled);
		});
	}

	[Fact]
	public void ResultContinuesByTheDictionaryAndTheNextScreenCannotGoBack()
	{
		Run("scn_composite", server =>
		{
			Tap("sel_cell6/btn");
			Out(Select);
			// findHideByName reaches the select root while it is hidden, where GameObject.Find
			// would return null.
			GameObject select = SceneRootInfo.findHideByName(Select);
			// As the end of the fusion cut-scene would.
			CompositeManager.setActive(Result, true);
			Engine.Run(2);

			Out(Result);
			Tap("composite_result_continue_btn");
			Assert.StartsWith("GET /scn_composite=true", TestEnv.LastRequest(server));
			// The continue link requests scn_composite with from=fusion.
			Assert.Contains("&from=fusion&", TestEnv.LastRequest(server));
			// The select screen is shown again by hand; it then has no back entry to pop, and the
			// back button stays disabled.
			select.SetActiveRecursively(true);
			Engine.Run(3);
			Assert.Null(CompositeBackRegister.popSceneRegist());
			Assert.False(GameObject.Find("Button").GetComponent<UIButtonMessage>().enabled);
		});
	}

	[Fact]
	public void BackStepsThroughTheScreensThenRequestsItsOwnAction()
	{
		Run("scn_composite", server =>
		{
			Tap("sel_cell6/btn");
			Out(Select);
			Tap("composite_auto_manual_btn");
			Out(Auto);
			Tap("man_cell0/check");
			Tap("composite_manual_btn");
			Out(Manual);
			Assert.True(Shown(Top));

			// Counts requests containing "=true". The three back taps that follow step top,
			// manual, auto and select without adding any.
			int sent = TestEnv.Requests(server, "=true");
			Tap("Button");
			Out(Top);
			Assert.True(Shown(Manual));
			Tap("Button");
			Out(Manual);
			Assert.True(Shown(Auto));
			Tap("Button");
			Out(Auto);
			Assert.True(Shown(Select));
			Assert.Equal(sent, TestEnv.Requests(server, "=true"));

			Tap("Button");
			// A fourth back tap on the select screen sends its own scn_composite request, naming
			// the button in btn_uk.
			Assert.StartsWith("GET /scn_composite=true&user_id=0&d=a&sv=&btn_uk=Button&", TestEnv.LastRequest(server));
		});
	}

	[Fact]
	public void FiltersAndSortsComeBackFromTheSaveData()
	{
		Run("scn_composite", server =>
		{
			Tap("sel_cell6/btn");
			Out(Select);
			// Taps the rare filter and then leaves auto, so the filter state can be saved.
			Tap("composite_auto_checkbox_rare");
			Out(Auto);
			// The list screens are shown so that Choose can find their pop-ups.
			foreach (string root in new string[] { Select, Manual, Sell })
			{
				CompositeManager.setActive(root, true);
			}
			Engine.Run(3);
			Choose("composite_select_list", "ATK低い順");
			Choose("composite_manual_list", "ATK高い順");
			Choose("composite_sell_list", "ATK高い順");
			// Leaving the screens saves; a new start reads the save file.
			Engine.Reset();
			// A fresh SystemCompositeData followed by load makes the checks below read only what
			// was saved.
			SystemGlobalData.instance.composite = new SystemCompositeData();
			SystemGlobalData.load();

			Open("scn_composite");
			// The saved base (a character) leads to auto.
			Assert.False(Box("composite_auto_checkbox_rare").isChecked);
			Assert.True(Box("composite_auto_checkbox_skill").isChecked);
			foreach (string root in new string[] { Select, Manual, Sell })
			{
				CompositeManager.setActive(root, true);
			}
			Engine.Run(3);
			// Each list comes back in the order of the sort chosen for it before the reset.
			Assert.Equal("15,14,1,3,2,4,5,6,7,8", Cells("composite_select_list"));
			Assert.Equal("8,7,6,5,4,2,11,10,9,12", Cells("composite_manual_list"));
			Assert.Equal("8,7,6,5,4,2,3,1,11,10", Cells("composite_sell_list"));
		});
	}

	[Fact]
	public void ACampaignTargetThatIsNoNumberTargetsNoCard()
	{
		JSONdictionary.DataBase["fusion_exp_campaign"] = "all";
		JSONdictionary.DataBase["fusion_price_campaign"] = "2";
		try
		{
			// "all" is not a number and gives Target_None, while "2" gives Target_MetalGear.
			Assert.Equal(CompositeTextManager.enmCampaignTarget.Target_None, CompositeTextManager.getFusionExpCampaignTarget());
			Assert.Equal(CompositeTextManager.enmCampaignTarget.Target_MetalGear, CompositeTextManager.getFusionPriceCampaignTarget());
		}
		finally
		{
			// The entries are removed in finally so that later tests do not see them.
			JSONdictionary.DataBase.Remove("fusion_exp_campaign");
			JSONdictionary.DataBase.Remove("fusion_price_campaign");
		}
	}
}
