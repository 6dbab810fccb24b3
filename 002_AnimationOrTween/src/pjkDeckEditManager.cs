/*
 * Runs the deck-edit screen as a state machine stepped once per frame, sliding its root panel in
 * or out and switching its own cameras and the header/footer cameras. prepareInitDeckEdit starts
 * the in sequence. That sequence waits until the deck-select manager is found and has left its
 * OutAnimation state, then sends the IN slide message. InitDeckEditOutAnimation sends the OUT
 * slide and then starts the deck-select manager's in sequence. Each animation state ends only when
 * the panel's SpringPosition has the expected target x (0 in, -800 out) and is disabled. The other
 * manager and scene roots are looked up by name on first use and cached.
 */
using UnityEngine;

public class pjkDeckEditManager : MonoBehaviour {

	public GameObject _ui_root_panel = null;	// private:public:for_debug
	public GameObject _ui_root_anchor = null;	// private:public:for_debug
	public UICamera _ui_root_camera = null;	// private:public:for_debug

	// deck edit
	public pjkDeckComponentDeckArea		_ui_deck_edit_card_deck = null;	// private:public:for_debug
	public pjkDeckComponentSelectTabControl		_ui_deck_edit_tab_control = null;	// private:public:for_debug

	// deck select root
	private		GameObject		_ui_deck_select_root = null;
	private		readonly	string	_ui_deck_select_root_name = "UI_deck_select";

	private		pjkDeckSelectManager	_ui_deck_select_manager = null;
	private		readonly	string	_ui_deck_select_manager_name = "_UI_deck_select_manager";

	// header and footer
	private		GameObject		_ui_header_footer_root = null;
	private		readonly	string	_ui_header_footer_root_name = "UI_header_footer_Root";
	
	// status
	private		enmStatus		_status = enmStatus.Wait;

	/// <summary>
	/// States run in two chains: InAnimation, then InAnimationEnd, then Wait; and OutAnimation,
	/// then OutAnimationEnd, then Wait. Wait does nothing per frame.
	/// </summary>
	private enum enmStatus : int {
		Wait			= 0,
		InAnimation		= 1,
		InAnimationEnd	= 2,
		OutAnimation	= 10,
		OutAnimationEnd	= 11,
	}

	// ------------------
	// - UnityInterface -
	// ------------------
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// At most one state transition happens per frame.
		updateStatus();
	}
	
	
	
	// --------------
	// - Controller -
	// --------------
	void updateStatus(){
		// A step that returns false leaves the state unchanged, so it is retried next frame;
		// OutAnimationEnd ignores its step's result and always returns to Wait.
		switch( Status ){ 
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
			updateOutAnimationEnd();
			Status	= enmStatus.Wait;
			break;
		
		default:
			break;
		}
	}
	
	// deck_to_selectのアクセス窓口
	public void prepareInitDeckEdit(){
		// Cameras are enabled at once, but the slide itself starts on a later Update once the
		// deck-select manager allows it.
		Status	= enmStatus.InAnimation;
		uiActivate(true);
		_ui_deck_edit_card_deck.changeDeck();
		_ui_deck_edit_tab_control.setResetColor ();
	}
	/// <summary>
	/// Returns false while the deck-select manager is missing or still in its OutAnimation state,
	/// so the IN slide waits for that panel to start leaving.
	/// </summary>
	private bool updateInAnimation(){
		// もしロードが終わってなかったらやらない
		if (!UI_deck_select_manger) return false;
		if (UI_deck_select_manger.IsDeckEditWait) return false;
		
		// ヘッダー＆フッターをリセットする
		setHeaderFoot(true);

		// デッキハブをアニメーションさせる
		_ui_root_panel.SendMessage(utlVirtualAreaAnimation._gFuncName,
		                           utlVirtualAreaAnimation.TYPE.IN,
		                           SendMessageOptions.DontRequireReceiver );
		
		return true;
	}
	/// <summary>
	/// The in slide counts as finished once the spring targets x 0 and has switched itself off
	/// after arriving.
	/// </summary>
	private	bool	updateInAnimationEnd(){
		// デッキハブが正常に配置されているとする、SpringPositionで動かしているのでactive状態か確認する
		if( !_ui_root_panel ) return false;
		SpringPosition	spring	= _ui_root_panel.GetComponent<SpringPosition>();
		if( !spring ) return false;
		// If an OUT slide is still set (target -800), this stays false until the IN message
		// retargets the spring.
		if( spring.target.x !=0) return false;
		if( spring.enabled ) return false;
		
		return true;
	}
	
