/*
 * Keeps one of several tab buttons marked as current and recolors the whole group to match.
 * setCurrentButton only records the choice and raises a flag; the next Update repaints every
 * button, swapping each child sprite between the two tab sprite names and tinting child labels,
 * then clears the flag so repainting happens once per change. The first listed button starts as
 * current.
 */
using UnityEngine;

[System.Serializable]
public class CardComponentTabGroup : MonoBehaviour {
	
	public	GameObject[]	_tabButton;
	
	private GameObject	_curentButton;
	private bool		_updateColor;
	private Color		_activeColor   = new Color(23.0f/255.0f, 64.0f/255.0f,0f,1);
	private Color		_inactiveColor = new Color(1, 1, 1, 1);
	// Use this for initialization
	private void Start () {
		if(_tabButton != null && _tabButton.Length > 0){
			setCurrentButton(_tabButton[0]);
		}
	}
	
	// Update is called once per frame
	private void Update () {
		updateButtonColor();
	}
	
	//
	// ボタンを選択
	//
	public void setCurrentButton(GameObject obj) {
		_curentButton = obj;
		_updateColor = true;
	}
	
	//
	// ボタンの色を更新
	//
	private void updateButtonColor() {
		if(_updateColor == false){
			return;
		}

		if(_tabButton == null){
			return;
		}
		if(_tabButton.Length <= 0){
			return;
		}
		for(int i = 0 ; i < _tabButton.Length ; i++){
			GameObject tempButton = _tabButton[i];
			if(tempButton == null){
				continue;
			}
			Color tempColor = _inactiveColor;
			// Compared per button, so exactly the buttons equal to the current one get the active
			// sprite and label color, and all others revert.
			if((_curentButton).Equals(tempButton)){
				tempColor = _activeColor;
			}
		
			
			UILabel[] tempLabels = tempButton.GetComponentsInChildren<UILabel>();
			UISprite[] uiSprites = tempButton.GetComponentsInChildren<UISprite>();
			if(uiSprites != null){
				//色
				if((_curentButton).Equals(tempButton)){
					for(int k = 0; k < uiSprites.Length ; k++){
						UISprite uiSprite = uiSprites[k];
						if(string.Compare(uiSprite.spriteName, "00_tab_01")==0){
							uiSprite.spriteName = "00_tab_02";
						}
					}
				}else{
					for(int k = 0; k < uiSprites.Length ; k++){
						UISprite uiSprite = uiSprites[k];
						if(string.Compare(uiSprite.spriteName, "00_tab_02")==0){
							uiSprite.spriteName = "00_tab_01";
						}
					}
				}
			}
			if(tempLabels != null){
				for(int this_index = 0 ; this_index < tempLabels.Length ; this_index++){
					UILabel ui_label = tempLabels[this_index];
					ui_label.color = tempColor;
				}
			}
		}
		// Cleared only after a full pass; the early returns above leave the flag set, so a later
		// frame tries again.
		_updateColor = false;
	}

	public CardComponentTabButton getCurrentTabButton(){
		CardComponentTabButton tabButton = null;
		tabButton = _curentButton.GetComponent<CardComponentTabButton>();
		return tabButton;
	}
}
