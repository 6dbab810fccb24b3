/*
 * Root of a scene's parsed JSON data, where each public array holds the entries of one element
 * type. The three lifecycle overrides do no work themselves: each passes this object, its own
 * event name and true to JSONdeserializer.memberFunctionCall.
 */
using UnityEngine;

//シーンから受け取ったJSONデータから情報を抜き出して対応したリソースを再生
//（画像、サウンド、テキスト、パラメーター）

public class JSON_maindata_base : JSONbase
{
	// 各シーン配置（存在するかも解らないけど）情報
	public JSONimg[] img;
	public JSONmg_img[] mg_img;
	public JSONtext[] text;
	public JSONgauge[] gauge;
	public JSONtimer[] timer;
	public JSONcounter[] counter;
	public JSONtimer_gauge[] timer_gauge;
	public JSONmission_event[] mission_event;
	public JSONboss_event[] boss_event;
	public JSONbanner[] banner;
	public JSONcheck_box[] check_box;
	public JSONinfo_bar[] info_bar;
	public JSONlist[] list;
	public JSONpop_list[] pop_list;
	public JSONredirect[] redirect;
	public JSONback_register[] back_register;
	public JSONown_deck[] own_deck;
	public JSONown_card[] own_card;
	public JSONown_skill[] own_skill;
	public JSONown_info[] own_info;
	public JSONselected_card[] selected_card;
	public JSONbtn[] btn;
	public JSONslide_bar[] slide_bar;
	public JSONsw_list[] sw_list;
	public JSONshift_controll[] shift_controll;
	public JSONproduct[] product;
	public JSONrequest[] request;
	public JSONback_ground[] back_ground;
	public JSONm_gauge[] m_gauge;
	public JSONc_timer[] c_timer;
	public JSONsnd[] snd;
	public JSONdictionary[] dictionary;
	public JSONachieve[] achieve;
	public JSONdel_sc[] del_sc;
	public JSONCall[] Call;

	// シーンのライフサイクルイベント
	public override void onPreLoadScene(){JSONdeserializer.memberFunctionCall(this,"onPreLoadScene",true);}
	/// <summary>
	/// The string passed always matches the overriding method's own name, so a new lifecycle
	/// override must follow the same pattern.
	/// </summary>
	public override void onLoadScene(){JSONdeserializer.memberFunctionCall(this,"onLoadScene",true);}
	public override void onPostLoadScene(){JSONdeserializer.memberFunctionCall(this,"onPostLoadScene",true);}
}
