/** BGMを流すためのビヘビア */

using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[AddComponentMenu("PJK/SOUND/BGM再生")]
public class SystemPlayBGM : MonoBehaviour
{
public SystemSound.enmPrefabsBGM _bgmNo;
private bool _isPlayed;
public bool isPlayStart=true;
/// <summary>
/// 0 plays the BGM once; any other value loops it.
/// </summary>
public int isLoop=1;

void Start()
{
	// Calling Update here lets the BGM start on the first frame.
	Update();
}
void Update()
{
	// 再生単位で一度のみ実行
	if (_isPlayed)	return;
	
	// 遷移中は再生しない
	if (isPlayStart && !SceneCommonRequest._isLoading)
	{
		// ロード中はストップする
		if (JSONsnd._callBGMLoad)
		{
			// Disabling stops Update from calling again; this component does not re-enable itself.
			this.enabled = false;
		}else{
			playSound();
		}
	}
}

/** 再生する */
public void playSound()
{
	// Set before the BGM-off check, so a muted play is not retried later.
	_isPlayed = true;
	
	// BGMがオフなら鳴らさない
	if (!SystemSound.isPlayBGM)	return;
	
	SoundBGM.generate((int)_bgmNo, isLoop == 0?false:true);
}


} // end of class
