/*
 * Holds an editable list of timed effect keys for a track and turns each key into a Unity
 * AnimationEvent that calls generateEffect. addKey and removeKey rebuild _keyFrames by copying
 * into a list, so every edit replaces the array. A key is converted either by adding its event
 * straight to a clip or by returning a configured event. Start raises a static running flag that
 * is read through _gRunning.
 */
using UnityEngine;
using System.Collections.Generic;


public class utlBattleSystemTrackTemplate : MonoBehaviour
{
	public GameObject[]			_targeModels			= new GameObject[5];
	public GameObject			_targetWeapon			= null;
	public int					_parentWeapon			= 0;
	public AnimationClip		_clip					= null;

	public KeyData[]			_keyFrames				= null;

	public static readonly string _gFunctionName = "generateEffect";

	private static bool			__gRunning				= false;
	public static bool			_gRunning{get{return __gRunning;}}
	
	public GameObject[]			_tempModels				= null;	//200206 元の復帰用
	public AnimationClip		_tempClip				= null;
	public GameObject[]			_tempWeapons			= null;

	private void Start()
	{
		__gRunning										= true;
	}

	public void addKey(KEYTYPE type)
	{
		// Appends a default key of the given type at the end; a null array is treated as empty.
		List<KeyData>			keys					= new List<KeyData>();
		if(_keyFrames != null)
		{
			foreach(KeyData one in _keyFrames)
			{
				keys.Add(one);
			}
		}
		KeyData					onKey					= new KeyData();
		onKey._type										= type;
		keys.Add(onKey);
		_keyFrames										= keys.ToArray();
	}
	public void removeKey(int index)
	{
		List<KeyData>			keys					= new List<KeyData>();
		if(_keyFrames != null)
		{
			int					idx						= 0;
			foreach(KeyData one in _keyFrames)
			{
				// An index out of range removes nothing but still replaces the array with a copy;
				// a null array becomes an empty one.
				if(idx!=index)
				{
					keys.Add(one);
				}
				++idx;
			}
		}
		_keyFrames										= keys.ToArray();
	}
	
	public enum KEYTYPE
	{
		EFFECT,
	}

	[System.Serializable]
	public class KeyData
	{
		public KEYTYPE			_type									= KEYTYPE.EFFECT;
		public string			_name									= null;

		public float			_from									= 0;
		public float			_life									= 0;

		public int				_parent									= 0;
		public Vector3			_position								= new Vector3(0,0,0);
		public Quaternion		_rotate									= new Quaternion(0,0,0,0);



		public void addKeyToClip(AnimationClip clip)
		{
			switch(_type)
			{
			case KEYTYPE.EFFECT:
				addEffectKeyToClip(clip);
				break;
			}
		}

		private void addEffectKeyToClip(AnimationClip clip)
		{
			AnimationEvent				aev						= new AnimationEvent();
			// _from is a frame count at 60 per second; for example _from 90 gives an event time of
			// 1.5 seconds.
			aev.time											= _from / 60f;
			aev.functionName									= _gFunctionName;
			// The parameter joins the name, parent index, position and rotation with colons, using
			// the default string forms of Vector3 and Quaternion.
			aev.stringParameter									= _name + ":" + _parent + ":" + _position + ":" + _rotate;
			clip.AddEvent(aev);
		}
		
		public AnimationEvent changeKeyToEvent()
		{
			var						aev						= new AnimationEvent();
			switch(_type)
			{
			case KEYTYPE.EFFECT:
				setEffectKeyToEvent(aev);
				break;
			}
			return aev;
		}

		private void setEffectKeyToEvent(AnimationEvent aev)
		{
			aev.time											= _from / 60f;
			aev.functionName									= _gFunctionName;
			aev.stringParameter									= _name + ":" + _parent + ":" + _position + ":" + _rotate;
			// Unlike addEffectKeyToClip, this event raises no error when nothing handles
			// generateEffect.
			aev.messageOptions									= SendMessageOptions.DontRequireReceiver;
		}
	}
}
