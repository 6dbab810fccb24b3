/*
 * Sends each edited label's text for moderation, one label at a time, then writes the results as
 * parameters on a link and fires it. TriggerModerateText starts a run. Update then advances one
 * step per frame through createModerateTexts. Each label's status moves Wait, Create (request
 * sent), Creating (awaiting callback), Created, CreateEnd, and labels whose input is unchanged or
 * still default skip straight to CreateEnd. When every label is done, setParams and runLink run
 * and all state is reset. A failed request resets early and releases the loading indicator and
 * input lock.
 */
using UnityEngine;

using Jalsato;

public class SystemJalsatoSDKModerateText : MonoBehaviour
{
	//エディット内容でCreateが走る
	public UILabel[] _targetLabels;

	//置き換え対象
	public utlUILink _targetLink;
	/// <summary>
	/// Parameter keys; index i pairs with _targetLabels[i] and _targetInput[i].
	/// </summary>
	public string[] _setParams;

	//トリガー
	public utlUIInput[] _targetInput;

	//作成トリガー
	private bool	_createTrigger;
	private bool IsTrigger
	{
		get {
			return _createTrigger;
		}
		set {
			_createTrigger = value;
		}
	}

	/// <summary>
	/// Index of the label being processed; callbacks write to the entry at this index, so only one
	/// request is outstanding at a time.
	/// </summary>
	private int		_createTextNo;
	private class CreatedModerateText
	{
		public enum Status
		{
			Wait,
			Create,
			Creating,
			Created,
			CreateEnd,
		}

		private Status _status;
		public Status ProgressStatus
		{
			get {
				return _status;
			}
			set {
				_status = value;
			}
		}
		private Jalsato.ModeratedText	_moderateText;
		public Jalsato.ModeratedText Text
		{
			get {
				return _moderateText;
			}
			set {
				_moderateText = value;
			}
		}

		public CreatedModerateText()
		{
			_status = Status.Wait;
			_moderateText = null;
		}
	}
	private CreatedModerateText[] _createTexts;
	private System.Action<Jalsato.ModeratedText>	createSuccessFunc;
	private System.Action<string>	createFailedFunc;
	
	void Awake()
	{
		createSuccessFunc = createSuccessModerateFunction;
		createFailedFunc = createFailedModerateFunction;
	}
	void Start()
	{
		initialize();
	}
	private void initialize()
	{
		_createTrigger = false;
		_createTextNo = 0;
		// One status entry per label, all starting at Wait.
		_createTexts = new CreatedModerateText[_targetLabels.Length];
		for(int i = 0;i < _createTexts.Length;i++)
		{
			_createTexts[i] = new CreatedModerateText();
		}
	}
	void Update()
	{
		if(!IsTrigger)
		{
			return;
		}

		//終了チェック(抜け道：フレーム遅延の用意)
		if(!createModerateTexts())
		{
			return;
		}

		//データ記入
		setParams();
		//決定ボタントリガー動作
		runLink();

		//初期化
		initialize();
	}

	private utlUIInput getInputComponent(int no)
	{
		if(_targetInput == null)
		{
			return null;
		}

		// With no input for an index, that label is always sent for moderation.
		if(_targetInput.Length <= no)
		{
			return null;
		}

		return _targetInput[no];
	}

