/*
 * After the scene loads, finds the gauge object among sliders, or through obj's action, and moves
 * it. It parses the current value from obj.source and records the loading position. It then passes
 * the value, maximum, size, mode and animation time to utlUIGauge.
 */
using UnityEngine;

[System.Serializable]
public class JSONm_gauge : JSONbase
{
	public JSONobj		obj;		//数値レイアウトを使用するオブジェクト
	public int			max;		//ゲージ値の最大値
	public int			width;		//ゲージの横幅
	public int			height;		//ゲージの縦幅
	//ver3.0以降追加
	public int			g_mode;		//ゲージの動作モード			0:アクションのみ  1:ミッション専用
	public int			m_sec;		//ゲージのアニメ時間

    //JSONパース後の処理
    public override void onPostLoadScene()
	{
		if(obj != null)
    	{
			//ロードしてきたシーンからオブジェクトを探す//
			GameObject targetObject = obj.applyActionByList(SceneRootInfo.findInSliderAll);
			if(targetObject == null)
			{
				targetObject = obj.onApplyAction();
			}
			
			if(targetObject != null)
			{
				replaceGauge(targetObject);
			}
		}
    }
	
	//HPゲージを差し替える
	private void replaceGauge(GameObject targetObject)
	{
		//◆位置変更
		obj.setPosition(targetObject);
		
		utlUIGauge gauge = targetObject.GetComponent<utlUIGauge>();
		if(gauge != null)
		{
			int num = 0;
			try
			{ 
				// A null or non-numeric source throws, and the catch leaves num at 0.
				num = int.Parse(obj.source);
			}
			catch
			{
				//変換出来ない時は0固定
			}

			// For example, 30 of 60 gives 0.25. The division is floating point, so a max of 0
			// gives infinity or NaN, not an exception.
			GeneralNowLoad._gCurrentPosition = ((float)num)/(float)max*0.5f;
			// The last position is set only while it is still negative.
			if ( GeneralNowLoad._gLastPosition < 0 )
			{
				GeneralNowLoad._gLastPosition = GeneralNowLoad._gCurrentPosition;
			}

			//◆値を渡す
			gauge.setStatus(num, max, width, height, g_mode, m_sec);
		
			//計算する
			gauge.settingCheck();
		}
	}
}
