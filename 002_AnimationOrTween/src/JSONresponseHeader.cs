using System;
using UnityEngine;

/// <summary>
/// Status codes are indexed from 0: OK is 0 and MAINTENANCE is 4.
/// </summary>
[Serializable]
public class JSONresponseHeader : JSONbase {
	public enum STATUS
	{
		OK,
		ERROR,
		FAILED,
		BUSY,
		MAINTENANCE,
	}

	public int		status;
	public string	action_name;
	public int		user_id;
	public string	rcv;
	public string	lsv = string.Empty;
	public string	token;
	public string	err_msg;
	public string	unique_action;

	public static	string	_gUniqueAction = null;
	public static	string	_gToken = null;
	
	public JSONresponseHeader() {
	}

	/// <summary>
	/// The latest parsed header overwrites the global token and unique action, and the server
	/// version that the next requests send as sv.
	/// </summary>
	public override void onParseEnd()
	{
		_gUniqueAction = unique_action;
		_gToken = token;
		SystemGlobalData.instance.system._data._server_version = lsv;
	}
}
