using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// タイトルシーン(scn_title)の制御.
/// Boots the game once, shows the title for the login state and the latest announcement whose
/// date has passed.
/// </summary>
public class SceneTitle : MonoBehaviour
{
	public static SceneTitle _instance = null;

	private static readonly string _gMenuName = "title_menu";					//!< タイトルメニュー.
	private static readonly string _gAnnounceName = "title_window_announce";	//!< 告知ウィンドウ.
	private static readonly string _gFirstAction = "scn_mypage";				//!< ゲームサーバーの最初のアクション.

	private UIButtonMessage _startButton;		//!< スタートボタン.
	private UILabel _startLabel;				//!< スタートボタンの文言.

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		SystemBoot.init();
		FileDaemon.createDaemon();
		SystemBackButton.init();

		// ゲームに入るリンク
		JSONlink link = new JSONlink();
		link.type = (int)JSONlink.TYPE.JUMP;
		link.action = _gFirstAction;
		GetComponent<TitleUILogin>()._link = link;

		// The buttons send to this object, which holds TitleUILogin.
		_startButton = createView( _gMenuName ).GetComponentInChildren<UIButtonMessage>();
		_startButton.target = gameObject;
		_startLabel = _startButton.GetComponentInChildren<UILabel>();

		setup();
		showAnnounce();
	}

	void OnDestroy()
	{
		if( _instance == this )
		{
			_instance = null;
		}
	}

	/// <summary>
	/// ログイン状態に合わせてタイトルを表示する.
	/// Logged in: START follows the link into the game; otherwise LOGIN (RELOGIN when a login
	/// was saved before) asks to log in first.
	/// </summary>
	public void setup()
	{
		Dictionary<string, string> message = GeneralLocaleMessage.load( TitleCommon._gTextFileName );
		TitleCommon.Message title = TitleCommon.Message.TITLE_LOGIN;

		SystemJalsatoSDKLoginCheck.update();
		if( SystemJalsatoSDKLoginCheck._gGrade != Jalsato.User.UserGrade.None )
		{
			title = TitleCommon.Message.TITLE_START;
			_startButton.functionName = "OnLinkTrigger";
		}
		else
		{
			if( SystemGlobalData.instance.system._data._logingrade != 0 )
			{
				title = TitleCommon.Message.TITLE_RELOGIN;
			}
			_startButton.functionName = "onTriggerLoginCheck";
		}
		_startLabel.text = GeneralLocaleMessage.getTextFromDicrionary( message, title.ToString() );
	}

	/// <summary>
	/// 告知を表示する. AnnounceTiming lists the latest date first; a notice without a button
	/// leaves nothing on the title that can be tapped.
	/// </summary>
	private void showAnnounce()
	{
		Dictionary<string, string> message = GeneralLocaleMessage.load( TitleCommon._gTextFileName );

		foreach( TitleCommon.AnnounceTiming timing in Enum.GetValues( typeof( TitleCommon.AnnounceTiming ) ) )
		{
			if( TitleCommon._gAnnounceDateDic[ timing ] <= DateTime.Now )
			{
				GameObject announce = createView( _gAnnounceName );
				setText( announce, "Pages/Date", message, TitleCommon._gAnnounceDispDateDic[ timing ] );
				setText( announce, "Pages/Title", message, TitleCommon._gAnnounceTitleDic[ timing ] );
				setText( announce, "Pages/Contents", message, TitleCommon._gAnnounceContentsDic[ timing ] );
				announce.GetComponent<utlUIAnnounce>().ButtonOK.SetActive( TitleCommon._gAnnounceNeedBtnDic[ timing ] );
				return;
			}
		}
	}

	private GameObject createView( string name )
	{
		GameObject view = Instantiate( Resources.Load( SystemResource._gUIPath + name ) ) as GameObject;
		view.transform.parent = transform;
		return view;
	}

	private static void setText( GameObject view, string path, Dictionary<string, string> message, TitleCommon.Message key )
	{
		view.transform.Find( path ).GetComponent<UILabel>().text = GeneralLocaleMessage.getTextFromDicrionary( message, key.ToString() );
	}
}
