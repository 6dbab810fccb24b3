using UnityEngine;

/// <summary>
/// 画面切り替えワイプ: covers the screen with a colour, calls the callback once the screen is fully
/// covered (the moment to switch what is behind it), then uncovers it and removes itself.
/// </summary>
[AddComponentMenu("Mobile/PostEffect/PostEffectWipe")]
public class PostEffectWipe : MonoBehaviour
{
	// 対象カメラ指定なしの時の深度 (フェード 45/50 より下)
	public	static readonly float	_gDefaultDepth = 40.0f;

	public	float			_speed = 20.0f;		// 1/60秒あたりの進行量(%)
	public	System.Action	_callback = null;

	private	ColorFilter		_filter;
	private	bool			_isClose = true;

	/// <summary>
	/// Draws the wipe on its own camera: just above target when given, else above every scene
	/// camera. speed is the covered share in percent per 1/60 s (20 covers in 5 such frames).
	/// </summary>
	public static void createWipe(Color color, Camera target, float speed, System.Action callback)
	{
		GameObject	obj = new GameObject("__wipeObject");
		Camera		cam = obj.AddComponent<Camera>();
		cam.depth		= (target != null) ? target.depth + 1.0f : _gDefaultDepth;
		cam.cullingMask	= 0;
		// 下のカメラの絵の上にかける
		cam.clearFlags	= CameraClearFlags.Depth;

		ColorFilter	filter = obj.AddComponent<ColorFilter>();
		filter._blendMode	= ColorFilter.BlendMode.Mix;
		filter._color		= new Color(color.r, color.g, color.b, 0.0f);

		PostEffectWipe	wipe = obj.AddComponent<PostEffectWipe>();
		wipe._filter	= filter;
		wipe._speed		= speed;
		wipe._callback	= callback;
	}

	void Update()
	{
		float	step = _speed * 0.01f * Time.deltaTime * 60.0f;

		if(_isClose)
		{
			_filter._color.a += step;
			if(_filter._color.a >= 1.0f)
			{
				_filter._color.a = 1.0f;
				_isClose = false;

				// 隠れきったところで切り替え
				if(_callback != null)
				{
					_callback();
				}
			}
		}
		else
		{
			_filter._color.a -= step;
			if(_filter._color.a <= 0.0f)
			{
				_filter._color.a = 0.0f;
				Destroy(gameObject);
			}
		}
	}
}
