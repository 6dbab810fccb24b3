/*
 * After a scene loads, resolves and positions the target object and passes the message fields to
 * the first dialog component found, checked in the order request, invite, share. Each dialog
 * receives a different subset of the fields.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONrequest : JSONbase {
	public JSONobj			obj;
	public string			title_str;
	public string			message;
	public string			callback_action;
	public string			exprire_time;
	public string			img_url;
	
	public JSONrequest() {
	}

	public override void onPostLoadScene()
	{
		if(obj != null)
		{
			GameObject	targetObject = obj.onApplyAction();
			
			if(targetObject != null)
			{
				replaceRequest(targetObject);
			}
		}
	}
	
	private void replaceRequest(GameObject targetObject)
	{
		obj.setPosition(targetObject);
		
		SystemJalsatoSDKRequestDialog  request_dialog = targetObject.GetComponent<SystemJalsatoSDKRequestDialog>();
		SystemJalsatoSDKInviteDialog   invite_dialog = targetObject.GetComponent<SystemJalsatoSDKInviteDialog>();
		SystemJalsatoSDKShareDialog    share_dialog = targetObject.GetComponent<SystemJalsatoSDKShareDialog>();
		
		// Only one dialog is configured even if the object carries several; the request dialog
		// takes precedence.
		if(request_dialog != null)
		{
			request_dialog.setParams(title_str, message, callback_action, exprire_time, img_url);
		}
		else if(invite_dialog != null)
		{
			// The invite dialog takes the message first and the title second, the reverse of the
			// request dialog.
			invite_dialog.setParams(message, title_str);
		}
		else if(share_dialog != null)
		{
			share_dialog.setParams(false, message);
		}
	}
}
