/*
 * Runs the deck-select screen as a state machine stepped once per frame, paired with the deck-edit
 * manager. prepareInitDeckSelect, called by the edit manager, enables the root camera and enters
 * PrepareDeckSelect. That state refreshes the deck, skill, card and sort areas in one frame. The
 * main panel then slides in once the edit manager has left its out states.
 * InitDeckSelectOutAnimation sends the deck back, slides the main panel (and the sort panel if
 * shown) out, and at once tells the edit manager to start its in sequence. The edit manager holds
 * back while this manager is in OutAnimation.
 */
using UnityEngine;

public class pjkDeckSelectManager : MonoBehaviour {
	
	private		enmStatus		_status = enmStatus.Wait;

	public GameObject _ui_main_panel = null;	// private:public:for_debug
	public GameObject _ui_sub_panel = null;	// private:public:for_debug
	public UICamera _ui_root_camera = null;	// private:public:for_debug
	public  pjkDeckComponentDeckArea	_ui_deck_select_card_deck = null;	// private:public:for_debug
	public  pjkDeckComponentCardArea	_ui_deck_select_card_list = null;	// private:public:for_debug

	public	static	readonly	string	_g_UI_deck_select_out_animation_name = "_UI_deck_select_out_animation";
	public	pjkDeckComponentSkillDeckArea	_ui_deck_select_skill_deck = null;	// private:public:for_debug
	public	pjkDeckComponentSkillListArea	_ui_deck_select_skill_list = null;	// private:public:for_debug
	public	pjkDeckComponentSelectManager	_ui_deck_select_select_manager = null;	// private:public:for_debug
	public  pjkDeckComponentTabGroupElement	_ui_deck_select_main_tab_control = null;	// private:public:for_debug
	public  pjkDeckComponentTabGroupElement	_ui_deck_select_sub_tab_control = null;	// private:public:for_debug
	
	public	pjkDeckComponentSortTypeButton	_ui_deck_select_sort_button = null;	// private:public:for_debug
	public	GameObject						_ui_deck_select_sort_anchor = null;	// private:public:for_debug
	
	private		pjkDeckEditManager		_ui_deck_edit_manager = null;
	private		readonly	string	_ui_deck_edit_manager_name = "_UI_deck_edit_manager";

	/// <summary>
	/// States run in two chains: PrepareDeckSelect, InAnimation, InAnimationEnd, then Wait; and
	/// OutAnimation, OutAnimationEnd, then Wait.
	/// </summary>
	private enum enmStatus : int {
		Wait				= 0,
		PrepareDeckSelect	= 1,
		InAnimation			= 11,
		InAnimationEnd		= 12,
		OutAnimation		= 20,
		OutAnimationEnd		= 21,
	}
	
