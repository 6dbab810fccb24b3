/*
 * OnCloseTrigger looks up the utlUIAnnounce on uiAnnounceObject and calls its SetEnd, which closes
 * that announcement.
 */
using UnityEngine;

/*
 * utlUIAnnounceEndクラス
 * このスクリプトは、”確認”のボタンにアタッチしてください。
 * closeUpTriggerのCloseUpFunctionでOnCloseTrigger()を指定する事で、
 * アナウンス終了と同時に、親情報が知りたいけど知りたくないアナウンスを終了する。
 * 知りたくないアナウンスのScriptはutlUIAnnounce.csです。
 */

public class utlUIAnnounceEnd : MonoBehaviour
{
	public GameObject uiAnnounceObject;

	private void OnCloseTrigger()
	{
		utlUIAnnounce uiAnn = uiAnnounceObject.GetComponent<utlUIAnnounce>();
		if( uiAnn )
		{
			uiAnn.SetEnd();
		}
	}
}
