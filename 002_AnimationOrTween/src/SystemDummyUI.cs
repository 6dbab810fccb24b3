using UnityEngine;

// IMG + Text + LINK
// インスペクタで配置できない紐づけを行うダミー
public class SystemDummyUI : MonoBehaviour {
	public JSONlink _link;
	public JSONobj _obj;
	public enum TYPE {
		IMG, TEXT
	};
	public TYPE _type;
	public float _DrawWidth;
	public float _DrawHeight;
	public static void generateDummy(TYPE type, JSONobj objData, JSONlink linkData) {
		GameObject newpartBase = new GameObject(objData.target);
		// タイプによってアタッチするオブジェクトを変更
		SystemDummyUI dui = null;
		switch (type) {
		case TYPE.IMG:
			// AddComponent runs Awake at once, so the object registers with the manager before its
			// fields below are filled.
			dui = newpartBase.AddComponent<DummyUIImg>();
			break;
		case TYPE.TEXT:
			dui = newpartBase.AddComponent<DummyUIText>();
			break;
		}
		// THIS
		dui._obj = objData;
		// LINK CHECK
		if (dui._link != null) {
			dui._link.copy(linkData);
		}
		else {
			dui._link = linkData;
		}
		dui._type = type;
	}
	void Awake() {
		SystemDummyUIManager.addUI(gameObject);
	}
	void OnDestroy() {
		SystemDummyUIManager.removeUI(gameObject);
	}
	
	public void onActive() {
		// リンクの実行
		if (SceneCommonRequest._enableInput == true) {
			if (_link != null) {
				_link.doLink(name);
			}
		}
	}
	// サイズの計算が変わる可能性があるときは返て
	public virtual bool onDraw() {
		return false;
	}
}