	private bool createModerateTexts()
	{
		//終了してる
		if(_createTexts.Length <= _createTextNo)
		{
			return true;
		}

		//作業中のものを取得
		CreatedModerateText workedText = _createTexts[_createTextNo];

		//インプットエディットで判別
		utlUIInput input = getInputComponent(_createTextNo);
		if(input)
		{
			//変更がなければ判断しない
			if(!input.IsChanged)
			{
				_createTextNo++;
				workedText.ProgressStatus = CreatedModerateText.Status.CreateEnd;
				return false;
			}

			//変更されていてもデフォルトなら変更しない
			if(input.IsDefaultText)
			{
				_createTextNo++;
				workedText.ProgressStatus = CreatedModerateText.Status.CreateEnd;
				return false;
			}
		}
		//進行
		switch(workedText.ProgressStatus)
		{
		//待機中
		case CreatedModerateText.Status.Wait:
			workedText.ProgressStatus = CreatedModerateText.Status.Create;
			break;
		//発行中
		case CreatedModerateText.Status.Create:
			{
				string saveStr = _targetLabels[_createTextNo].text;
				if(string.IsNullOrEmpty(saveStr))
				{
					// Empty text is replaced by a full-width space, so the create call always
					// receives a non-empty string.
					saveStr = "　";
				}
				ModeratedText.Create(saveStr, createSuccessFunc, createFailedFunc);
				workedText.ProgressStatus = CreatedModerateText.Status.Creating;
			}
			break;
		//作成中
		case CreatedModerateText.Status.Creating:
			// Stays here until the success callback sets Created; a failure resets everything
			// instead.
			break;
		//作成済み
		case CreatedModerateText.Status.Created:
			_createTextNo++;
			workedText.ProgressStatus = CreatedModerateText.Status.CreateEnd;
			break;
		}

		return false;
	}

	private void createSuccessModerateFunction(ModeratedText obj)
	{
		// The index does not advance while Creating, so the result lands on the label that sent
		// the request.
		CreatedModerateText workedText = _createTexts[_createTextNo];
		workedText.Text = obj;
		workedText.ProgressStatus = CreatedModerateText.Status.Created;
	}
	
	private void createFailedModerateFunction(string obj)
	{
		GeneralNowLoad.destroyLoad();
		SceneCommonRequest.unlockEnableInput();
		// Resetting clears the trigger and every status, so the next trigger restarts from the
		// first label.
		initialize();
	}
	private void setParams()
	{
		if(!_targetLink)
		{
			return;
		}
		for(int i = 0;i < _createTexts.Length;i++)
		{	
			utlUIInput input = getInputComponent(i);

			//デフォルト、もしくは、文字列を変更してなければ、
			if(input)
			{
				// Unchanged or default text is sent URL-escaped as typed; every other label sends
				// the id returned by moderation.
				if(!input.IsChanged)
				{
					//製品として使われるものはモデレートコンバートが必要ないので変換しない
					_targetLink._link.setParam(_setParams[i], WWW.EscapeURL (_targetLabels[i].text));
					continue;
				}

				if(input.IsDefaultText)
				{
					//製品として使われるものはモデレートコンバートが必要ないので変換しない
					_targetLink._link.setParam(_setParams[i], WWW.EscapeURL (_targetLabels[i].text));
					continue;
				}
			}
			_targetLink._link.setParam(_setParams[i], _createTexts[i].Text.textId);
		}
	}
	private void runLink()
	{
		GeneralNowLoad.destroyLoad();
		GeneralTimeOutChecker.destroyTimeOut();
		SceneCommonRequest.unlockEnableInput();

		//ターゲットが設定されていない場合は動作しない
		if(!_targetLink)
		{
			return;
		}

		//SE再生
		utlUIButtonProc	button = _targetLink.GetComponent<utlUIButtonProc>();
		// A link with a button component handles the trigger through ButtonLinkTrigger; otherwise
		// the sound is played here and OnLinkTrigger is sent.
		if(button)
		{
			_targetLink.SendMessage("ButtonLinkTrigger");
		}
		else
		{
			SystemPlaySE	se = _targetLink.GetComponent<SystemPlaySE>();
			if(se)
			{
				se.playSound();
			}
			
			//リンク動作
			_targetLink.SendMessage("OnLinkTrigger");
		}
	}
	//モデレートテキストストリガー(反映されない時は失敗しています。動作のGAMEOBJにはコンポーネントをつけないでコリジョンだけね)
	public void TriggerModerateText()
	{
		//既にトリガーされていなければ！
		if(IsTrigger)
		{
			return;
		}
		//通信不可なら動作しない
		if(!SceneCommonRequest._isEnableJump)
		{
			return;
		}

		IsTrigger = true;

		GeneralNowLoad.initLoad(GeneralNowLoad.LOAD_RESOURCE.CONNECTING);
		SceneCommonRequest.lockEnableInput();
	}
}