	// ------------------
	// - UnityInterface -
	// ------------------
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		updateStatus();
	}
	
	// --------------
	// - Controller -
	// --------------
	void updateStatus(){
		// A step returning false keeps the current state for a retry next frame; here
		// OutAnimationEnd also checks its step's result.
		switch( Status ){ 
		case enmStatus.PrepareDeckSelect:
			if (!updatePrepareDeckSelect()) break;
			Status	= enmStatus.InAnimation;
			break;
		
		case enmStatus.InAnimation:
			if (!updateInAnimation()) break;
			Status	= enmStatus.InAnimationEnd;
			break;
		
		case enmStatus.InAnimationEnd:
			if (!updateInAnimationEnd()) break;
			Status	= enmStatus.Wait;
			break;
		
		case enmStatus.OutAnimation:
			if (!updateOutAnimation()) break;
			Status	= enmStatus.OutAnimationEnd;
			break;
		
		case enmStatus.OutAnimationEnd:
		if (!updateOutAnimationEnd()) break;
			Status	= enmStatus.Wait;
			break;
		
		default:
			break;
		}
	}
	
	// deck_editのアクセス窓口
	public void prepareInitDeckSelect(){
		// Only the camera changes now; the area refresh runs on the next Update.
		Status	= enmStatus.PrepareDeckSelect;
		cameraActivate(true);
	}
	/// <summary>
	/// Always returns true, so preparation takes exactly one frame; every component field used here
	/// must be assigned.
	/// </summary>
	private bool updatePrepareDeckSelect(){
		// デッキを初期化する
		_ui_deck_select_card_deck.changeDeck();

		//デッキスキルをリポジショニングする
		_ui_deck_select_skill_deck.setReposition();

		// カードリストを初期化する
		_ui_deck_select_card_list.setReposition();
		
		// ソートリストを初期化
		_ui_deck_select_sort_button.setTempTable();

		// スキルリストを初期化
		_ui_deck_select_skill_list.setReposition();

		return true;
	}
	
	private bool updateInAnimation(){
		
		// もしロードが終わってなかったらやらない
		if (!UI_deck_edit_manger) return false;
		// After the IN message, the selection, skill selection, card flag, tabs and skill child
		// grids are reset in the same frame so the screen opens in its initial state.
		if (UI_deck_edit_manger.IsDeckSelectWait) return false;
		
		// デッキ選択をする
		_ui_main_panel.SendMessage(utlVirtualAreaAnimation._gFuncName,
		                           utlVirtualAreaAnimation.TYPE.IN,
		                           SendMessageOptions.DontRequireReceiver );
		
		// ステートは初期状態に戻しておく
		_ui_deck_select_select_manager.resetActiveObject();
		
		// スキルステートは初期状態に戻しておく
		_ui_deck_select_select_manager.resetActiveSkillObject();
		
		// カード：通常に戻す
		_ui_deck_select_card_deck.setParamFlg();
		// タブをoffにする
		_ui_deck_select_main_tab_control.resetTabActive();
		_ui_deck_select_sub_tab_control.resetColor();
		
		// 子グリッドをすべて非アクティブにしておく
		_ui_deck_select_skill_list.diactiveChildGrid();
		
		return true;
	}
	
	
	/// <summary>
	/// The in slide counts as finished once the spring targets x 0 and has switched itself off.
	/// </summary>
	private	bool	updateInAnimationEnd(){

		// デッキハブが正常に配置されているとする、SpringPositionで動かしているのでactive状態か確認する
		if( !_ui_main_panel ) return false;
		SpringPosition	spring	= _ui_main_panel.GetComponent<SpringPosition>();
		if( !spring ) return false;
		if( spring.target.x !=0) return false;
		if(spring.enabled) return false;
		
		return true;
	}
	
