/*
 * Starts a one-item purchase when a button calls OnLinkPayment, and reports success by sending a
 * message to a target object. setParams must supply the item data first. In normal mode the count
 * is read from a label on each press. In fixed mode, each setParams enables one payment, and after
 * a success further presses only send the message to the target. _Actived and the input lock last
 * from the request until the success or failure path ends. A failure or cancel carrying a
 * non-empty string is first sent to payment verification, which routes the outcome back to success
 * or plain failure.
 */
using UnityEngine;
using Jalsato;

public class SystemJalsatoSDKItemPayment : MonoBehaviour
{
	public GameObject _link_target;
	/// <summary>
	/// Method name sent with SendMessage to _link_target after success, and in fixed mode when no
	/// payment is pending.
	/// </summary>
	public string _function_name = "ButtonLinkTrigger";
	public UILabel _num_label;
	public bool _fix_mode;
	private bool _fix_support;
	
	private string _title_str;
	private int _item_id;
	private string _name;
	private int _price;
	private int _count;
	private string _img_url;
	private string _descript;
	
	/// <summary>
	/// Query fragments joined by getCallbakURL, in this order.
	/// </summary>
	private const string	_paymentCallbackURLFast = "=true&user_id=";
	private const string	_paymentCallbackURLSecond = "&shop_item_id=";
	private const string	_paymentCallbackURLThird = "&count=";
	private const string	_paymentCallbackURLPrice = "&price=";

	/// <summary>
	/// Blocks a second request while one is pending; only the success and failure paths clear it.
	/// </summary>
	private bool	_Actived;

	private System.Action<string>	successRequestFunc;
	private System.Action<string>	failureRequestFunc;

	private string _callback_action;
	
	// Use this for initialization
	void Start()
	{
		// The wallet call passes these delegates, so Start must have run before a payment is
		// requested.
		successRequestFunc = successRequestFunction;
		failureRequestFunc = failureRequestFunction;

		_fix_support = false;
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void setParams(string title_str, string callback_action, int item_id, string name, int price, int count, string img_url, string descript)
	{
		_title_str = title_str;
		_callback_action = callback_action;
		_item_id = item_id;
		_name = name;
		_price = price;
		_count = count;
		_img_url = img_url;
		_descript = descript;

		//固定対応(呼び出し元の設定でも同じ)
		if(_fix_mode)
		{
			_fix_support = true;
		}
	}
	private string getDeviceVersionParam()
	{
		//おまじない
		return "&d=a";
	}
	private string getCallbakURL()
	{
		// With action "buy", user 10, item 3, count 2 and price 100, this yields the base URL
		// followed by "buy=true&user_id=10&d=a&shop_item_id=3&count=2&price=100".
		return 	FileManager._gSDKRequestURL
			+ 	_callback_action
			+ 	_paymentCallbackURLFast + SceneCommonRequest._gUserID + getDeviceVersionParam()
			+	_paymentCallbackURLSecond + _item_id
			+	_paymentCallbackURLThird + _count
			+	_paymentCallbackURLPrice + _price;
	}
	private void successRequestFunction(string obj)
	{
		_Actived = false;
		SceneCommonRequest.unlockEnableInput();
		
		//SDKが値を保存するのでRefreshは不要
		if(_link_target != null)
		{
			// Clearing this makes later presses in fixed mode forward the message instead of
			// paying again.
			_fix_support = false;
			_link_target.SendMessage(_function_name);
		}
	}
	private void failureRequestFunction(string obj)
	{
		// A non-empty result goes to verification; a verified result reaches success, and a
		// rejected one returns here with null to end as a plain failure.
		if (!string.IsNullOrEmpty(obj)) {
			Wallet.VerifyPayment(obj, onSucceededVerify, onFailedVerify);
			return;
		}
		_Actived = false;
		SceneCommonRequest.unlockEnableInput();
	}

	private void onSucceededVerify (string arg)
	{
		successRequestFunction (arg);
	}

	private void onFailedVerify (string arg)
	{
		failureRequestFunction (null);
	}
	
	private bool requestPayment()
	{
		//固定設置やvar値などに指示リンク番号の設定
		if(!_fix_mode)
		{
			if(_num_label == null)
			{
				return false;
			}
			
			//個数取得
			_count = int.Parse(_num_label.text);
		}
		else if(!_fix_support)
		{
			//2重起動を抑える
			if(_link_target == null)
			{
				return false;
			}
			_link_target.SendMessage(_function_name);
			return true;
		}
		
		if(_Actived)
		{
			return false;
		}
		// A zero count sends no request and leaves input unlocked.
		if(_count == 0)
		{
			return false;
		}
		
		_Actived = true;

		//効果音
		SystemPlaySE	se = this.GetComponent<SystemPlaySE>();
		if(se)
		{
			se.playSound();
		}
		
		System.Collections.Generic.List<PaymentItem> items = new System.Collections.Generic.List<PaymentItem>();
		PaymentItem item = new PaymentItem(
			_item_id.ToString(),
			_name,
			_price,
			_count,
			_img_url,
			_descript
			);
		items.Add(item);
		
		//入力抑止
		SceneCommonRequest.lockEnableInput();
		
		Wallet.RequestPayment(	items,
								_title_str,
								 getCallbakURL(),
		                         successRequestFunc,
								 failureRequestFunc,
								 onCancel,
								 onOpened,
								 onClosed
			);
		
		return true;
	}
	
	// ボタン側から通知
	public void OnLinkPayment()
	{
		if (!requestPayment()) {
			return;
		}
	}

	private void onOpened ()
	{
	}

	private void onClosed ()
	{
	}

	private void onCancel (string obj)
	{
		// Cancel is treated as failure, so a non-empty cancel string is also sent to verification.
		failureRequestFunc.Invoke (obj);
	}
}
