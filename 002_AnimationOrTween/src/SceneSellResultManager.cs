/*
 * Runs the sell result screen. It shows the card count and coin total held by CompositeManager,
 * then sets the utility button to LOAD and disables back. When its closing animation ends, it
 * clears the sale values and marks the sell screen to clear its back history on its next
 * Initialize. It also reactivates every composite root and clears the hide list.
 */
using UnityEngine;

using Http = pjkHttpSystem.Http;

public class SceneSellResultManager :SceneCompositeBase
{
	void Start()
	{
	}
	
	void OnDisable()
	{
		_initSetting = false;
	}
	
	void Update()
	{
		if(!_initSetting)
		{
			Initialize();
		}
	}
	
	private void Initialize()
	{
		int _sell_num = CompositeManager.getSellNum();
		
		// 売却数ラベル
		string _num = _sell_num.ToString();
		CompositeManager.setText( "composite_sell_result_sellsvalue_card_num_text",_num);

		// 売却対価ラベル
		int _money = CompositeManager.getSellMoney();
		string _coin = _money.ToString() + _coin_text;
		CompositeManager.setText("composite_sell_result_sellsvalue_value_text",_coin);

		// ユーティリティボタンの操作方法を設定
		setUtilityBtnComp(JSONlink.TYPE.LOAD);
		
		// 見出しテキストを設定
		_title_text = CompositeTextManager.getDictionaryMessage(CompositeTextManager.TitleSellResultKey);

		// 戻れなくする
		setBackButtonEnable(false);
		
		// 初期化完了
		_initSetting = true;
	}
	
	private void selectContinue(GameObject _obj)
	{
		_obj.SendMessage(_after_function_name);
	}
	
	protected override void reachOutAnimationEnd ()
	{
		allClear();
		// Resets the count and money to 0, so the next sale does not start with this sale's
		// totals.
		CompositeManager.setSellValue(0, 0);
		
		// この結果クラスが戻ってくる事に備えておく
		_se_flag = false;
		
		// ここから戻ってくると、最初に戻ること
		CompositeManager._result_back_no = true;
		CompositeManager.resetCameraPosition(this.gameObject);

		// ここでアクティブ状態を戻しておく
		CompositeManager.setActive("UI_composite_Root",true);
		CompositeManager.setActive("UI_composite_select_Root",true);
		CompositeManager.setActive("UI_composite_manual_Root",true);
		CompositeManager.setActive("UI_composite_auto_Root",true);
		CompositeManager.setActive("UI_composite_confirm_Root",true);
		CompositeManager.setActive("UI_composite_sell_Root",true);
		CompositeManager.setActive("UI_composite_sell_confirm_Root",true);
		CompositeManager.setActive("UI_card_detail_Root",true);
		
		// 非表示リストを解除
		SceneRootInfo.clearHideList();
	}
}
