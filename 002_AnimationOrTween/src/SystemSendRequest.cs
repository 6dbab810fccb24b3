/** jsonの追加処理を差し込む */

using UnityEngine;

public class SystemSendRequest : MonoBehaviour
{
public SystemSendRequest()
{
}

/// <summary>
/// The request is stored through setNextRequest, with an empty string as its second argument,
/// before sceneJump(true) is called.
/// </summary>
public void request(string request)
{
	SceneCommonRequest.setNextRequest(request,string.Empty);
	SceneCommonRequest.sceneJump(true);
}

} // end of class
