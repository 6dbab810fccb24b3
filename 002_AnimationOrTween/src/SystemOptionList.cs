/** オプションの区分データ */

using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SystemOptionList : SystemGlobalBase
{
/** データ情報 */
[System.Serializable]
public struct OptionInfo
{
	/// <summary>
	/// The saved form of OptionData; serialization copies the four fields in and out field by
	/// field.
	/// </summary>
	public bool 	_sound;
	public float    _bgmVolume;
	public float	_seVolume;
	public bool		_notify;
	public void initField()
	{
	 	// initField sets _sound to false, while OptionData's default for _sound is true.
	 	_sound = false;
		_bgmVolume = 1.0f;
		_seVolume = 1.0f;
		_notify = true;
	}
};

[System.Serializable]
public class OptionData
{
	public bool 	_sound		= true;
	public float	_bgmVolume	= 1.0f;
	public float	_seVolume	= 1.0f;
	public bool		_notify		= true;
}
/// <summary>
/// Live option values; they keep their defaults if deserialization fails.
/// </summary>
public OptionData _data = new OptionData();

protected override void onSerialize(Stream stream, BinaryFormatter formatter)
{
	OptionInfo info;
	info	= new OptionInfo();
	info._sound = _data._sound;
	info._bgmVolume = _data._bgmVolume;
	info._seVolume = _data._seVolume;
	info._notify = _data._notify;
	// Failures are logged and not rethrown.
	try{
		serializeObject(stream, formatter, info);
	}catch (System.Exception ex)
	{
		Debug.LogError("seserilaize exeption");
		Debug.LogError(ex);
	}
}
protected override void onDeserialize(Stream stream, BinaryFormatter formatter)
{
	try{
		// If this throws, none of the assignments run and _data is left unchanged.
		OptionInfo info = (OptionInfo)deserializeObject(stream, formatter, typeof(OptionInfo));
		
		_data._sound = info._sound;
		_data._bgmVolume = info._bgmVolume;
		_data._seVolume = info._seVolume;
		_data._notify = info._notify;

	}catch (System.Exception ex){
		Debug.LogError("deserilaize exeption");
		Debug.LogError(ex);
	}
}
} // end of class