#region OUT Animation
	// デッキから戻った時
	public void InitDeckSelectOutAnimation(){
		// The state is set before the edit manager is triggered below, so its IsDeckEditWait check
		// already sees OutAnimation.
		Status	= enmStatus.OutAnimation;
		
		// カードをデッキに送る
		_ui_deck_select_card_deck.sendDeck();
		
		// デッキ編成に戻す
		// タブをoffにする
		// スキルボタン(攻撃)を表示している場合タブグループはアニメーションさせない
		_ui_deck_select_main_tab_control.resetTabActive();
		_ui_deck_select_sub_tab_control.resetColor();
		// When the card-to-skill button's collider is off, the third slide target is removed while
		// the OUT message runs and put back afterwards, so that object does not slide. This works
		// because SendMessage runs the handler before returning. The button must be findable, or
		// this line throws.
		if (!GameObject.Find ("UI_deck_select_card_to_skill_btn").GetComponent<BoxCollider> ().enabled) {	// 攻撃スキルを表示している場合
			GameObject tabGroup		= _ui_main_panel.GetComponent<utlUISlideAnime>()._targetObjs[2];
			_ui_main_panel.GetComponent<utlUISlideAnime>()._targetObjs[2]	= null;
			
			_ui_main_panel.SendMessage(utlVirtualAreaAnimation._gFuncName,
			                           utlVirtualAreaAnimation.TYPE.OUT,
			                           SendMessageOptions.DontRequireReceiver );
			_ui_main_panel.GetComponent<utlUISlideAnime>()._targetObjs[2]	= tabGroup;
		}
		else{
			_ui_main_panel.SendMessage(utlVirtualAreaAnimation._gFuncName,
			                           utlVirtualAreaAnimation.TYPE.OUT,
			                           SendMessageOptions.DontRequireReceiver );
		}

		// ソート窓口を非表示にする
		if(_ui_sub_panel. transform.localPosition.x >-800){
			// OUT is sent only when the sort panel is not already at the -800 off-screen x; for
			// example, at x 0 it slides out, and at -800 nothing is sent.
			_ui_sub_panel.SendMessage(utlVirtualAreaAnimation._gFuncName,
			                          utlVirtualAreaAnimation.TYPE.OUT,
			                          SendMessageOptions.DontRequireReceiver );
		}
		
		
		// トリガー
		 UI_deck_edit_manger.prepareInitDeckEdit();
	}
	/// <summary>
	/// The out slide is finished when the spring targets -800 and has switched itself off.
	/// </summary>
	private	bool	updateOutAnimation(){
		if( !_ui_main_panel ) return false;
		SpringPosition	spring	= _ui_main_panel.GetComponent<SpringPosition>();
		if( !spring ) return false;
		if( spring.target.x != -800 ) return false;
		if( spring.enabled ) return false;
		return true;
	}
	/// <summary>
	/// Always succeeds; it only turns the camera, its UICamera and its collider off.
	/// </summary>
	private	bool	updateOutAnimationEnd(){
		cameraActivate(false);
		return true;
	}
#endregion

	// -------------
	// - Property -
	// -------------
	// member variable -----
	private enmStatus Status
	{
		get { return _status; }
		set { _status = value; }
	}
	/// <summary>
	/// A visible object is tried before a hidden one, and the component is cached; returns null
	/// when no object is found.
	/// </summary>
	private pjkDeckEditManager	UI_deck_edit_manger {
		get{
			if (_ui_deck_edit_manager) return _ui_deck_edit_manager;
			GameObject go	= SceneRootInfo.findByName(_ui_deck_edit_manager_name);
			if (go ==null){
				go	= SceneRootInfo.findHideByName( _ui_deck_edit_manager_name );
			}
			if (!go) return null;
			_ui_deck_edit_manager	= go.GetComponent<pjkDeckEditManager>();
			return _ui_deck_edit_manager;
		}
	}
	
	// member function -----
	// input -----
	// other ------
	public bool IsDeckEditWait
	{
		// Unlike the edit manager's IsDeckSelectWait, this is false in OutAnimationEnd, so the
		// edit panel may start sliding in on the same frame this camera is turned off.
		get { return (Status==enmStatus.OutAnimation); }
	}
	
	// ---------------------
	// - Original Function -
	// ---------------------
	// Camera Activate
	// camera
	private	void	cameraActivate(bool state){
		// The camera's object is reactivated recursively even when disabling, so the components
		// below exist to be switched.
		if( !_ui_root_camera ) return;
		if (!this._ui_root_camera.gameObject.active){
			this._ui_root_camera.gameObject.SetActiveRecursively(true);
		}
		
		_ui_root_camera.enabled = state;
		Camera cam	= _ui_root_camera.GetComponent<Camera>();
		if( cam ) cam.enabled = state;
		
		BoxCollider box = _ui_root_camera.GetComponent<BoxCollider>();
		if( box ) box.enabled = state;
		
		// sort_windows on root camera
		if (_ui_deck_select_sort_anchor && _ui_deck_select_sort_anchor.active) {
			// The sort window anchor is hidden on both enable and disable, so the sort window
			// always starts closed.
			_ui_deck_select_sort_anchor.SetActiveRecursively(false);
		}
	}
	
	
}
