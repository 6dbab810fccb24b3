/*
 * Handles a navigation link parsed from JSON. doLink shows a confirmation window when a confirm
 * message is set, and otherwise calls doJump. doJump builds a request URL from action, the basic
 * parameters, param_list and the extra parameters kept by setParam. It then registers the scenes
 * to destroy, updates the back register, and dispatches on type to a scene jump, data shift, back
 * navigation or browser open. Extra parameters stay on the instance until removed, reset or
 * overwritten.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class JSONlink
{
	//リンクのタイプ
	public enum TYPE
	{	
		JUMP = 0,			//シーン再構成による移動
		LOAD = 1,			//シーン上書きによる移動
		SHIFT = 2,			//データシフトを行った後、最上位に遷移
		NONE = 3,			//遷移は行わずに、破壊対象リストのみ操作
		BACK = 4,			//直前のシーンに戻る
		SHIFT_PREV = 5,		//直前のデータシフトスタックの最下位まで戻ってから、データシフト行い、最上位に遷移
		SHIFT_OFFSET = 6,	//指定したデータシフトスタックに戻ってから、データシフト行い、最上位に遷移
		OPEN_BROWSER = 7,	//ブラウザで指定したURLを開く
		OPEN_BROWSER_DIRECT = 8,	//ブラウザで指定したURLを直接開く
		USERGRADE_UP = 9,	//lvがあがったら出てくるやつ
		OPEN_ROOT = 10,
		D_SHIFT = 11,
		D_DLG = 12,
		D_SVFORM = 13,
		R_LINK = 14,
		D_LINK = 15,
		D_UNIQUE_EV = 16,
	};

	/// <summary>
	/// doLink(string) stores the object name under this key, and BACK reads it again through
	/// getParam.
	/// </summary>
	public static readonly string _gKPIKeyName = "btn_uk"; 

	/// <summary>
	/// Holds a TYPE value as a plain int; doJump compares it both as raw numbers and as cast enum
	/// values.
	/// </summary>
	public int				type;			//リンクのタイプ

	public string			action;			//テキストの場合は遷移先

	public int				shift_value;		//シフト深さ

	public string[]			destroy_list;	//該当データシフトのアンドウを作成する直前に破壊するシーン名称のリスト
	public JSONparams[]		param_list;		//共通アクション呼び出し、JSONINFOを使用する際にパラメタを追加したい場合に使用する(昔使っていた追加パラメータを使いたい場合はこちらを使う)
	public JSONobjct_list	object_list;	//シーンロード時に実行する任意の処理を記述

	public JSONconfirm		confirm;		//確認

	public JSON_common.JSONColor fade_color;	//フェードの色

	/// <summary>
	/// Created on the first setParam call; null means there are no extra parameters. copy does not
	/// carry it over.
	/// </summary>
	private			Dictionary<string, string>	_additionalParam = null;

	public void doLink( string objectName )
	{
		// setParam replaces any earlier value, so each call carries only the latest object name.
		this.setParam( JSONlink._gKPIKeyName, objectName );

		this.doLink();
	}

	public void doLinkRedirect(){
		// While the global link lock is set, a redirect does nothing.
		if ( SceneCommonRequest._isLockLink ) { return; }

		this.doLink( "redirect" );
	}
	//リンクさせる
	public void doLink()
	{
		// The window is handed this link; without a confirmation message the jump happens at once.
		if(confirmCheck(confirm) == true)
		{
			createGereralWindow();
		}
		else
		{
			doJump();
		}
	}

	public static string getBasicParam()
	{
		// Each part starts with "&", so a user id of 5 and a server version of 3 give
		// "&user_id=5&d=a&sv=3".
		string param = string.Empty;	//形式はhoge=2&hoge=9&・・・・

		param += "&user_id=" + SceneCommonRequest._gUserID.ToString();
		param += "&d=a";//Post (a)

		SystemInfomationData infomation = SystemGlobalData.instance.system;
		param += "&sv=" + infomation._data._server_version.ToString();

		return param;
	}
	public void doJump()
	{
		//トークンをつけて送る
		if(type != 4)
		{
			// Every type except 4 (BACK) gets the current token as parameter "t", if one exists.
			if(!string.IsNullOrEmpty(JSONresponseHeader._gToken))
			{
				setParam("t", JSONresponseHeader._gToken);
			}
		}

		//リクエストURLを作成する（actionはそのまま残す）
		string requestAction = action;
		// Types 2, 6 and 5 are SHIFT, SHIFT_OFFSET and SHIFT_PREV. For these, and for actions
		// containing the second protocol string, requestAction stays equal to action and no
		// parameters are added.
		if(type != 2 &&	//データシフト
		   type != 6 && //シフトオフセットジャンプ
		   type != 5 && //シフトプレブジャンプ
		   action.Contains(SceneCommonRequest._gProtocols[1]) == false)
		{
			// An action without the first protocol string is treated as a bare name, so "home"
			// becomes the request URL plus "home=true". Parameters are appended after it in this
			// order: basic, param_list, extra, then from_ua.
			if(action.Contains(SceneCommonRequest._gProtocols[0]) == false)
			{
				requestAction = FileManager._gRequestURL + action + "=true";
			}

		
			//＊設定
			requestAction += getBasicParam();

			//◆パラメタ付加
			if(param_list != null)
			{
				foreach(JSONparams param in param_list)
				{
					requestAction += "&" + param.key + "=" + param.value;
				}
			}

			if(_additionalParam != null)
			{
				foreach(KeyValuePair<string, string> param in _additionalParam)
				{
					requestAction += "&" + param.Key + "=" + param.Value;
				}
			}
			if ( !string.IsNullOrEmpty( JSONresponseHeader._gUniqueAction ) )
			{
				requestAction += "&from_ua=" + JSONresponseHeader._gUniqueAction;
			}
		}

		
		//--- 破壊シーンリストを作成 ---
		if(destroy_list != null)
		{
			// The list is only registered here. JUMP and the default branch apply it at once,
			// while LOAD and OPEN_ROOT do not.
			SceneRootInfo.setDestroyList(destroy_list);
		}

		//--- シーン破棄のタイミングを調整 ---
		switch(type)
		{
		case (int)JSONlink.TYPE.JUMP:		//シーン再構成による移動
		case (int)JSONlink.TYPE.OPEN_ROOT:
		case (int)JSONlink.TYPE.LOAD:		//シーン上書きによる移動
		{
			//保存したシーンの登録を行う //
			if(type == (int)JSONlink.TYPE.JUMP)
			{//破壊予定シーンは、現在の表示しているテレメッセージ
				// Only JUMP applies the destroy list in this branch.
				SceneRootInfo.applyDestroyList();
			}
			
			//戻るために、これらの上書きを制限
			if(JSONback_register.checkIgnoreList(action) == true)
			{//戻るボタンを押してきた
				//このままの状態を記録しないように、無視リストを見る
				
				if(type == (int)JSONlink.TYPE.LOAD)
				{//ポップアップ系は画面を抜けるので、BACKレジスタをもう一度利用(2段戻り防止)
					// A LOAD reached through the ignore list reuses the back register, so one back
					// press does not go back two levels.
					JSONback_register.copyBackRegister();
				}
			}
			else
			{
				// The current request is pushed for BACK unless the target action is the same as
				// the current one.
				if(JSONback_register.checkSameAction(action) == false)
				{//離脱するシーンを登録(同じ階層にいようとした場合、なにもしない)
					JSONback_register.pushCurrentActionRegist(SceneCommonRequest.getCurrentRequest(), SceneCommonRequest.getCurrentAction());
				}
			}
			}break;
		
		// Every type other than JUMP, OPEN_ROOT and LOAD applies the registered destroy list here.
		default:
			
			//規定値を破壊するリストに反映
			SceneRootInfo.applyDestroyList();
			break;
		}
		

		
		//---------------------------------------------------------------------------
		//--- シーン破棄，次のリクエストをセットする ---
		//---------------------------------------------------------------------------
		switch(type)
		{
		// JUMP and OPEN_ROOT run object_list, set the fade colour (black when none is given), set
		// the next request, jump with true and keep the BGM playing. LOAD differs only in jumping
		// with false and leaving fade and BGM alone.
		case (int)JSONlink.TYPE.JUMP:		//シーン再構成による移動
		case (int)JSONlink.TYPE.OPEN_ROOT:
		{
			//オブジェクトリストを渡しておく// 
			if(object_list != null)
			{
				object_list.onPostLoadScene();
			}
			
			if(fade_color != null)
			{//フェードカラー
				GeneralLevelLoad._gFadeColor = (Color)fade_color;
			}
			else
			{//規定値
				GeneralLevelLoad._gFadeColor = Color.black;
			}

			SceneCommonRequest.setNextRequest(requestAction, action);
			SceneCommonRequest.sceneJump(true);
			
			SystemSound.BGMContinue();
			}break;
		
		case (int)JSONlink.TYPE.LOAD:		//シーン上書きによる移動
		{
			//オブジェクトリストを渡しておく// 
			if(object_list != null)
			{
				object_list.onPostLoadScene();
			}

			SceneCommonRequest.setNextRequest(requestAction, action);
			SceneCommonRequest.sceneJump(false);
			}break;
			
		// The shift types use action as the shift name; the request URL built above is not used.
		case (int)JSONlink.TYPE.SHIFT:		//データシフトを行った後、最上位に遷移
		{
			//オブジェクトリストを渡しておく// 
			if(object_list != null)
			{
				object_list.onPostLoadScene();
			}
				
			//----------- シフト開始 -----------
			SystemDataShift.doShiftNext(action);
			//データシフトする// 
			SystemDataShift.applyShift();
			}break;
			
		case (int)JSONlink.TYPE.NONE:		//遷移は行わずに、破壊対象リストのみ操作
		{
			//オブジェクトリストを渡しておく// 
			if(object_list != null)
			{
				object_list.onPostLoadScene();
			}
			}break;
		
		// The saved pair is popped and the register restored before checking whether a destination
		// exists, so both happen even when nothing is recorded.
		case (int)JSONlink.TYPE.BACK:	//直前のシーンに戻る
		{
			//リンクのデータを取得
			JSONback_register.ActionPair action_dat = JSONback_register.popActionRegist();
			
			//テレメッセージの表示を戻してから遷移する
			JSONback_register.restoreBackRegister();
			
			// The destination name is combined with the value stored under the btn_uk key; with no
			// recorded name, BACK ends without a jump.
			if(!string.IsNullOrEmpty(action_dat.name))
			{//遷移先が記録されていればジャンプ(テレメッセージ待遷移にも対応)
				SceneCommonRequest.setNextRequest( 
					JSONback_register.setBackActionName(action_dat.name, getParam( JSONlink._gKPIKeyName )), action_dat.action);
				SceneCommonRequest.sceneJump(true);
				SystemSound.BGMContinue();
			}
			}break;
		
		case (int)JSONlink.TYPE.SHIFT_PREV:	//直前のデータシフトスタックの最下位まで戻ってから、データシフト行い、最上位に遷移
		{
			//オブジェクトリストを渡しておく// 
			if(object_list != null)
			{
				object_list.onPostLoadScene();
			}
			
			//----------- データシフト終了 -----------
			SystemDataShift.doShiftPrev(action);
			SystemDataShift.applyShift();
			}break;
			
		case (int)JSONlink.TYPE.SHIFT_OFFSET:	//指定したデータシフトスタックに戻ってから、データシフト行い、最上位に遷移
		{
			//オブジェクトリストを渡しておく// 
			if(object_list != null)
			{
				object_list.onPostLoadScene();
			}
			
			//ネームに対するシフトを取り消して終了（他はペース前に戻る）
			SystemDataShift.doShiftOffsetOfTop(action, shift_value);
			SystemDataShift.applyShift();
			}break;

		case (int)JSONlink.TYPE.OPEN_BROWSER:	//ブラウザで指定したURLを開く
		{
			// Opens the URL built above, which carries parameters unless the protocol check
			// skipped them; an empty URL sets the unknown error code instead.
			if(!string.IsNullOrEmpty(requestAction))
			{
				Application.OpenURL(requestAction);		//指定のURLを開く
			}
			else
			{
				SystemError._gErrorCode = SystemError.CODE.UNKNOWN;
			}
			}break;
			
		case (int)JSONlink.TYPE.OPEN_BROWSER_DIRECT:	//ブラウザで指定したURLを直接開く
		{
			// The built URL is discarded and the raw action is opened.
			requestAction = action;
			if(!string.IsNullOrEmpty(requestAction))
			{
				Application.OpenURL(requestAction);		//指定のURLを開く
			}
			else
			{
				SystemError._gErrorCode = SystemError.CODE.UNKNOWN;
			}
			}break;
			
		case (int)JSONlink.TYPE.USERGRADE_UP:
			{
				// The instance is only constructed and not kept.
				SystemJalsatoSDKUpGrage level = new SystemJalsatoSDKUpGrage();
			}
			break;
		// Other values, such as D_SHIFT to D_UNIQUE_EV, do nothing here, though they already went
		// through URL building and the destroy-list step.
		default:
			break;
		}
	}
	
	private static readonly string __gGeneralWindowFileName = "window_general"; 
	//リンク前の共通確認表示を作成//
	private void createGereralWindow()
	{
		// The prefab is loaded from the UI resource path plus "window_general". If it is missing
		// or has no SystemGeneralWindow, no window opens and no jump happens.
		UnityEngine.Object asset = Resources.Load(SystemResource._gUIPath + __gGeneralWindowFileName);
		if(asset)
		{
			GameObject obj = UnityEngine.Object.Instantiate(asset) as GameObject;
			SystemGeneralWindow win = obj.GetComponent<SystemGeneralWindow>();
			if(win != null)
			{
				win.setWindow(obj, this);
			}
		}
	}

	//リンク前の確認を行うかの判定//
	private bool confirmCheck(JSONconfirm confirm)
	{
		// The parameter is not read; the check uses the field.
		if(this.confirm != null)
		{
			if(!string.IsNullOrEmpty(this.confirm.confirm_msg))
			{
				return true;
			}
		}
		return false;
	}

	public void setParam( string key, string value )
	{
		if(_additionalParam == null)
		{
			_additionalParam = new Dictionary<string, string>();
		}
		//パラメータがすでにあればクリア
		if(_additionalParam.ContainsKey(key))
		{
			_additionalParam.Remove(key);
		}
		//追加
		_additionalParam.Add(key, value);
	}

	public void removeParam( string key )
	{
		if(_additionalParam == null)
		{
			return;
		}
		if(_additionalParam.ContainsKey(key))
		{
			_additionalParam.Remove(key);
		}
	}

	public string getParam( string key )
	{
		if(_additionalParam == null)
		{
			return null;
		}
		
		// Returns null when the dictionary is absent or the key is missing.
		if(_additionalParam.ContainsKey(key))
		{
			string result = string.Empty;
			if(_additionalParam.TryGetValue(key, out result))
			{
				return result;
			}
		}
		return null;
	}

	public void resetParam()
	{
		if(_additionalParam == null)
		{
			return;
		}
		
		_additionalParam.Clear();
	}

	/// <summary>
	/// Arrays and objects are assigned by reference, so both links share them; _additionalParam is
	/// not copied.
	/// </summary>
	public void copy(JSONlink link)
	{
		this.type			= link.type;			//リンクのタイプ
		
		this.action			= link.action;			//テキストの場合は遷移先
		
		this.shift_value	= link.shift_value;		//シフト深さ
		
		this.destroy_list	= link.destroy_list;	//該当データシフトのアンドウを作成する直前に破壊するシーン名称のリスト
		this.param_list		= link.param_list;		//共通アクション呼び出し、JSONINFOを使用する際にパラメタを追加したい場合に使用する
		this.object_list	= link.object_list;		//シーンロード時に実行する任意の処理を記述
		
		this.confirm		= link.confirm;			//確認
		
		this.fade_color		= link.fade_color;		//フェードの色
	}
}
