/*
 * Opens a request dialog for all friends with the set title and body, blocking input and further
 * opens while it is up. When it closes, input is unlocked and, if it returned any value, the
 * attached link is sent ButtonLinkTrigger.
 */
using UnityEngine;
using System.Collections;
using Jalsato;

/// <summary>
/// 招待ダイアログ. 全フレンドを対象にリクエストダイアログを出し、誰かに送ったらリンクに進む.
/// </summary>
public class SystemJalsatoSDKInviteDialog : MonoBehaviour
{
	/// <summary>
	/// Static, so one open dialog blocks showInviteDialog on every instance until
	/// closeInviteFunction runs.
	/// </summary>
	private static bool _tActived = false;

	public utlUILink	_link;

	private string _title = "title";
	private string _message = "message";

	private System.Action<string>	openInviteFunc;
	private System.Action<string>	closeInviteFunc;

	// Use this for initialization
	void Start()
	{
		openInviteFunc = openInviteFunction;
		closeInviteFunc = closeInviteFunction;
	}

	public void setParams(string message, string title)
	{
		_message = message;
		_title = title;
	}

	private void openInviteFunction(string obj)
	{
		_tActived = true;
	}
	private void closeInviteFunction(string obj)
	{
		// Unlocking before the return check gives input back whether or not anything was sent.
		_tActived = false;
		SceneCommonRequest.unlockEnableInput();

		//返り値がなければ送ってない
		if(string.IsNullOrEmpty(obj))
		{
			return;
		}

		//何かしら返してくれたので遷移成功
		if(_link != null)
		{
			_link.gameObject.SendMessage("ButtonLinkTrigger");
		}
	}

	public void showInviteDialog()
	{
		if(_tActived)
		{
			return;
		}

		//効果音
		SystemPlaySE	se = this.GetComponent<SystemPlaySE>();
		if(se)
		{
			se.playSound();
		}

		Hashtable param_table = new Hashtable();
		param_table.Add("body", _message);
		param_table.Add("title", _title);
		param_table.Add("list_type", "all");

		//入力抑止
		SceneCommonRequest.lockEnableInput();

		//招待の開始
		RequestDialog.Show( param_table, openInviteFunc, closeInviteFunc );
	}
}
