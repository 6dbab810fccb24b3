/*
 * Links a list of filter checkboxes to the composite screen. It writes the base card id and one
 * flag per checkbox into a utlUILink's parameters, and it saves or restores checked states through
 * SystemGlobalData by list index, so the order of _checkbox_list must stay fixed between saving
 * and loading.
 */
using UnityEngine;

public class CardComponentCheckBox : MonoBehaviour
{
	public UICheckbox[] _checkbox_list;

	private readonly string _check_fiiters_key = "filters";
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// SEの再生
	/// </summary>
	public void playSE()
	{
		if (_checkbox_list.Length > 0)
		{
			for (int i = 0; i < _checkbox_list.Length; i++)
			{
				// Only the first active checkbox plays its sound, and the loop stops there even if
				// it has no SystemPlaySE.
				if (_checkbox_list[ i ].gameObject.active)
				{
					SystemPlaySE se = _checkbox_list[ i ].gameObject.GetComponent<SystemPlaySE>();
					if (se)
					{
						se.playSound();
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// 合成カードの一覧IDをセットする
	/// </summary>
	/// <param name="_obj"></param>
	public void sendCheckParam( GameObject _obj )
	{
		utlUILink link = _obj.GetComponent<utlUILink>();
		
		if( link != null )
		{
			//====カードIDをセット====
			pjkDeckDataCard card = CompositeManager.base_card;
			if( card != null )
			{
				link._link.setParam( "user_card_id", card.user_card_id.ToString() );
			}
			
			//====フィルタ情報をセット====
			for (int i = 0; i < _checkbox_list.Length; i++)
			{
				UICheckbox checkbox = _checkbox_list[ i ];
				
				bool isChecked = false;
				
				if ( checkbox.gameObject.active )
				{
					isChecked = checkbox.isChecked;
				}
				// Keys run filters[0], filters[1] and so on; an inactive checkbox is always sent
				// as 0, whatever its state.
				link._link.setParam( _check_fiiters_key + "[" + i + "]", ( isChecked ? 1 : 0).ToString() );
				
			}
		}
	}

	/// <summary>
	/// フィルタのチェックを保存する
	/// </summary>
	public void saveCheckParam()
	{
		SystemCompositeData comps = SystemGlobalData.instance.composite;
		
		if (comps != null)
		{
			//チェック情報のクリア
			comps._checklist.Clear();
			
			//チェック情報の取得
			for (int i = 0; i < _checkbox_list.Length; i++)
			{
				if (_checkbox_list.Length > i)
				{
					
					UICheckbox checkbox = _checkbox_list[ i ];
					// Unlike sending, this stores inactive checkboxes with their real state.
					comps._checklist.Add(checkbox.isChecked);
					
				}
			}
			
			//save
			SystemGlobalData.save();
		}
	}

	/// <summary>
	/// 保存済みのフィルタ情報をロードする
	/// </summary>
	public void loadCheckParam()
	{
		SystemCompositeData comps = SystemGlobalData.instance.composite;
		if (comps != null && comps._data != null)
		{
			for (int i = 0; i < _checkbox_list.Length; i++)
			{
				// Only indices present in both the list and the saved flags are restored; extra
				// checkboxes keep their current state.
				if (_checkbox_list.Length > i && comps._checklist.Count > i)
				{
					
					UICheckbox checkbox = _checkbox_list[ i ];
					checkbox.isChecked = comps._checklist[i];

				}
			}
		}
	}

}
