/*
 * Shows the SDK request dialog addressed to the users picked by checkboxes, and fires a link when
 * the dialog returns a result. Whenever the "any active checkbox checked" state changes, Update
 * enables or disables the link object's components, except this one, and sends OnEnable or
 * OnDisable. showRequestDialog looks up each checked box's link target, reads the box's parameter
 * key from that link, joins the ids with commas and opens the dialog. The static _tActived flag
 * blocks another dialog from the open callback until the close callback, which also unlocks input.
 */
using UnityEngine;
using System.Collections;
using Jalsato;

public class SystemJalsatoSDKRequestDialog : MonoBehaviour
{
	/// <summary>
	/// Static, so one open dialog blocks showRequestDialog on every instance.
	/// </summary>
	private static bool _tActived = false;
	
	public utlUILink	_link;
	
	public utlUICheckbox[] _targets;
	
	private string _title = "title";
	private string _message = "message";
	private string _expire_time = string.Empty;
	
	private System.Action<string>	openRequestFunc;
	private System.Action<string>	closeRequestFunc;

	/// <summary>
	/// Starts true, so if nothing is checked on the first update, the link's components are
	/// disabled at once.
	/// </summary>
	private bool _cashedAnyCheck = true;

	// Use this for initialization
	void Start()
	{
		openRequestFunc = openRequestFunction;
		closeRequestFunc = closeRequestFunction;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(_link == null)
		{
			return;
		}

		// While loading, no comparison is made, so a change is applied on the first frame after
		// loading ends.
		if(SceneCommonRequest._isLoading)
		{
			return;
		}

		bool is_any_checked = IsAnyChecked ();
		if(is_any_checked != _cashedAnyCheck)
		{
			MonoBehaviour[] components = _link.gameObject.GetComponents<MonoBehaviour>();
			if(is_any_checked)
			{
				_link.gameObject.SendMessage("OnEnable");
				foreach(MonoBehaviour component in components)
				{
					// Skipped so that this component keeps updating when it sits on the link's own
					// object.
					if(component == this)
					{
						continue;
					}

					component.enabled = true;
				}
			}
			else
			{
				_link.gameObject.SendMessage("OnDisable");
				
				foreach(MonoBehaviour component in components)
				{
					if(component == this)
					{
						continue;
					}
					
					component.enabled = false;
				}
			}
		}

		_cashedAnyCheck = is_any_checked;
	}
	
	public void setParams(string title_str, string message, string callback_action, string exprire_time, string img_url)
	{
		_title = title_str;
		_message = message;
		_expire_time = exprire_time;

		//固定対応
		if(string.IsNullOrEmpty(_expire_time))
		{
			_expire_time = string.Empty;
		}
		//JALSATO SDKの動作が怪しいので Unityの方で吸収する
		else if(_expire_time.CompareTo("0") == 0)
		{
			_expire_time = string.Empty;
		}
	}
	
	private bool IsAnyChecked()
	{
		if(_targets == null)
		{
			return false;
		}
		if(_targets.Length < 1)
		{
			return false;
		}
		
		foreach(utlUICheckbox checkbox in _targets)
		{
			if(checkbox == null)
			{
				continue;
			}
			
			// Checkboxes on inactive objects count as unchecked.
			if(!checkbox.gameObject.active)
			{
				continue;
			}
			
			if(checkbox.isChecked)
			{
				return	true;
			}
		}
		
		return	false;
	}
	
	private void openRequestFunction(string obj)
	{
		_tActived = true;
	}
	private void closeRequestFunction(string obj)
	{
		_tActived = false;
		SceneCommonRequest.unlockEnableInput();
		
		//SDKが値を保存するのでRefreshは不要
		//返り値がなければ押してない
		if(string.IsNullOrEmpty(obj))
		{
			return;
		}
		
		//何かしら返してくれたので遷移成功
		if(_link != null)
		{
			_link.gameObject.SendMessage("ButtonLinkTrigger");
		}
	}

	private utlUILink getLinkTarget(string link_target)
	{
		if(string.IsNullOrEmpty(link_target))
		{
			return null;
		}

		//候補の中からリンクターゲットを探す
		GameObject link_obj = SceneRootInfo.findByName(link_target );
		//見つからない場合、非アクティブになっているオブジェクトの中からオブジェクトを取得
		if(link_obj == null)
		{
			// Falls back to hidden objects when no visible object has this name.
			link_obj = SceneRootInfo.findHideByName( link_target );
		}
		if(link_obj == null)
		{
			//見つからない
			return null;
		}

		utlUILink	link = link_obj.GetComponent<utlUILink>();
		if(link == null)
		{
			//見つからない
			return null;
		}
	
		return link;
	}

	private string getUserIds()
	{
		if(_targets == null)
		{
			return string.Empty;
		}
		if(_targets.Length < 1)
		{
			return string.Empty;
		}
		
		string user_ids = string.Empty;
		bool cach_null = true;
		foreach(utlUICheckbox checkbox in _targets)
		{
			if(checkbox == null)
			{
				continue;
			}
			
			if(!checkbox.gameObject.active)
			{
				continue;
			}
			
			if(checkbox.link_target == null)
			{
				continue;
			}

			//リンクされているリンクを取得
			utlUILink link = getLinkTarget( checkbox.link_target[0] );
			if(checkbox.isChecked && link != null)
			{
				//自分からユーザーIDのパラメーターを設定して
				string user_id = link._link.getParam( checkbox.param.key );
				//ユーザーIDが設定されていれば
				if(!string.IsNullOrEmpty( user_id ))
				{
					// A comma goes only before the second and later ids, so ids "12", "" and "34"
					// give "12,34".
					if(!cach_null)
					{
						user_ids += "," ;
					}
					user_ids += user_id;
					
					cach_null = false;
				}
			}
		}
		
		return	user_ids;
	}
	
	public void showRequestDialog()
	{
		if(_tActived)
		{
			return;
		}
		
		//効果音
		SystemPlaySE	se = this.GetComponent<SystemPlaySE>();
		if(se)
		{
			se.playSound();
		}
		
		//設定準備
		string[] user_ids = new string[1];
		// Every id goes into one comma-joined string as the single array element.
		user_ids[0] = getUserIds();

		System.Collections.Hashtable param_table = new System.Collections.Hashtable();
		param_table.Add("body", _message);

		if(!string.IsNullOrEmpty(_expire_time))
		{
			// Added only when non-empty, so an empty or "0" setting sends no expiry.
			param_table.Add("expire_time", _expire_time);
		}
		param_table.Add("title", _title);
		param_table.Add("to_user_id", user_ids);
		param_table.Add("list_type", "specified");

		//入力抑止
		SceneCommonRequest.lockEnableInput();
		
		//リクエストの開始
		RequestDialog.Show( param_table, openRequestFunc, closeRequestFunc );
	}
}
