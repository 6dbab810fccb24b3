/*
 * Holds two serialized settings for an effect root: an infinite flag and a die time defaulting to
 * two seconds.
 */
using UnityEngine;

/// エフェクトルートにつけるやつ。
public class utlEffectRootTemplate : MonoBehaviour
{
	public bool				_isInfinit = false;
	public float			_dieTime = 2.0f;
}
