/*
 * After a scene loads, starts BGM (type 0) with a loop flag or a voice (type 1) by number; other
 * types do nothing. It also tests file names against two sound naming patterns.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

[Serializable]
public class JSONsnd : JSONbase
{
	//列挙
	private enum TYPE {
		BGM = 0,
		VOICE,
	}

	public int type;
	public int no;
	/// <summary>
	/// Defaults to 1; only 0 turns looping off.
	/// </summary>
	public int loop = 1;

	/**
	 * ファイル名チェック。
	 * サウンド読み込みパターン
	 * snd_ or sndl_
	 * でサウンドファイルをロードします。
	 */
	private static System.Text.RegularExpressions.Regex topPattern	= new System.Text.RegularExpressions.Regex("^(snd_|sndl_)");
	/// <summary>
	/// Matches a word, a slash or backslash, the prefix, word characters and a dot anywhere in the
	/// name; "bgm/snd_title.x" matches, and "snd_title" matches only topPattern.
	/// </summary>
	private static System.Text.RegularExpressions.Regex defPattern	= new System.Text.RegularExpressions.Regex(@"\w+[\/\\](snd_|sndl_)\w+\.");

	public JSONsnd()
	{
	}

	public static bool _callBGMLoad = false;
	public override void onPostLoadScene()
	{
		if(type == (int)TYPE.BGM)
		{
			// Set here and never cleared in this file.
			_callBGMLoad = true;
			SoundBGM.generate(no, loop == 0 ? false : true);
		}
		else if(type == (int)TYPE.VOICE)
		{
			SoundVoice.generate(no);
		}
	}

	/**
	 * ファイル名がサウンドの読み込みパターンに一致するかチェック。
	 */
	public static bool checkLoadError(string fileName)
	{
		// Returns true when either pattern matches.
		return defPattern.IsMatch(fileName) || topPattern.IsMatch(fileName);
	}
}
