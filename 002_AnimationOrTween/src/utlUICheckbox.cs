using UnityEngine;

/// <summary>
/// リンク先を持つチェックボックス. link_target のオブジェクトのリンクから param.key の値を読む (フレンドのユーザーIDなど).
/// </summary>
public class utlUICheckbox : UICheckbox
{
	public string[] link_target;	//リンク先オブジェクト名
	public JSONparams param;		//リンクから読むパラメタ
}
