/*
 * Shows a modal confirmation window for login or logout on the title screen. create instantiates
 * the prefab and calls setWindow. setWindow disables every enabled BoxCollider in the scene except
 * the window's buttons and outer collider, and remembers them so colliderReset can turn them back
 * on. Each button handler sets _lock so only the first press acts, restores the colliders,
 * broadcasts the out animation and then starts the flow chosen by _type. reachAnimationEnd
 * destroys the window once the out animation has finished.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ログイン確認ウィンドウ.
/// </summary>
public class TitleLoginCheckWindow : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Holds only the colliders this window disabled. colliderReset re-enables exactly these, so
	/// colliders that were already off stay off.
	/// </summary>
	private List<UnityEngine.BoxCollider> _colliders;	/*!< コライダー. */

	public UILabel _titleText;							/*!< タイトル文言. */
	public UILabel _warnText;							/*!< ワーニング文言. */
	
	public UnityEngine.GameObject _loginButton;			/*!< ログイン処理に進むボタン. */
	public UnityEngine.GameObject _continueButton;		/*!< 続行ボタン. */
	public UnityEngine.GameObject _canselButton;		/*!< キャンセルボタン. */
	public UnityEngine.BoxCollider _collider;			/*!< 外側のコライダー. */
	
	/// <summary>
	/// Set by the first button press and never cleared, so any later press on the same window is
	/// ignored.
	/// </summary>
	private bool _lock;									/*!< 入力ロック. */
	
	private JSONlink _link;								/*!< タイトル制御クラス. */
	private Type _type;									/*!< 処理の種類. */
	
	private static readonly string _gResourceName = "title_window_logincheck";
	
	/// <summary>
	/// 処理の種類.
	/// </summary>
	public enum Type
	{
		LoginCheck,		//!< ログインかの確認.
		LogOutCheck,	//!< ログアウトかの確認.
	}
	
	/// <summary>
	/// ログイン確認する
	/// </summary>
	/// <param name="link">タイトル制御クラス.</param>
	/// <param name="type">処理の種類.</param>
	public static void create( JSONlink link, Type type )
	{
		// プレファブをロードする
		UnityEngine.GameObject resource = UnityEngine.Object.Instantiate(
			UnityEngine.Resources.Load(SystemResource._gUIPath + _gResourceName)
		) as UnityEngine.GameObject;
		
		if(resource != null)
		{
			TitleLoginCheckWindow window = resource.GetComponent<TitleLoginCheckWindow>();
			// If the component is missing, the instance is destroyed at once and no scene
			// colliders are touched.
			if(window != null)
			{
				// ウィンドウのセットアップ
				window.setWindow( link, type );
			}
			else
			{
				UnityEngine.Object.DestroyImmediate( resource );
			}
		}
	}

	/// <summary>
	/// ウィンドウをセットする.
	/// </summary>
	/// <param name="link">タイトル制御クラス.</param>
	/// <param name="type">処理の種類.</param>
	public void setWindow( JSONlink link, Type type )
	{
		// ローカル情報をセットする
		this._link = link;
		this._type = type;
		
		// ボタン自体のコライダー
		UnityEngine.BoxCollider okWindowButtonCol		= this._loginButton.GetComponent< UnityEngine.BoxCollider >();
		UnityEngine.BoxCollider noWindowButtonCol		= this._continueButton.GetComponent< UnityEngine.BoxCollider >();
		UnityEngine.BoxCollider CanselWindowButtonCol	= this._canselButton.GetComponent< UnityEngine.BoxCollider >();
		
		// シーン上のコライダーを取得する
		UnityEngine.BoxCollider[] colList = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.BoxCollider)) as UnityEngine.BoxCollider[];
		
		// リストを初期化する
		this._colliders = new List<UnityEngine.BoxCollider>();
		
		// シーン上のコライダーで回す
		foreach(UnityEngine.BoxCollider col in colList)
		{
			// 無効であればそのまま
			if(col.enabled == false)
			{
				continue;
			}
			// ボタンのコライダーと同じだったら
			if(col == okWindowButtonCol || col == noWindowButtonCol || col == this._collider || col == CanselWindowButtonCol)
			{
				// そのままにする
				continue;
			}
			else
			{
				// それ以外だったら当たり判定を無効にする
				col.enabled = false;
				// あとで戻すのでリストに追加する
				this._colliders.Add(col);
			}
		}
		
		// 個別の初期化をする
		switch(type)
		{
		case Type.LoginCheck:
			this.initLogin();
			break;
		case Type.LogOutCheck:
			this.initLogout();
			break;
		}
	}
	
	/// <summary>
	/// ログイン用のウィンドウを初期化する.
	/// </summary>
	private void initLogin()
	{
		// Message names become keys through ToString() and must match the entries in the title
		// message file.
		Dictionary<string, string> dictionary = GeneralLocaleMessage.load( TitleCommon._gTextFileName );
		
		// "警告！" "ログイン" "このアカウントで続ける"
		// "「ログイン」ボタンを押すとブラウザでユーザ認証を行います。\nその際に「このアカウントでログイン」以外の項目を選択すると意図しないアカウントにログインしてしまうことがあります。"
		this._titleText.text	= GeneralLocaleMessage.getTextFromDicrionary( dictionary, TitleCommon.Message.LOGIN_TITLE.ToString() );
		this._warnText.text		= GeneralLocaleMessage.getTextFromDicrionary( dictionary, TitleCommon.Message.LOGIN_WARN.ToString() );
		
		UILabel labelLogin		= this._loginButton.GetComponentInChildren<UILabel>();
		if(labelLogin != null)
		{
			labelLogin.text		= GeneralLocaleMessage.getTextFromDicrionary( dictionary, TitleCommon.Message.LOGIN_LOGIN.ToString() );
		}
		UILabel labelContinue	= this._continueButton.GetComponentInChildren<UILabel>();
		if(labelContinue != null)
		{
			labelContinue.text		= GeneralLocaleMessage.getTextFromDicrionary( dictionary, TitleCommon.Message.LOGIN_CONTINUE.ToString() );
		}
	}
	
	/// <summary>
	/// ログアウト用のウィンドウを初期化する.
	/// </summary>
	private void initLogout()
	{
		Dictionary<string, string> dictionary = GeneralLocaleMessage.load( TitleCommon._gTextFileName );
		
		// "ログアウトの確認" "「ログアウト」ボタンを押すとブラウザでユーザ認証を行います。"
		this._titleText.text	= GeneralLocaleMessage.getTextFromDicrionary( dictionary, TitleCommon.Message.LOGOUT_TITLE.ToString() );
		this._warnText.text		= GeneralLocaleMessage.getTextFromDicrionary( dictionary, TitleCommon.Message.LOGOUT_WARN.ToString() );
		
		// ログアウト画面はキャンセルボタンを非有効にする
		this._canselButton.SetActiveRecursively(false);
		
		
		UILabel labelLogin		= this._loginButton.GetComponentInChildren<UILabel>();
		if(labelLogin != null)
		{
			labelLogin.text		= GeneralLocaleMessage.getTextFromDicrionary( dictionary, TitleCommon.Message.LOGOUT_LOGOUT.ToString() );
		}
		UILabel labelContinue	= this._continueButton.GetComponentInChildren<UILabel>();
		if(labelContinue != null)
		{
			labelContinue.text		= GeneralLocaleMessage.getTextFromDicrionary( dictionary, TitleCommon.Message.LOGOUT_CANCEL.ToString() );
		}
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// 汎用ウィンドウのアニメーションをInにする
		this.BroadcastMessage( utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.IN, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Oks the button.
	/// </summary>
	public void OKButton()
	{
		if(this._lock == true)
		{
			return;
		}
		// The colliders are restored before the next flow starts, so the scene is clickable again
		// while the window animates out.
		this._lock = true;
		
		// あたり判定を元に戻す
		this.colliderReset();
		
		// 汎用ウィンドウのアニメーションをOutにする
		this.BroadcastMessage( utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.OUT, UnityEngine.SendMessageOptions.DontRequireReceiver);
		
		switch(this._type)
		{
		case Type.LoginCheck:
			// ログインする
			TitleLogin.create(this._link);
			break;
		case Type.LogOutCheck:
			// ログアウトする
			TitleLogout.create(this._link);
			break;
		}
	}
	
	/// <summary>
	/// Nos the button.
	/// </summary>
	public void NGButton()
	{
		if(this._lock == true)
		{
			return;
		}
		this._lock = true;
		
		SystemPlaySE playSE = this.gameObject.AddComponent<SystemPlaySE>();		
		
		// あたり判定を元に戻す
		this.colliderReset();
		
		// 汎用ウィンドウのアニメーションをOutにする
		this.BroadcastMessage( utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.OUT, UnityEngine.SendMessageOptions.DontRequireReceiver);
		
		// In login mode this plays se_start and starts a direct login with the sandbox grade. In
		// logout mode it plays se_cancel and only rebuilds the title, so the logout does not
		// happen.
		switch(this._type)
		{
		case Type.LoginCheck:
			// ログインしないのでSEを鳴らす
			playSE._seNo = SystemSound.enmPrefabsSE.se_start;
			playSE.playSound();
			
			// ログインする
			TitleLoginDirect.create(this._link);
			break;
		case Type.LogOutCheck:
			// ログアウトしないのでSEを鳴らす
			playSE._seNo = SystemSound.enmPrefabsSE.se_cancel;
			playSE.playSound();
			
			// タイトルに戻す
			SceneTitle._instance.setup();
			break;
		}
	}
	
	/// <summary>
	/// Cansels the button.
	/// </summary>
	public void CanselButton()
	{
		if(this._lock == true)
		{
			return;
		}
		this._lock = true;
		
		// キャンセルSE
		SystemPlaySE playSE = this.gameObject.AddComponent<SystemPlaySE>();
		// Cancel plays a sound and closes the window without starting any flow.
		playSE._seNo = SystemSound.enmPrefabsSE.se_cancel;
		playSE.playSound();
		
		// あたり判定を元に戻す
		this.colliderReset();
		
		// 汎用ウィンドウのアニメーションをOutにする
		this.BroadcastMessage( utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.OUT, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Out終了後に呼ばれる関数.
	/// </summary>
	private void reachAnimationEnd()
	{
		UnityEngine.Object.DestroyImmediate( this.gameObject );
	}
	
	/// <summary>
	/// コライダーをリセットする.
	/// </summary>
	public void colliderReset()
	{
		// _colliders is null if setWindow never ran, and colliders destroyed since then are
		// skipped by the null test.
		if(this._colliders != null)
		{
			foreach( UnityEngine.BoxCollider col in this._colliders )
			{
				if( col != null )
				{
					col.enabled = true; 
				}
			}
		}
	}
}
