/*
 * Keeps a rank icon pinned at a fixed spot on an enlarged card image each frame, scaling and
 * offsetting it in proportion to the card's current scale, and toggles the button colliders under
 * the scene's camera as the card detail opens, closes and finishes animating.
 */
using UnityEngine;

public class SceneCardDetailBigManager : MonoBehaviour {

	private const string	_RANK_ICON_NAME = "Anchor/Panel/rank_icon";
	private const string	_CARD_NAME = "Panel/card_detail_big_img";

	Transform _rank_obj = null;
	GameObject _card_obj = null;

	readonly Vector2 _RANK_SIZE = new Vector2(145.0f,145.0f);
	readonly Vector2 _RANK_DEFPOS = new Vector2(510.0f,56.0f);
	readonly Vector2 _CARD_SIZE = new Vector2(650.0f,860.0f);	//カードのサイズ
	/// <summary>
	/// Reciprocals let the card's localScale, treated as its size in pixels, be turned into a ratio
	/// by multiplication.
	/// </summary>
	readonly Vector2 _CARD_SIZE_RATE = new Vector2(1.0f / 650.0f,1.0f / 860.0f);	//カードのサイズの逆数(カード拡大時の*計算用)

	// Use this for initialization
	void Start () {
		_rank_obj = base.transform.parent.FindChild (_RANK_ICON_NAME);
		_card_obj = GameObject.Find (_CARD_NAME);
	}
	
	// Update is called once per frame
	void Update () {
		//ランクアイコンサイズ
		if(_rank_obj != null){
			Vector2 scale_rate = Vector2.zero;	//拡大率
			// Example: a card localScale of 325x430 gives a rate of 0.5 on both axes, so the icon
			// scales to 72.5x72.5.
			scale_rate.x = _card_obj.transform.localScale.x * _CARD_SIZE_RATE.x;	//カード拡大の結果
			scale_rate.y = _card_obj.transform.localScale.y * _CARD_SIZE_RATE.y;	//カード拡大の結果
			_rank_obj.localScale = new Vector3(scale_rate.x * _RANK_SIZE.x, scale_rate.y * _RANK_SIZE.y, 1.0f);

			Vector2 pos = Vector2.zero;
			// The default position is measured from the card's top-left corner; converting the
			// icon's center to card-center coordinates (y flipped) gives 582.5-325=257.5 and
			// 430-128.5=301.5 at rate 1, halved at rate 0.5.
			pos.x = ((_RANK_DEFPOS.x + _RANK_SIZE.x * 0.5f) - _CARD_SIZE.x*0.5f) * scale_rate.x;	//position計算
			pos.y = (_CARD_SIZE.y*0.5f - (_RANK_DEFPOS.y + _RANK_SIZE.y * 0.5f)) * scale_rate.y;	//position計算
			_rank_obj.localPosition = new Vector3(pos.x + _card_obj.transform.localPosition.x, pos.y + _card_obj.transform.localPosition.y, _rank_obj.localPosition.z);	//位置合わせをして適用
		}
	}
	//
	// カード開く
	//
	private void openCardDetail() {
		GameObject cameraObj = CompositeManager.getTargetObject(base.gameObject.transform.parent.name + "/Camera");
		if(cameraObj != null){
			// Inactive buttons are included so that opening can activate them again.
			utlUIButtonColor[] buttoncolors = cameraObj.GetComponentsInChildren<utlUIButtonColor>(true);
			if(buttoncolors != null){
				foreach(utlUIButtonColor bc in buttoncolors){
					bc.gameObject.SetActiveRecursively(true);
					BoxCollider boxCol = bc.GetComponent<BoxCollider>();
					if(boxCol != null){
						boxCol.enabled = true;
					}
				}
			}
		}
	}
	
	//
	// カード閉じる
	//
	private void colseCardDetail() {
		CompositeManager.setOutAnimation("card_detail_big_img");
		base.gameObject.SendMessage("playSound");
		GameObject cameraObj = CompositeManager.getTargetObject(base.gameObject.transform.parent.name + "/Camera");
		if(cameraObj != null){
			utlUIButtonColor[] buttoncolors = cameraObj.GetComponentsInChildren<utlUIButtonColor>(true);
			if(buttoncolors != null){
				foreach(utlUIButtonColor bc in buttoncolors){
					// Closing only disables the colliders; the buttons stay active until
					// reachAnimationEnd deactivates them.
					BoxCollider boxCol = bc.GetComponent<BoxCollider>();
					if(boxCol != null){
						boxCol.enabled = false;
					}
				}
			}
		}
	}
	
	//------------------------------------------------------------
	// 終了時
	//------------------------------------------------------------
	// アニメーションが終わった
	private void reachAnimationEnd() {
		// Runs once the out animation ends: the camera is reset and the buttons are deactivated.
		CompositeManager.resetCameraPosition(base.gameObject);
		GameObject cameraObj = CompositeManager.getTargetObject(base.gameObject.transform.parent.name + "/Camera");
		if(cameraObj != null){
			utlUIButtonColor[] buttoncolors = cameraObj.GetComponentsInChildren<utlUIButtonColor>(true);
			if(buttoncolors != null){
				foreach(utlUIButtonColor bc in buttoncolors){
					bc.gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
}
