/*
 * Tab button that, when clicked, pushes its sort element into the card list, marks itself current
 * in its tab group and plays any sound component on the clicked object; setTabButton does the same
 * without the sound.
 */
using UnityEngine;

[RequireComponent(typeof(UIEventListener))]
[RequireComponent(typeof(BoxCollider))]
[System.Serializable]
public class CardComponentTabButton : MonoBehaviour {

	public CardComponentTabGroup	_tabGroup;
	public CardComponentList		_cardList;
	public CardSystem.enmSortElement	_sortElement;
	
	// Use this for initialization
	private void Start () {
		UIEventListener ev = this.gameObject.GetComponent<UIEventListener>();
		// Without a UIEventListener the click can never be wired, so the component disables
		// itself.
		if(ev == null){
			this.enabled = false;
			return;
		}
		ev.onClick = pressTabButton;
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	//
	// タブボタンを押された
	//	go : GameObject
	//
	private void pressTabButton(GameObject go) {
		if(_tabGroup == null){
			return;
		}
		if(_cardList != null){
			_cardList.setSortElement(_sortElement);
		}
		
		_tabGroup.setCurrentButton(this.gameObject);
		//システム再生
		SystemPlaySE sys_se =  go.GetComponent<SystemPlaySE>();
		if(sys_se != null){
			sys_se.playSound();
		}
	}
	
	//
	// ボタンをセットアップ
	//
	public void setTabButton() {
		if(_cardList != null){
			_cardList.setSortElement(_sortElement);
		}
		_tabGroup.setCurrentButton(this.gameObject);
	}
}
