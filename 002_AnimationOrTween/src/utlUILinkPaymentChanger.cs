/*
 * Switches which function a UIButtonMessage sends. IN selects _inFuncName and OUT selects
 * _outFuncName. Any other TYPE, or a missing messager, leaves it unchanged.
 */
using UnityEngine;


/// <summary>
/// UIリンクとペイメントの切り替え
/// </summary>
[AddComponentMenu("ZALNOVIA/UI/リンク・ペイメント切り替え")]
public class utlUILinkPaymentChanger : MonoBehaviour {
	//messager
	public UIButtonMessage _messager;
	public string _inFuncName = "OnLinkPayment";
	public string _outFuncName = "ButtonLinkTrigger";
	/// <summary>
	/// アニメーションをセットする。
	/// </summary>
	public void setAnimationTYPE(utlVirtualAreaAnimation.TYPE type)
	{
		if(_messager == null){
			return;
		}
		//in
		if(type == utlVirtualAreaAnimation.TYPE.IN){
			_messager.functionName = _inFuncName;
		//out
		}else if( type == utlVirtualAreaAnimation.TYPE.OUT){
			_messager.functionName = _outFuncName;
		}
	}
}
