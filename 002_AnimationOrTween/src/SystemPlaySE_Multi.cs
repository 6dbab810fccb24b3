/** SEを流すためのビヘビア */

using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[AddComponentMenu("PJK/SOUND/SE再生マルチ")]
public class SystemPlaySE_Multi : MonoBehaviour
{
public bool isLoop;
public int killTime;	// フレーム単位（最小0.05程度）
private float _time;

private GameObject _seObj;
/// <summary>
/// Allows at most one SE per frame across all three triggers; Update clears it every frame.
/// </summary>
private bool _playOnFrame;

/// <summary>
/// se_max means no sound; playSE then plays nothing.
/// </summary>
public SystemSound.enmPrefabsSE _sePayment = SystemSound.enmPrefabsSE.se_max;
public SystemSound.enmPrefabsSE _seLink = SystemSound.enmPrefabsSE.se_max;
public SystemSound.enmPrefabsSE _seClick = SystemSound.enmPrefabsSE.se_max;


void Start()
{
	initTime();
}

private void initTime()
{
	if (killTime > 0)
	{
		_time = killTime / 60.0f + 0.1f;
	}else{
		_time = 0.0f;
	}
}

/** 再生する */
public void OnLinkPayment()
{
	playSE(_sePayment);
}
/// <summary>
/// SystemJalsatoSDKShareDialog sends ButtonLinkTrigger by SendMessage, which reaches this method
/// when this component is on the linked object.
/// </summary>
public void ButtonLinkTrigger()
{
	playSE(_seLink);
}
public void OnClick()
{
	playSE(_seClick);
}

private void playSE(SystemSound.enmPrefabsSE se)
{
	// SEオフなら鳴らさない
	if (!SystemSound.isPlaySE)	return;
	// Invalid or se_max values return quietly here, without disabling the component as
	// SystemPlaySE does.
	if ((int)se < 0 || se >= SystemSound.enmPrefabsSE.se_max)
	{
		return;
	}
	if (_playOnFrame)	return;
	
	// The flag is set before loading, so a failed load still uses up the frame's slot.
	_playOnFrame = true;
	
	initTime();
	string path = SystemSound.PrefabsSEPath[(int)se];
	UnityEngine.Object res = Resources.Load(path, typeof(GameObject));
	if (res)
	{
		GameObject prefab = res as GameObject;
		if (prefab)
		{
			GameObject obj = Instantiate(prefab) as GameObject;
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

/** SEの強制終了時間変更 */
public void setFrame(float time)
{
	// Same conversion as SystemPlaySE: 0.5 s becomes killTime 30, and initTime later turns that
	// into 0.6.
	killTime = (int)(time * 60.0f + 0.1f);
	_time = time;
}

void Update()
{
	// フレームに一回
	_playOnFrame = false;
}
} // end of class
