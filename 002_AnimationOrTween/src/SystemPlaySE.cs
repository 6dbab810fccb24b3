/** SEを流すためのビヘビア */

using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[AddComponentMenu("PJK/SOUND/SE再生")]
public class SystemPlaySE : MonoBehaviour
{
public bool isPlayStart;
public SystemSound.enmPrefabsSE _seNo;
public bool isLoop;
/// <summary>
/// killTime is counted at 60 per second, so 30 means half a second.
/// </summary>
public int killTime;	// フレーム単位（最小0.05程度）
private float _time;

private GameObject _seObj;

void Start()
{
	initTime();
	if (isPlayStart)
	{
		playSound();
	}
}

private void initTime()
{
	if (killTime > 0)
	{
		// killTime 30 gives 30/60 + 0.1 = 0.6 seconds; 0 or less gives 0 for setSound.
		_time = killTime / 60.0f + 0.1f;
	}else{
		_time = 0.0f;
	}
}

/** 再生する */
public void playSound()
{
	// SEオフなら鳴らさない
	if (!SystemSound.isPlaySE)	return;
	// An out-of-range SE number disables the component instead of playing.
	if ((int)_seNo < 0 || _seNo >= SystemSound.enmPrefabsSE.se_max)
	{
		this.enabled = false;
		return;
	}
	
	initTime();
	string path = SystemSound.PrefabsSEPath[(int)_seNo];
	UnityEngine.Object res = Resources.Load(path, typeof(GameObject));
	if (res)
	{
		GameObject prefab = res as GameObject;
		if (prefab)
		{
			GameObject obj = Instantiate(prefab) as GameObject;
			// Only the latest instance is kept, so stopSE and destroySE act only on the last sound
			// started.
			_seObj = SystemSound.setSound(obj, isLoop, _time);
		}
	}
}

public void playEffectSound (AudioSource audioSource)
{
	if (audioSource == null) return;
	// SEオフなら鳴らさない
	if (!SystemSound.isPlaySE)	return;
	// Works only when _seNo is se_effect; it loads the first prefab path and swaps in the given
	// AudioSource's clip.
	if (_seNo != SystemSound.enmPrefabsSE.se_effect )
	{
		this.enabled = false;
		return;
	}
	
	initTime();
	string path = SystemSound.PrefabsSEPath[0];
	UnityEngine.Object res = Resources.Load(path, typeof(GameObject));
	SystemDebugLog.buffer("SystemPlaySE:playEffectSound:load " + path + "\n");
	if (res)
	{
		GameObject prefab = res as GameObject;
		if (prefab)
		{
			GameObject obj = Instantiate(prefab) as GameObject;
			SystemDebugLog.buffer("SystemPlaySE:playEffectSound:create " + obj.name + "\n");
			obj.audio.clip = audioSource.clip;
			obj.AddComponent<SoundSE>();
			_seObj = SystemSound.setSound(obj, isLoop, _time);
		}
	}
}

public void stopSE()
{
	if (_seObj != null)
	{
		_seObj.audio.Stop();
	}
}

public void destroySE()
{
	if (_seObj != null)
	{
		GameObject.Destroy(_seObj);
	}
}
void Update()
{
}

/** SEの強制終了時間変更 */
public void setFrame(float time)
{
	// setFrame(0.5) gives killTime (int)30.1 = 30 and _time 0.5; the next play runs initTime and
	// recomputes 0.6.
	killTime = (int)(time * 60.0f + 0.1f);
	_time = time;
}

} // end of class
