using UnityEngine;

/// <summary>
/// ボタン処理: receives "ButtonLinkTrigger" (sent after a payment, a dialog or a checked screen)
/// and follows the object's link with its sound, as a tap on the link does.
/// </summary>
[AddComponentMenu("ZALNOVIA/UI/ボタン処理")]
public class utlUIButtonProc : MonoBehaviour
{
	private void ButtonLinkTrigger()
	{
		// 遷移できない間は何もしない
		if( !SceneCommonRequest._isEnableJump )
		{
			SceneCommonRequest.outputDisableInput();
			return;
		}

		//SE再生
		SystemPlaySE se = GetComponent<SystemPlaySE>();
		if( se )
		{
			se.playSound();
		}

		//リンク動作
		utlUILink link = GetComponent<utlUILink>();
		if( link != null && link._link != null )
		{
			link._link.doLink( gameObject.name );
		}
	}
}
