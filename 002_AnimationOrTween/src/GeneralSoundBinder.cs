/*
 * Asset that maps a sound index to a file name; getFileName returns null when the array is unset
 * or the index is outside 0 to Length-1.
 */
using UnityEngine;

//--------------------------------------------------------------------------------
// サウンドの設定情報 ・・・ サウンドのID
//--------------------------------------------------------------------------------
public class GeneralSoundBinder : ScriptableObject
{
	public string[] _soundFileName;

	public string getFileName(int index)
	{
		if( _soundFileName != null && index >= 0 && index < _soundFileName.Length )
		{
			return _soundFileName[index];
		}

		return null;
	}
}
