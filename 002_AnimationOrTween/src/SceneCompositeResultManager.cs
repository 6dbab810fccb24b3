/*
 * Shows the composite result. Initialize retries each frame until the card list exists, then sets
 * the sell button, title and result sound once. The continue button's link is rewritten from
 * CompositeTextManager keys chosen by mode. jumpCardDetail opens the detail scene for the first
 * card in pjkDeckSystemData. reachOutAnimationEnd clears state, sets _result_back_no so the next
 * select or manual screen disables back, and activates the card detail root.
 */
using UnityEngine;
using System.Collections;
using System;

public class SceneCompositeResultManager : SceneCompositeBase
{
	//===========================================================
	#region -------------------------Mono_Function
	//===========================================================
	void Start()
	{
	}

	//============================
	// ★アップデート
	//============================
	void Update()
	{
		if( !_initSetting ){ Initialize(); }
	}

	private void Initialize()
	{
		if( pjkDeckSystemData.isCardList() ){
			setUtilityBtnSell(JSONlink.TYPE.LOAD);

			//Titleを再定義
			_title_text = CompositeTextManager.getDictionaryMessage(CompositeTextManager.TitleCompositeResultKey);
			//====================
			//SEを実行する
			SystemPlayBGM se_component = transform.parent.GetComponent<SystemPlayBGM>();
			// The sound plays only once, since _initSetting is set right after and stops further
			// calls.
			if( se_component != null ){
				se_component.playSound();
			}
			_initSetting = true;
		}
		//====================
		//演出が完了後戻れないようにする
		//（通信するから進化・融合どちらになっているか通信して見る必要はない）
		string action_key = CompositeTextManager.FusionResultAction;
		string param_key_key = CompositeTextManager.FusionResultParamKey;
		string param_key = CompositeTextManager.FusionResultParam;
		// Fusion keys are the default; evolution mode swaps all three together.
		if( CompositeManager.IsEvolution() ){
			action_key = CompositeTextManager.EvolutionResultAction;
			param_key_key = CompositeTextManager.EvolutionResultParamKey;
			param_key = CompositeTextManager.EvolutionResultParam;
		}
		// This runs on every Initialize call, including frames before the card list exists.
		setButtonLink( action_key, param_key_key, param_key );
		CompositeManager.DeactiveObjectFromDictionary("nodisp_result");
	}

	private void setButtonLink( string action_key, string param_key_key, string param_key )
	{
		//====================
		//ボタンのLink編集
		//====================
		GameObject continue_btn = GameObject.Find("composite_result_continue_btn");
		// The button is found by name and used without a null check, so it must exist in the
		// scene.
		utlUILink continue_link = continue_btn.GetComponent<utlUILink>();
		continue_link._link.action = CompositeTextManager.getDictionaryMessage(action_key);

		int cnt = 0;
		ArrayList _param_key_list = new ArrayList();
		ArrayList _param_list = new ArrayList();
		// Indexed keys param_key_key + 0, 1, 2 and so on are read until one gives an empty string,
		// and each is paired with param_key + the same index. Example: Key0 and Key1 found and
		// Key2 empty gives two params.
		while( true ){
			string no = cnt.ToString();
			string param_key_key_key = param_key_key + no;
			string param_key_key_value = CompositeTextManager.getDictionaryMessage(param_key_key_key);

			string param_key_key_key_v = param_key + no;
			string param_key_key_value_v = CompositeTextManager.getDictionaryMessage(param_key_key_key_v);

			if( param_key_key_value != string.Empty ){
				_param_key_list.Add( param_key_key_value );
				_param_list.Add( param_key_key_value_v );
			}else{
				break;
			}
			cnt++;
		}
		// With no params the existing param_list is left unchanged.
		if( _param_key_list.Count < 1 ){ return; }

		// A new array sized to the found count replaces the link's param_list.
		continue_link._link.param_list = new JSONparams[_param_key_list.Count];
		for(int i=0,max=_param_key_list.Count;i<max;i++){
			//追加
			continue_link._link.param_list[i] = new JSONparams();
			continue_link._link.param_list[i].key = (_param_key_list[i] as string);
			continue_link._link.param_list[i].value = (_param_list[i] as string);
		}
	}
	#endregion

	//===========================================================
	#region -------------------------Other_Function
	//===========================================================
	//リザルトで詳細をタップされた
	protected override void jumpCardDetail( GameObject _obj )
	{
		// Detail always shows the card at index 0 of the card list; nothing happens if it is null.
		pjkDeckDataCard data = pjkDeckSystemData.getCardDataFromNo(0);
		if( data != null ){
			CompositeManager.setActive(_card_detail_root_name, true);
			setCameraCollider( false );
			_obj.SendMessage( _after_function_name );	//Function実行
			//============================
			//相手の詳細シーンを探す
			SceneCardDetailManager scene_card_detail_manager = (SceneCardDetailManager)FindObjectOfType(typeof(SceneCardDetailManager));
			if( scene_card_detail_manager ){
				scene_card_detail_manager.setData( data, false );
				scene_card_detail_manager.prev_scene = this;
			}
		}
	}

	//====================================
	//アニメーションが終了
	protected override void reachOutAnimationEnd()
	{
		// The base class version is not called; state is cleared and the card detail root is
		// activated instead.
		_se_flag = false;
		allClear();
		//設定してあるのリクエストを無効にする。次の詳細に移動する
		SceneRootInfo.clearHideList();
		CompositeManager._result_back_no = true;
		CompositeManager.resetCameraPosition( gameObject );
		CompositeManager.setActive("UI_card_detail_Root", true);
	}
	#endregion
}
