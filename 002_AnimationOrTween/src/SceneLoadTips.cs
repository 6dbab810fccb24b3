/*
 * Shows the tips window with the GeneralLoadMessage texts and keeps it across scene loads. It
 * destroys the window once _showTime has run out and neither a level load nor SceneCommonRequest
 * is loading. _isShow is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// ロード中のTIPS表示 (Prefabs/UI/window_tips): GeneralLoadMessage が選んだTIPSを出し、
/// 最低表示時間が過ぎてシーンの読み込み・通信が終わったら閉じる
/// </summary>
public class SceneLoadTips : MonoBehaviour
{
	// 表示中
	public static bool _isShow = false;

	public UILabel	_nameLabel	= null;		// 見出し (NAME)
	public UILabel	_tipsLabel	= null;		// TIPS本文
	public float	_showTime	= 2.0f;		// 最低表示時間 (秒)

	void Awake()
	{
		_isShow = true;
		// 読み込み先のシーンでも表示し続ける
		DontDestroyOnLoad( gameObject );

		if( _nameLabel != null )
		{
			_nameLabel.text = GeneralLoadMessage._gName;
		}
		if( _tipsLabel != null )
		{
			_tipsLabel.text = GeneralLoadMessage._gTips;
		}
	}

	void Update()
	{
		_showTime -= Time.deltaTime;
		// All three conditions must clear in the same frame.
		if( _showTime > 0.0f || Application.isLoadingLevel || SceneCommonRequest._isLoading )
		{
			return;
		}
		Destroy( gameObject );
	}

	void OnDestroy()
	{
		_isShow = false;
	}
}
