/*
 * asignLink attaches the parsed link to an object's utlUILink, adding the component when it is
 * missing, and does nothing if link or its action is null.
 */
using UnityEngine;
using System;

//シーンから受け取ったJSONデータから情報を抜き出して対応したリソースを再生
//（画像、サウンド、テキスト、パラメーター）

public class JSON_link_base : JSONbase
{
	// JSONデータ内のlink情報
	public JSONlink link;

	protected void asignLink( GameObject obj )
	{
		if( link==null || link.action==null )
		{
			return;
		}

		// コンポーネントが無ければ追加してリンク情報を設定
		utlUILink lk = obj.GetComponent<utlUILink>();
		if( lk==null )lk = obj.AddComponent<utlUILink>();
		lk.setLink( link );


		// コライダーがあればＵＩの発信機能を付ける
		BoxCollider c = obj.GetComponent<BoxCollider>();
		// With a BoxCollider, a click sends OnLinkTrigger unless a function name is already set;
		// without one, only an existing SystemDummyUI gets a copy of the link.
		if( c!=null )
		{
			// ＵＩの発信機能
			UIButtonMessage m = obj.GetComponent<UIButtonMessage>();
			if(m ==null)
				m = obj.AddComponent<UIButtonMessage>();
			if( String.IsNullOrEmpty ( m.functionName) )
				m.functionName = "OnLinkTrigger";
			m.trigger = UIButtonMessage.Trigger.OnClick;
		}
		else
		{
			// ダミーのリンク情報をセットして終了
			SystemDummyUI d = obj.GetComponent<SystemDummyUI>();
			if( d!=null )d._link.copy(link);
		}
	}
}
