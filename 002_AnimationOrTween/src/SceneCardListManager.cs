/*
 * Drives the card list scene: after any loading finishes it gathers the card cells, restores the
 * saved sort choice, shows either the leader cell or a dummy cell depending on the owner's leader
 * card, and plays the in-animation. Setup is spread across frames in Update through flags, each
 * step retrying until its data is ready. Selecting a card opens the detail view and hands its data
 * over; choosing a leader updates the owner info and refreshes the list. Disabling saves the sort
 * choice, clears the flags and empties the shared card data.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneCardListManager : MonoBehaviour {
	
	public CardComponentList	_listObj;
	public GameObject		_leaderCell;
	public GameObject		_dummyCell;
	
	public utlUICardPopUpList	_popupObj;
	public CardComponentTabGroup	_tab_group;
	
	private bool			_initSetting = false;
	private bool			_initLeaderSetting = false;
	private bool			_initLoadSetting = false;
	private BoxCollider		_camera_col;
	
	private List<CardComponentData>	_cardList = new List<CardComponentData>();
	
	readonly	string	_card_detail_name = "UI_card_detail_Root";
	
	//
	// Use this for initialization
	//
	private void Start () {
	}
	
	//
	// Update is called once per frame
	//
	private void Update () {
		//
		// 遷移先の表示を上げる(最後のロード)
		//
		if(_initLoadSetting == false && SceneCommonRequest._isLoading == true){
			CompositeManager.setActive(_card_detail_name , false);
			_initLoadSetting = true;
		}
		
		// Nothing else runs while a load is in progress, including the one-time setup.
		if(SceneCommonRequest._isLoading){
			return;
		}
		
		if(_initSetting == false){
			Initialize();
		}
		
		// Retries each frame until own info is loaded; a true result starts the in-animation of
		// the parent object.
		if(_initSetting == true && _initLeaderSetting == false){
			if(InitLeaderSetting() == true){
				CompositeManager.setInAnimation(base.gameObject.transform.parent.name);
			}
		}
		
		if(_initSetting == true && _initLeaderSetting == true && _listObj && _listObj.IsSetReposition){
			// Cleared before the loop so leader buttons are refreshed once per list reposition.
			_listObj.IsSetReposition = false;
			
			foreach(CardComponentData data in _cardList){
				data.setLeaderButton();	
			}
		}
	}
	
	private void OnDisable(){
		//ゴミ拾い
		//カードの切り替え位置を記憶
		SystemCompositeData sysData = SystemGlobalData.instance.composite;
		if(sysData != null){
			// The sort type is persisted so Initialize can restore it the next time the list is
			// set up.
			sysData._data._card_poplist_no = _listObj.getSortType();
			SystemGlobalData.save();	//保存	
		}
		
		// Cleared so the setup and the leader step run again when the object is enabled.
		_initSetting = false;
		_initLeaderSetting = false;
		
		if(_listObj)
			_listObj.Initialize();
		
		pjkDeckSystemData.clearCardList();
		CompositeManager.Clear();
		CompositeCardManager.Clear();
	}
	
	//-----------------------------------------------------
	//初期設定
	//-----------------------------------------------------
	//
	// 初期設定
	//
	private void Initialize() {
		// Returning before the flag is set makes Update call this again on later frames until the
		// card list exists.
		if(pjkDeckSystemData.isCardList() == false){
			return;
		}
		//子供達を取得しておく
		GameObject card_list_obj = CompositeManager.getTargetObject("card_list_list");
		if(card_list_obj != null){
			_cardList.Clear();
			// The true argument includes inactive cells, so hidden cards are tracked too.
			CardComponentData[] datas = card_list_obj.GetComponentsInChildren<CardComponentData>(true);
			for(int this_index = 0 ; this_index < datas.Length ; this_index++){
				_cardList.Add(datas[this_index]);
			}
		}
		// The leader cell stays hidden and the dummy cell shown until InitLeaderSetting knows
		// whether a leader exists.
		if(_leaderCell != null){
			CompositeManager.setActive(_leaderCell.name , false);
		}
		//ダミーセル
		if(_dummyCell != null){
			CompositeManager.setActive(_dummyCell.name , true);
		}
		//カメラ
		_camera_col = CompositeManager.getCameraCollider(base.gameObject);
		if(_camera_col != null){
			_camera_col.enabled = false;
		}
		if(_popupObj != null){
			//ポップアップリストの表示
			CompositeTextManager.setPoplistText(_popupObj);
			
			//並び替え位置を記憶
			SystemCompositeData sys_dat = SystemGlobalData.instance.composite;
			if(sys_dat != null){
				int temp = sys_dat._data._card_poplist_no;
				_popupObj.setStartSelection(temp);
				_listObj.selectSortType(temp);
			}
		}
		
		_initSetting = true;
	}
	
	//
	// リーダー情報の取得
	//
	private bool InitLeaderSetting() {
		if(CardSystemData.isLoadOwnInfo() == false){
			return false;
		}	
		CardSystemOwnInfo ownInfo = CardSystemData.getOwnInfo();
		if(ownInfo != null){
			bool isLeader = ownInfo.isLeaderCard();
			
			//リーダーカードセル反映
			if(_leaderCell != null){
				// Exactly one of the leader and dummy cells ends up shown: the leader cell when
				// the owner has a leader card, the dummy otherwise.
				CompositeManager.setActive(_leaderCell.name , isLeader);
				if(isLeader == true){
					CardComponentData card_data = _leaderCell.GetComponent<CardComponentData>();
					if(card_data != null){
						pjkDeckDataCard data = pjkDeckSystemData.getCardData(ownInfo.leader_user_card_id);
						//リーダーデータ挿入(Dataを必ず入れてuser_card_idの入力を促すcardidは無意味になりつつある)
						card_data.Data = data;
					}
				}
			}
			//ダミーセル反映
			if(_dummyCell != null){
				CompositeManager.setActive(_dummyCell.name , !isLeader);
			}
			//終了
			_initLeaderSetting = true;
		}
		return true;
	}
	
	//-----------------------------------------------------
	//カード詳細
	//-----------------------------------------------------
	//
	// カード詳細表示
	//
	private void jumpCardDetail(GameObject _obj) {
		foreach (CardComponentData compData in _cardList) {
			GameObject gameObject = compData.gameObject;
			// Cells are matched by name, so every cell sharing the clicked object's name opens the
			// detail with its own data.
			if ((gameObject != null) && (gameObject.name.CompareTo(_obj.name) == 0)) {
				enableCardDetail(_obj, compData);
			}
		}
	}
	
	private void jumpCardDetailLearder(GameObject _obj) {
		CardComponentData compData = _obj.GetComponent<CardComponentData>();
		if(compData != null){
			enableCardDetail(_obj, compData);
		}
	}
	
	private void enableCardDetail(GameObject _obj, CardComponentData data) {
		CompositeManager.setActive(_card_detail_name , true);	//閉じない場合に対策
		// The list's camera collider is turned off while the detail is open; setCardListRetrun
		// turns it back on and hides the detail root.
		_camera_col.enabled = false;
		
		//送って閉じない場合の対策
		_obj.SendMessage("ButtonLinkTrigger");
		
		// カード詳細側へデータを引き渡す。
		SceneCardDetailManager temp_manager = GameObject.FindObjectOfType(typeof(SceneCardDetailManager)) as SceneCardDetailManager;
		if(temp_manager){
			temp_manager.setData(data.Data, true);
		}
	}
	
	//-----------------------------------------------------
	//リーダー変更（編集中）
	//-----------------------------------------------------
	
	public void setCardListRetrun() {
		_camera_col.enabled = true;
		CompositeManager.setActive(_card_detail_name , false);
	}
	//
	// リーダーカードの更新
	//
	public void setLeaderCard(int no) {
		CardComponentData card_data = _leaderCell.GetComponent<CardComponentData>();
		if(card_data != null){
			pjkDeckDataCard data = pjkDeckSystemData.getCardData(no);
			//リーダーデータ挿入(Dataを必ず入れてuser_card_idの入力を促すcardidは無意味になりつつある)
			card_data.Data = data;
		}
		
		if(_listObj) {
			_listObj.Initialize();
		}
		
		//ソートの再適応
		if(_tab_group)
		{	
			CardComponentTabButton button = _tab_group.getCurrentTabButton();
			if(button){
				_listObj.setSortElement(button._sortElement);
			}
		}
	}
	
	//
	// リーダーカードにする
	//	_obj ; 親に付いているCardData取るだけ
	//
	private void setLeaderCardButton(GameObject _obj) {
		//取得
		GameObject frameObj = _obj.transform.parent.gameObject;
		// -1 stays when the parent has no CardComponentData, and any negative id aborts before the
		// link, owner info or leader cell are touched.
		int user_card_id = -1;
		if(frameObj != null){
			CardComponentData pare_data = frameObj.GetComponent<CardComponentData>();
			if(pare_data != null){
				user_card_id = pare_data.Data.user_card_id;
			}
		}
		if(user_card_id < 0){
			return;
		}
		
		//リンクの修正
		utlUILink ui_link = _obj.GetComponent<utlUILink>();
		if(ui_link != null){
			// The link gets the chosen id as a parameter before it is triggered.
			ui_link._link.setParam("user_card_id" , user_card_id.ToString());
		}
		_obj.SendMessage("ButtonLinkTrigger");
		
		//lederを更新
		if(CardSystemData.isLoadOwnInfo() == true){
			CardSystemOwnInfo ownInfo = CardSystemData.getOwnInfo();
			if(ownInfo != null){
				ownInfo.leader_user_card_id = user_card_id;
			}
		}
		//composite
		CompositeCardManager.setLeaderCardData(user_card_id);
		
		// Refreshes the leader cell and re-applies the current tab's sort to the reinitialized
		// list.
		setLeaderCard(user_card_id);
	}
}
