/*
 * Builds the loading tips from a resource bundle's main asset and passes them to
 * GeneralLoadMessage.setupOuter. The tips are given as two dictionaries: action name to a list of
 * keys, and key to message text. setup records the version it was given, and checkNeedSetup
 * compares a new version against that record. Because the record starts at int.MinValue, the first
 * version offered always needs setup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ロードTips
/// 
/// </summary>
public class SystemLoadTips
{
/// <summary>
/// Tipsリソース名
/// </summary>
public readonly static string _bundleName = "txt_loadtips";
/// <summary>
/// セットアップ済みバージョン
/// </summary>
private static int _setupedVersion = int.MinValue;
/// <summary>
/// セットアップ
/// </summary>
/// <param name="res"></param>
public static void setup(GeneralResourceFile res, int ver)
{
	if (res == null || res.assetBundle == null)	return;
	// If the main asset is not a GeneralTipsMessage, the cast yields null and createTips does
	// nothing, yet the version below is still recorded.
	createTips(res.assetBundle.mainAsset as GeneralTipsMessage);
	_setupedVersion = ver;
}

/// <summary>
/// Tipsメッセージを作成する
/// </summary>
/// <param name="tips"></param>
public static void createTips(GeneralTipsMessage tips)
{
	if (tips == null) return;

	Dictionary<string, List<string>> tableDict = new Dictionary<string, List<string>>();
	Dictionary<string, string> messageDict = new Dictionary<string, string>();

	foreach (GeneralTipsMessage.Table table in tips._table)
	{
		List<string> keyList = new List<string>();
		foreach (string key in table._keyName)
		{
			keyList.Add(key);
		}

		// A repeated action name makes Dictionary.Add throw, so setupOuter is never reached.
		tableDict.Add(table._actionName, keyList);
	}

	foreach (GeneralTipsMessage.Message message in tips._message)
	{
		// A repeated message key also throws here.
		messageDict.Add(message._key, message._message);
	}

	GeneralLoadMessage.setupOuter (tableDict, messageDict);

}

/// <summary>
/// 再セットアップが必要かチェック
/// </summary>
/// <returns></returns>
public static bool checkNeedSetup(int ver)
{
	// With version 3 already set up, ver 3 returns false and ver 4 returns true.
	return (_setupedVersion < ver);
}
/// <summary>
/// Tips名かどうかをチェック
/// </summary>
/// <returns></returns>
public static bool checkIsResidentLoadTipsName(string name)
{
	// Uses string.CompareTo, a culture-sensitive comparison, so the result is true only when the
	// name compares equal to _bundleName.
	return (name.CompareTo(_bundleName) == 0);
}

} // end of class
