using UnityEngine;

/// <summary>
/// リンク先を持つチェックボックス. チェックすると param (key = value) を link_target のオブジェクトのリンクに書き込み、
/// 外すと消す (フレンドのユーザーIDなど。SystemJalsatoSDKRequestDialog がリンクから読む).
/// </summary>
public class utlUICheckbox : UICheckbox
{
	public string[] link_target;	//リンク先オブジェクト名
	public JSONparams param;		//リンクに書くパラメタ

	protected override void OnClick()
	{
		base.OnClick();
		if (isChecked)
		{
			JSON_common.setPramToTargetLink(link_target, param.key, param.value);
		}
		else
		{
			JSON_common.removePramToTargetLink(link_target, param.key);
		}
	}
}
