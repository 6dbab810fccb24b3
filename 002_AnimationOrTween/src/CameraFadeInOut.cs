/*
 * Fades the camera through a ColorFilter in Mix mode, stepping the filter alpha in FixedUpdate
 * through whichever routine _updateFunc holds. FadeIn starts opaque and lowers alpha, then
 * destroys the whole object. FadeOut and FadeOutIn start clear and raise alpha, then either idle
 * or switch to fading in, calling _fadeOutCallback once at full opacity.
 */
using UnityEngine;
using System;

/// <summary>
/// カメラ操作時の効果付加FadeIn/Out
/// </summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Mobile/Camera/FadeInOut")]
public class CameraFadeInOut : MonoBehaviour
{
	public enum FadeMode
	{
		FadeIn = 0,
		FadeOut,
		FadeOutIn,
	};

	private Action			_updateFunc;
	private	ColorFilter		_filter;
	
	public	float			_speed = 0.1f;
	public	FadeMode		_mode;
	public	Color			_color = Color.black;
	[NonSerialized]
	public	bool			_forceUpdate = false;
	public	Action			_fadeOutCallback = null;

	/// <summary>
	/// This is zero until the first step has run, so that step changes nothing; after it, each step
	/// is _speed times fixedDeltaTime times 60, e.g. 0.1 × 0.02 × 60 = 0.12.
	/// </summary>
	private float			_delta;

	void Start()
	{
		_filter = gameObject.camera.gameObject.GetComponent( typeof ( ColorFilter ) ) as ColorFilter;
		
		if( _filter == null )
		{
			_filter = gameObject.camera.gameObject.AddComponent( typeof ( ColorFilter ) ) as ColorFilter;
		}
		
		if( _filter == null )
		{
			enabled = false;
			return;
		}

		_filter._blendMode = ColorFilter.BlendMode.Mix;
		_filter._color = _color;

		if( _mode == FadeMode.FadeIn )
		{
			_updateFunc = updateFadeIn;
			_filter._color.a = 1.0f;
		}
		else
		{
			_updateFunc = updateFadeOut;
			_filter._color.a = 0.0f;
		}
		
		Color c = _color;
		c.a = _filter._color.a;
		_filter._color = c;
	}

	void updateFadeIn()
	{
		//Scene遷移中であれば、動作を止める。
		if (!Application.isLoadingLevel || _forceUpdate)
		{
			_filter._color.a -= _speed * _delta * 60.0f;

			//	alpha値が下がったら削除
			if( _filter._color.a < 0.0f )
			{
				_filter._color.a = 0.0f;
				DestroyImmediate( gameObject );
			}

			_delta = Time.fixedDeltaTime;
		}
	}

	void updateFadeOut()
	{
		_filter._color.a += _speed * _delta * 60.0f;
		
		//	alpha値が上がったら
		if( _filter._color.a > 1.0f )
		{
			//	リミッター
			_filter._color.a = 1.0f;

			//	FadeInに変更
			if( _mode == FadeMode.FadeOutIn )
			{
				_updateFunc = updateFadeIn;
			}
			else
			{
				_updateFunc = () => { return; };
			}

			if( _fadeOutCallback != null )
			{
				_fadeOutCallback();
			}

		}

		_delta = Time.fixedDeltaTime;
	}

	void FixedUpdate()
	{
		_updateFunc();
	}
}
