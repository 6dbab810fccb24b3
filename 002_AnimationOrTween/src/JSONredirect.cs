/*
 * Runs the link sent by the server after a scene loads, but only while redirect links are
 * unlocked. While _isLoading is set, some link types are stored in _loadingRedirect instead of
 * running. A static counter acts as a nestable lock: disableLink raises it, enableLink lowers it
 * but never below zero, and clearLink zeroes it. Links run only at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONredirect : JSONbase {
	public JSONlink	link;
	
	/// <summary>
	/// Set outside these files; clear() resets it together with _loadingRedirect.
	/// </summary>
	public static bool			_isLoading = false;
	
	/// <summary>
	/// Holds at most one deferred link; a later deferral overwrites it.
	/// </summary>
	public static JSONlink		_loadingRedirect = null;

	public JSONredirect() {
	}

	public static void	clear()
	{
		_loadingRedirect = null;
		_isLoading = false;
	}

	public override void onPostLoadScene()
	{
		//リンク先へ
		if(link != null)
		{
			// Input is unlocked whenever a link exists, even when the lock then blocks the
			// redirect.
			SceneCommonRequest.unlockEnableInput();
			if(_linkEnable)
			{
				//遷移前に遷移先の遷移ボタンを無効にする処理
				bool	disable_link = false;
				// For these three types, the shift info named by link.action has its forced shift
				// switched off after the redirect.
				if(link.type == (int)JSONlink.TYPE.D_SHIFT || link.type == (int)JSONlink.TYPE.D_DLG || link.type == (int)JSONlink.TYPE.D_SVFORM)
				{
					disable_link = true;
				}

				if(_isLoading)
				{
					//強制読込中は自動遷移を無視する決定あるいは条件付き解決リンク以外で確認メッセージ付きの時に無視する
					if(link.type != (int)JSONlink.TYPE.R_LINK && link.type != (int)JSONlink.TYPE.D_LINK && link.type != (int)JSONlink.TYPE.D_UNIQUE_EV)
					{
						link.doLinkRedirect();
					}
					else if(link.confirm != null && !string.IsNullOrEmpty(link.confirm.confirm_msg))
					{
						link.doLinkRedirect();
					}
					else
					{
						// Only R_LINK, D_LINK and D_UNIQUE_EV links without a confirmation message
						// reach this point; they are stored and not run.
						_loadingRedirect = link;
					}
				}
				else
				{
					link.doLinkRedirect();
				}

				if(disable_link)
				{
					JSONshift_info	shift_info = SystemDataShift.searchShift(link.action);
					if(shift_info != null) shift_info._enableForceShift = false;
				}
			}
		}
	}

	private static	int		_enableLock = 0;
	public static	void	disableLink()
	{
		_enableLock ++;
	}
	public static	void	enableLink()
	{
		// Without this guard an extra enableLink would push the counter below zero and leave
		// _linkEnable false.
		if(_enableLock > 0) _enableLock --;
	}
	public static	void	clearLink()
	{
		_enableLock = 0;
	}
	/// <summary>
	/// True only when every disableLink has been matched by an enableLink, or after clearLink.
	/// </summary>
	public static	bool	_linkEnable		{	get {	return _enableLock == 0;	}	}
}