#region OUT Animation
	// デッキから戻った時
	public void InitDeckEditOutAnimation(){
		// Without a root panel the call does nothing and the state is left as it was.
		if (!_ui_root_panel){ return; }
		Status	= enmStatus.OutAnimation;
		// IsDeckSelectWait is true from here through OutAnimationEnd, so the deck-select manager's
		// slide-in waits until this panel has finished leaving.
		_ui_root_panel.SendMessage(utlVirtualAreaAnimation._gFuncName,
		                           utlVirtualAreaAnimation.TYPE.OUT,
		                           SendMessageOptions.DontRequireReceiver );
		// トリガー
		sendInitDeckSelect();
	}
	private	bool	updateOutAnimation(){
		if( !_ui_root_panel ) return false;
		SpringPosition	spring	= _ui_root_panel.GetComponent<SpringPosition>();
		if( !spring ) return false;
		// -800 is the off-screen x that the OUT slide targets.
		if( spring.target.x != -800 ) return false;
		if( spring.enabled ) return false;
		return true;
	}
	/// <summary>
	/// Turns off this screen's cameras and collider and the header/footer cameras; it always
	/// succeeds.
	/// </summary>
	private	bool	updateOutAnimationEnd(){
		uiActivate(false);
		// ヘッダー＆フッターをリセットする
		setHeaderFoot(false);
		return true;
	}
#endregion

	// ヘッダー＆フッターのステート変更
	private void setHeaderFoot(bool state){
		// A missing header/footer root makes this a no-op.
		if (!UI_header_footer_root) {
			return;
		}
		
		// Only the first Camera and first UICamera found under the root are toggled.
		Camera camera	= UI_header_footer_root.GetComponentInChildren<Camera>();
		if (camera != (Camera)null)
			camera.enabled	= state;
		
		UICamera uicamera	= UI_header_footer_root.GetComponentInChildren<UICamera>();
		if (uicamera != (UICamera)null)
			uicamera.enabled	= state;
	}
	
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
	/// A visible object is tried before a hidden one. Unity's null check also treats a destroyed
	/// cached object as missing, which triggers a new lookup.
	/// </summary>
	private GameObject	UI_deck_select_root{
		get{
			if (_ui_deck_select_root) return _ui_deck_select_root;
			_ui_deck_select_root	= SceneRootInfo.findByName(_ui_deck_select_root_name);
			if (_ui_deck_select_root ==null) {
				_ui_deck_select_root	= SceneRootInfo.findHideByName( _ui_deck_select_root_name );
			}
			
			return _ui_deck_select_root;
		}
	}
	/// <summary>
	/// Returns null when no object is found; if the object has no pjkDeckSelectManager, the cache
	/// stays null and the lookup repeats on the next access.
	/// </summary>
	private pjkDeckSelectManager	UI_deck_select_manger {
		get{
			if (_ui_deck_select_manager) return _ui_deck_select_manager;
			GameObject go	= SceneRootInfo.findByName(_ui_deck_select_manager_name);
			if (go ==null){
				go	= SceneRootInfo.findHideByName( _ui_deck_select_manager_name );
			}
			if (!go) return null;
			_ui_deck_select_manager	= go.GetComponent<pjkDeckSelectManager>();
			return _ui_deck_select_manager;
		}
	}
	private GameObject	UI_header_footer_root{
		get{
			if (_ui_header_footer_root) return _ui_header_footer_root;
			_ui_header_footer_root	= SceneRootInfo.findByName(_ui_header_footer_root_name);
			if (_ui_header_footer_root ==null) {
				_ui_header_footer_root	= SceneRootInfo.findHideByName( _ui_header_footer_root_name );
			}
			
			return _ui_header_footer_root;
		}
	}
	
	// member function -----
	private bool sendInitDeckSelect(){
		// The select root is activated recursively before the manager is asked to prepare; the
		// result is ignored by InitDeckEditOutAnimation.
		if( !UI_deck_select_root ) return false;
		if (!UI_deck_select_root.active){
			UI_deck_select_root.SetActiveRecursively(true);
		}
		
		if( !UI_deck_select_manger ) return false;
		UI_deck_select_manger.prepareInitDeckSelect();
		return true;
	}
	
	// input -----
	// other ------
	public bool IsDeckSelectWait{
		get
		{
			// True in both out states; the select manager's updateInAnimation holds back during
			// this window.
			return (
				   (Status==enmStatus.OutAnimation) || 
				   (Status==enmStatus.OutAnimationEnd)
				   );
		}
	}
	
	// ---------------------
	// - Original Function -
	// ---------------------
	// Activate action
	private	void	uiActivate(bool state){
		// Both the anchor and the camera must be assigned, though only the camera's components are
		// toggled.
		if( !_ui_root_anchor ) return;
		if( !_ui_root_camera ) return;
		
		_ui_root_camera.enabled = state;
		
		Camera cam	= _ui_root_camera.GetComponent<Camera>();
		if( cam ) cam.enabled = state;
		
		BoxCollider box = _ui_root_camera.GetComponent<BoxCollider>();
		if( box ) box.enabled = state;
	}
	
	// OnDestroy
	void OnDestroy(){
		// Destroying this manager clears the shared card list data and the composite card manager.
		pjkDeckSystemData.clearCardList();
		CompositeCardManager.Clear();
	}
}
