/*
 * Wraps NGUI's UIInput to report whether typing ever changed the text, and whether the text still
 * equals the default wording.
 */
using UnityEngine;

/// <summary>
/// 入力欄. ユーザーが書き換えたか、デフォルト文言のままかを返す.
/// </summary>
public class utlUIInput : UIInput
{
	private bool _isChanged = false;

	/// <summary>
	/// ユーザーが文字を入力して文字列が変わったか.
	/// </summary>
	public bool IsChanged
	{
		get
		{
			return _isChanged;
		}
	}

	/// <summary>
	/// デフォルト文言のままか.
	/// </summary>
	public bool IsDefaultText
	{
		get
		{
			return text == defaultText;
		}
	}

	protected override void OnInput( string input )
	{
		string before = text;
		base.OnInput( input );
		// Input the base handling leaves unchanged does not count; once set, the flag is never
		// cleared.
		if( text != before )
		{
			_isChanged = true;
		}
	}
}
