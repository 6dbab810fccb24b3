/*
 * Runs a link when triggered, but only while jumps are enabled. If end-animation waiting is set
 * and endAnimObj exists, it first starts that object's OUT animation. Update then polls each frame
 * and runs the link once the animation reports finished. isEndAnimTrigger carries this waiting
 * state from the trigger to Update.
 */
using UnityEngine;

/// <summary>
/// UIリンク用スクリプト
/// リンク処理を行う
/// </summary>
[AddComponentMenu("ZALNOVIA/UI/リンク")]
public class utlUILink : MonoBehaviour{
	//リンク情報
	public JSONlink _link;
	
	//終了アニメーション後に遷移リンクを行う
	public bool isEndAnimWait;
	
	//終了アニメーションを動かすオブジェクト
	public GameObject endAnimObj;
	
	//終了アニメーションフラグ
	private bool isEndAnimTrigger;
	
	//リンクトリガー
	private void OnLinkTrigger()
	{
		if( SceneCommonRequest._isEnableJump == true ){
			//終了アニメーション設定がオンかつ、オブジェクトが設定されている
			if(isEndAnimWait == true && endAnimObj != null ){
				setAnimUI();
			}else{
				if(_link != null){
					_link.doLink(gameObject.name);
				}
			}
		}else{
			// With jumps disabled, no link or animation is started.
			SceneCommonRequest.outputDisableInput();
		}
	}
	
	/// <summary>
	/// リンク情報をセットする。
	/// </summary>
	public void setLink(JSONlink link)
	{
		// An existing link is kept and given the new one through copy; only a missing link is
		// replaced by reference.
		if(_link!=null){
			_link.copy(link);
		}else{
			_link = link;
		}
	}
	
	/// <summary>
	/// UIアニメーションをセットする
	/// </summary>
	private void setAnimUI()
	{
		// Repeated triggers while already waiting do not restart the OUT animation.
		if( !isEndAnimTrigger ){
			utlVirtualAreaAnimation a = endAnimObj.GetComponent<utlVirtualAreaAnimation>();
			if(a != null){
				a.setAnimationTYPE(utlVirtualAreaAnimation.TYPE.OUT);
			}
		}
		
		isEndAnimTrigger = true;
	}
	
	/// <summary>
	/// 終了アニメーションを監視して、終了時にリンクする
	/// </summary>
	private void Update()
	{
		if(isEndAnimTrigger == false){
			return;
		}
		
		if( isEndAnimUI() )
		{
			if(_link != null){
				_link.doLink(gameObject.name);
				if(endAnimObj != null){
					endAnimObj.SetActiveRecursively(false);
				}
			}
			isEndAnimTrigger = false;
		}
	}
	private bool isEndAnimUI()
	{
		// With nothing to wait for, the animation counts as finished. Otherwise the end object's
		// animation is checked first, then one on this object, each only if enabled.
		if(endAnimObj == null){
			return true;
		}
		utlVirtualAreaAnimation a = endAnimObj.GetComponent<utlVirtualAreaAnimation>();
		utlVirtualAreaAnimation b = this.GetComponent<utlVirtualAreaAnimation>();
		if(a != null && a.enabled ){
			return a.isEndAnimation();
		}else if(b != null && b.enabled ){
			return b.isEndAnimation();
		}
		return true;
	}
}
