/*
 * Checks the card list screen against the server. Run starts the server, builds CardScene, follows
 * scn_card_list, runs the test body and stops the server in finally. The bodies tap objects by
 * name and compare the card ids the grid shows. The reply holds 25 cards with card 1 as leader, so
 * the list shows 24 cards, 10 to a page. One test builds the scene itself without Run, and one
 * calls the sort comparers directly.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class CardTests
{
	// The cards the shown cells hold, in grid order.
	static int[] Shown()
	{
		// Ids of the cells in the grid, in child order; a short last page gives fewer ids, as page
		// 3 does with 4.
		return CardScene.List._uiGrid.GetComponentsInChildren<CardComponentData>().Select(c => c.Data.user_card_id).ToArray();
	}

	// The cards of a CompositeCardManager list (which the screen sorts in place), by id.
	static pjkDeckDataCard[] Cards(int num, Func<int, pjkDeckDataCard> get)
	{
		// Reads num cards through get and orders them by id, so the check does not depend on the
		// screen's current sort.
		return Enumerable.Range(0, num).Select(get).OrderBy(c => c.user_card_id).ToArray();
	}

	static void Run(Action<StandInServer> test)
	{
		StandInServer server = TestEnv.Start();
		try
		{
			CardScene.Build();
			TestEnv.Follow("scn_card_list");
			test(server);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheCardListReplyFillsTheStoresAndTheFusionLists()
	{
		Run(server =>
		{
			Assert.All(pjkDeckSystemData._ownCardList, c => Assert.Equal("img_card_0001.unity3d img_card_0001", c.image + " " + c._thumbTex.name));
			Assert.Equal(25, pjkDeckSystemData.getCardNum());
			Assert.Equal(new[] { "Auto", "Deck01", "Deck02", "Deck03" }, pjkDeckSystemData._ownDeckList.Select(d => d.name));
			Assert.Equal(1, pjkDeckSystemData.getCurrentDeckNo());
			Assert.Equal(3, pjkDeckSystemData.getSkillNum());
			Assert.Equal(new[] { 1, 50000, 60 }, new[] { CardSystemData.own_info.leader_user_card_id, CardSystemData.own_info.money, CardSystemData.own_info.total_cost });
			Assert.Equal(50000, CompositeManager.getMoney());

			// The owned list leaves out the leader, the sell list also the cards of decks 1-3;
			// deck 0 is the auto deck.
			pjkDeckDataCard[] own = Cards(CompositeCardManager.getOwnCardNum(), CompositeCardManager.getOwnCardDataFromNo);
			// Ids 2 to 25: the 25 cards minus leader 1.
			Assert.Equal(Enumerable.Range(2, 24), own.Select(c => c.user_card_id));
			Assert.Equal(new[] { 2, 3, 5, 6, 7 }, own.Where(c => c.auto_flag).Select(c => c.user_card_id));
			pjkDeckDataCard[] sell = Cards(CompositeCardManager.getSellCardNum(), CompositeCardManager.getSellCardDataFromNo);
			// Cards 11, 13 and 14 are in decks 1 to 3, which leaves 21 that can be sold.
			Assert.Equal(Enumerable.Range(2, 24).Except(new[] { 11, 13, 14 }), sell.Select(c => c.user_card_id));
		});
	}

	[Fact]
	public void TheListPagesSortsAndFiltersAndKeepsTheSortForTheNextVisit()
	{
		Run(server =>
		{
			// The default order is descending id, so page 1 shows 25 down to 16.
			Assert.Equal(Enumerable.Range(16, 10).Reverse(), Shown());
			Assert.Equal("img_card_0001", GameObject.Find("card_cell_9/card_img/card").GetComponent<UISprite>().spriteName);
			Assert.Equal(15, CardScene.Popup.items.Count);

			// ATK high; a gear card can't be the leader.
			CardScene.Popup.selection = "ATK高い順";
			Engine.Step();
			int[] atk = { 7, 14, 21, 3, 10, 17, 24, 6, 13, 20 };
			Assert.Equal(atk, Shown());
			GameObject gear = GameObject.Find("card_cell_0/action_btn");
			// Card 7, first in the ATK order, is the gear card: its leader button's collider is
			// off and its label carries the refusal text.
			Assert.False(gear.GetComponent<BoxCollider>().enabled);
			Assert.Equal("リーダーカードに設定不可", gear.GetComponentInChildren<UILabel>().text);

			// 24 cards at 10 a page leave the last 4 for page 3.
			UICamera.Tap(GameObject.Find("page_3"));
			Assert.Equal(new[] { 4, 11, 18, 25 }, Shown());
			UICamera.Tap(GameObject.Find("page_1"));
			Assert.Equal(atk, Shown());

			// tab_2 filters down to 8 cards, still in ATK order; tab_0 brings back the full list.
			UICamera.Tap(GameObject.Find("tab_2"));
			Engine.Step();
			Assert.Equal(new[] { 7, 10, 13, 16, 19, 22, 4, 25 }, Shown());
			UICamera.Tap(GameObject.Find("tab_0"));
			Engine.Step();
			Assert.Equal(atk, Shown());

			// Leaving the scene and rebuilding it must keep the popup selection and the order.
			Application.LoadLevel("scn_other");
			CardScene.Build();
			TestEnv.Follow("scn_card_list");
			Assert.Equal("ATK高い順", CardScene.Popup.selection);
			Assert.Equal(atk, Shown());
		});
	}

	[Fact]
	public void AListWithoutItsPageBarOrCloseUpListShowsAndFiltersItsCards()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			CardScene.Build();
			// No page bar and no close-up list: the list must still fill and filter without
			// setting _repositionNow.
			CardScene.List._pageObj = null;
			UnityEngine.Object.DestroyImmediate(CardScene.List.GetComponent<utlUICloseUpList>());
			TestEnv.Follow("scn_card_list");
			Assert.Equal(Enumerable.Range(16, 10).Reverse(), Shown());
			Assert.False(CardScene.List._repositionNow);
			UICamera.Tap(GameObject.Find("tab_2"));
			Engine.Step();
			// Without the ATK sort, the 8 filtered cards come in descending id.
			Assert.Equal(new[] { 25, 22, 19, 16, 13, 10, 7, 4 }, Shown());
			Assert.False(CardScene.List._repositionNow);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheSkillFirstSortTiesCardsWithoutASkill()
	{
		CardSystem.compareCardDelegate high = CardSystem.compareFunc[(int)CardSystem.enmSortType.Skill_High];
		pjkDeckDataCard none = new pjkDeckDataCard(), other = new pjkDeckDataCard(), skill = new pjkDeckDataCard { cs_type = 1 };
		// Cards with no skill compare equal, to each other and to themselves. A card with a skill
		// gives 1 against one without in the high sort and -1 in the low sort.
		Assert.Equal(new[] { 0, 0, 1, -1 }, new[] { high(none, other), high(none, none), high(skill, none), high(none, skill) });
		CardSystem.compareCardDelegate low = CardSystem.compareFunc[(int)CardSystem.enmSortType.Skill_Low];
		Assert.Equal(new[] { 0, 0, -1, 1 }, new[] { low(none, other), low(none, none), low(skill, none), low(none, skill) });
	}

	[Fact]
	public void ATappedCellOpensItsDetailWhichZoomsAndCloses()
	{
		Run(server =>
		{
			GameObject detail = CardScene.Detail.transform.parent.gameObject;
			BoxCollider listCamera = GameObject.Find("UI_card_list/Camera").GetComponent<BoxCollider>();
			// The detail overlay starts inactive.
			Assert.False(detail.active);

			// Cell 0 holds card 25 under the default order; two frames later its detail is open
			// and the list camera's collider is off.
			UICamera.Tap(GameObject.Find("card_cell_0"));
			Engine.Run(2);
			Assert.True(detail.active);
			Assert.False(listCamera.enabled);
			SceneCardDetailManager d = CardScene.Detail;
			Assert.Equal(new[] { "カード25(N)", "6/40", "img_card_0001", "00_rank_01" }, new[] { d._name.text, d._level.text, d._card_img.spriteName, d._rank_icon.spriteName });

			// The zoom: the big card at twice its design size carries its rank icon along.
			GameObject.Find("card_detail_big_img").transform.localScale = new Vector3(1300, 1720, 1);
			Engine.Step();
			Transform rank = d._rank_icon.transform;
			Assert.Equal(new Vector3(290, 290, 1), rank.localScale);
			Assert.Equal(new Vector2(515, 603), (Vector2)rank.localPosition);

			GameObject zoomClose = GameObject.Find("Camera/btn_big_close");
			Transform camera = zoomClose.transform.parent;
			// The camera is moved to y 300 so the close can be seen to put it back at 0.
			camera.position = new Vector3(0, 300, 0);
			UICamera.Tap(zoomClose);
			Assert.False(zoomClose.GetComponent<BoxCollider>().enabled);
			// Sent directly, as the end of the closing animation would be, after which the close
			// button is hidden.
			GameObject.Find("big").SendMessage("reachAnimationEnd");
			Assert.False(zoomClose.active);
			Assert.Equal(0, camera.position.y);

			// Closing the detail, then its animation end, hides the overlay and turns the list
			// camera's collider back on.
			UICamera.Tap(GameObject.Find("btn_close"));
			d.SendMessage("reachAnimationEnd");
			Assert.False(detail.active);
			Assert.True(listCamera.enabled);
		});
	}

	[Fact]
	public void TheLeaderCellIsShownAgainWhenTheListComesBack()
	{
		Run(server =>
		{
			GameObject root = CardScene.Manager.transform.parent.gameObject;
			Assert.True(CardScene.Manager._leaderCell.active);
			// Turning the root off and on, then following the reply again, must show the leader
			// cell again and keep the dummy cell hidden.
			root.SetActive(false);
			root.SetActive(true);
			TestEnv.Follow("scn_card_list");
			Assert.True(CardScene.Manager._leaderCell.active);
			Assert.False(CardScene.Manager._dummyCell.active);
		});
	}

	[Fact]
	public void ALeaderButtonSendsItsCardAndSwapsItWithTheLeader()
	{
		Run(server =>
		{
			// Cell 0's leader button sends card 25. After the reply card 25 leads and the former
			// leader 1 joins the list, so page 1 reads 24 down to 15 and page 3 ends with 4, 3, 2,
			// 1.
			UICamera.Tap(GameObject.Find("card_cell_0/action_btn"));
			TestEnv.Settle();
			Assert.Contains("scn_card_leader=true", TestEnv.LastRequest(server));
			Assert.Contains("&user_card_id=25", TestEnv.LastRequest(server));
			Assert.Equal("カード25(N)", TestEnv.Text("leader_cell/name/Name"));
			Assert.Equal(Enumerable.Range(15, 10).Reverse(), Shown());
			UICamera.Tap(GameObject.Find("page_3"));
			Assert.Equal(new[] { 4, 3, 2, 1 }, Shown());
		});
	}
}
