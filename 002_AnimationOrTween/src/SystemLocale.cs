/*
 * Exposes the text and voice locale folder names as read-only properties. The static constructor
 * sets both to "JP", and this class has no setters.
 */
using UnityEngine;

/** ローカル管理クラス */
public static class SystemLocale 
{

public static string _gLocaleDirName
{
	get{ return __gLocaleDirName;}
}
public static string _gVoiceLocaleDirName
{
	get{ return __gVoiceLocaleDirName;}
}

private static string __gLocaleDirName;
private static string __gVoiceLocaleDirName;


static SystemLocale()
{
	__gLocaleDirName = "JP";
	__gVoiceLocaleDirName = "JP";	// ボイス、メール、ムービーでのみ参照。 GeneralDefine に同意語あり
}

} // end of class
