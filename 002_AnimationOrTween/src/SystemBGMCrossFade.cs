/*
 * Ramps the volume of one AudioSource in Update. It fades in toward volumeMax, fades out to zero
 * and then destroys the whole GameObject, or glides to a changed volumeMax after setReFade.
 * SoundBGM attaches it and calls setAudio before the other setters.
 */
using UnityEngine;

public class SystemBGMCrossFade : MonoBehaviour 
{
	private AudioSource _bgmAudio;
	
	private bool isFadeStart = false;
	private bool isFadeIn = true;
	
	[System.NonSerialized] public float volumeMax;
	
	private bool isReFade = false;
	
	void Start () 
	{
	}
	
	public void setAudio(AudioSource bgmAudio)
	{
		// The target volume is read from the global BGM setting each time an audio source is
		// attached.
		volumeMax = SystemGlobalData.getBgmVolume();
		_bgmAudio = bgmAudio;
		if(_bgmAudio == null)
		{
			return;
		}
		
		_bgmAudio.volume = volumeMax;
	}
	
	public void setFadeStart()
	{
		isFadeStart = true;
		if(_bgmAudio==null)
		{
			_bgmAudio = gameObject.audio;
		}
		if(_bgmAudio!=null)
		{
			// Fade-out always begins from volumeMax, even if the volume was lower.
			_bgmAudio.volume = volumeMax;
		}
	}
	
	public void setFadeStartOverLap()
	{
		isFadeIn = false;
		setFadeStart();
	}
	
	public void setReFade()
	{
		isReFade = true;
		volumeMax = SystemGlobalData.getBgmVolume();
	}
	/// <summary>
	/// Per-frame step sized so a full swing between 0 and volumeMax takes about 1.5 seconds:
	/// volumeMax 0.9 at 60 frames per second gives roughly 0.01 per frame.
	/// </summary>
	private float _peakDelta{ get{ return volumeMax * 0.6666f * Time.deltaTime;} }
	
	void Update () 
	{
		if(_bgmAudio==null)
		{
			// 再生対象が無い場合は破棄する
			GameObject.DestroyImmediate(gameObject);
			return;
		}
		
		
		
		if(isFadeIn && _bgmAudio)
		{
			_bgmAudio.volume += _peakDelta;
			if(_bgmAudio.volume >= volumeMax)
			{
				_bgmAudio.volume = volumeMax;
				isFadeIn = false;
			}
		}
		
		if(isFadeStart)
		{
			if(_bgmAudio)
			{
				_bgmAudio.volume -= _peakDelta;
				if(_bgmAudio.volume <= 0)
				{
					// The GameObject destroyed here is the one that carries the BGM, so finishing
					// the fade-out ends that track.
					GameObject.DestroyImmediate(gameObject);
				}
			}
		}
		else if(isReFade && !isFadeIn && _bgmAudio)
		{
			// Re-fade runs only while neither fading in nor fading out, and stops once the volume
			// reaches volumeMax from either side.
			if(_bgmAudio.volume > volumeMax)
			{
				_bgmAudio.volume -= _peakDelta;
				if(_bgmAudio.volume <= volumeMax)
				{
					_bgmAudio.volume = volumeMax;
					isReFade = false;
				}
			}
			else if(_bgmAudio.volume < volumeMax)
			{
				_bgmAudio.volume += _peakDelta;
				if(_bgmAudio.volume >= volumeMax)
				{
					_bgmAudio.volume = volumeMax;
					isReFade = false;
				}				
			}
		}
	}
}
