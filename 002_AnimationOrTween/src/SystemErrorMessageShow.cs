/*
 * Error window that allows one instance at a time: Awake destroys any second copy, and the static
 * open flag stays true until the first instance is destroyed. Start disables every other
 * BoxCollider in the scene so only the OK button responds. OKButton plays its sound, then runs the
 * override link if one was set. Without one, it pops the registered back action and returns to the
 * title scene when that action has no name, or requests the action's scene otherwise.
 */
using UnityEngine;

// エラーメッセージの特殊なバージョン
public class SystemErrorMessageShow : MonoBehaviour {
	private static GameObject _gInstace = null;
	
	public GameObject _contents_txt;
	public GameObject _okButton;
	// 上書きされたボタン
	private JSONlink _overrideLink = null;
	
	// ウインドウを複数出さないためのフラグ
	public static bool _isOpen {
		get {
			return __isOpen;
		}
	}
	private static bool __isOpen = false;
	
	void Awake() {
		// 二枚目が生まれてきた場合は死亡
		if(_gInstace != null) {
			Object.DestroyImmediate(gameObject);
			return;
		}
		// オープン処理を行います
		__isOpen = true;
		_gInstace = gameObject;
	}
	
	void OnDestroy() {
		// staticをクリアする
		if(_gInstace == gameObject) {
			__isOpen = false;
			_gInstace = null;
		}
	}
	
	void Start() {
		// ウインドウを最前面にする
		BoxCollider okButtonCollider = _okButton.GetComponent<BoxCollider>();
		BoxCollider[] colliders = FindObjectsOfType(typeof(BoxCollider)) as BoxCollider[];
		if (colliders != null) {
			foreach (BoxCollider collider in colliders) {
				if (collider != okButtonCollider) {
					collider.enabled = false;
				}
			}
		}
		SceneCommonRequest.clearEnableInput();
	}
	
	/// 表示のテキスト
	public string _text {
		set {
			UILabel message = _contents_txt.GetComponent<UILabel>();
			if (message != null) {
				message.text = value;
			}
		}
	}
	
	public JSONlink _link {
		set {
			_overrideLink = value;
		}
	}
	
	public void OKButton() {
		SystemPlaySE se = GetComponent<SystemPlaySE>();
		if (se) {
			se.playSound();
		}
		if (_overrideLink != null) {
			_overrideLink.doJump();
		}
		else {
			JSONback_register.ActionPair ap = JSONback_register.popActionRegist();
			if (string.IsNullOrEmpty(ap.name) == true) {
				SceneCommonRequest.clearEnableInput();
				// タイトルシーンに帰還
				SceneCommonRequest.lockEnableInput();
				GeneralLevelLoad._gFadeColor = Color.black;
				GeneralLevelLoad.createFullLoader(SystemError._gTitleSceneName,true);
			}
			else {
				SceneCommonRequest.clearEnableInput();
				SceneCommonRequest.setNextRequest(JSONback_register.setBackActionName(ap.name, _okButton.name), ap.action);
				SceneCommonRequest.sceneJump(true);
			}
		}
	}
}
