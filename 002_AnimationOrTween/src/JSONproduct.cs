/*
 * After a scene loads, resolves and positions the target object, then hands the purchase fields to
 * its SystemJalsatoSDKItemPayment component; a missing target or component leaves the fields
 * unapplied.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONproduct : JSONbase {
	public JSONobj			obj;
	public string			title_str;
	public string			callback_url;
	public int				item_id;
	public string			name;
	public int				price;
	public int				count;
	public string			img_url;
	public string			descript;
	
	public JSONproduct() {
	}

	public override void onPostLoadScene()
	{
		//購入
		if(obj != null)
		{
			GameObject	targetObject = obj.onApplyAction();
			
			if(targetObject != null)
			{
				replaceProduct(targetObject);
			}
		}
	}
	
	private void replaceProduct(GameObject targetObject)
	{
		obj.setPosition(targetObject);
		
		// GetComponent returns null when the component is not attached, so such targets are only
		// positioned.
		SystemJalsatoSDKItemPayment	system_pay = targetObject.GetComponent<SystemJalsatoSDKItemPayment>();
		if(system_pay != null)
		{
			system_pay.setParams(title_str, callback_url, item_id, name, price, count, img_url, descript);
		}
	}
}
