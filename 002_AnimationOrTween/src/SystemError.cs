/*
 * Turns failures into a CODE and shows them in an error window. Assigning _gErrorCode derives the
 * displayed code string from the value given, then stores a normalized code in which every HTTP
 * code becomes MISSING_FILE. It then frees FileManager resources and builds the window.
 * createErrorWindow stops the timeout and loading displays and clears the back-action stack on
 * every second error. It then fills the window from the error_message locale table, keyed by the
 * stored code's name, adding _gExtraErrorString and the code string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class SystemError {

	// ERROR CODE
	public static JSONlink _gExtraLink = null;
	/// <summary>
	/// Extra text appended under the message of the next window. It and _gExtraLink are reset once
	/// a window has been filled.
	/// </summary>
	public static string _gExtraErrorString = string.Empty;
	public enum CODE {
		NOERROR = 0,
		UNKNOWN = 1, // TOP | 不明なエラー発生 二次災害防止のため何もしてはならない コメントなし
		COMMINUCATION_FATAL_ERROR = 2,
		COMMINUCATION_ERROR = 3, // 原因不明の通信エラー
		COMMINUCATION_TIMEOUT = 4, // TOP
		COMMINUCATION_BROKEN_RESPONSE = 5, // 不完全な通信結果
		COMMINUCATION_BUSSY = 6, // 再試行可能なエラー
		COMMINUCATION_MAINTENANCE = 7, // システムメンテナンス コメントなし
		COMMINUCATION_NOTREACHABLE = 8,
		MISSING_FILE = 9,
		BADREQUEST_FILE = 10,
		NEED_SYSTEM_UPDATE = 11,
		HTTP_ERROR = 10000, // 不明なHTTPエラー
		HTTP_STATUS_3XX = 10001,
		HTTP_STATUS_400 = 10002, // BadRequest
		HTTP_STATUS_401 = 10003, // Unauthorized
		HTTP_STATUS_403 = 10004, // Forbitten
		HTTP_STATUS_404 = 10005, // NotFound
		HTTP_STATUS_405 = 10006,
		HTTP_STATUS_406 = 10007,
		HTTP_STATUS_407 = 10008,
		HTTP_STATUS_408 = 10009,
		HTTP_STATUS_4XX = 10010,
		HTTP_STATUS_500 = 10011, // InternalServerError
		HTTP_STATUS_502 = 10012,
		HTTP_STATUS_503 = 10013,
		HTTP_STATUS_504 = 10014,
		HTTP_STATUS_505 = 10015,
		HTTP_STATUS_5XX = 10016
	};
	private static CODE __gErrorCode {get; set;}
	public static CODE _gErrorCode {
		get {
			return __gErrorCode;
		}
		set {
			// Computed from the value as given, before normalization. Assigning HTTP_STATUS_404
			// shows "H2_#004A", although the stored code becomes MISSING_FILE and the message is
			// looked up under that name.
			_gErroCodeString = convertErrorToString(value);
			switch (value) {
			case CODE.HTTP_ERROR:
			case CODE.HTTP_STATUS_3XX:
			case CODE.HTTP_STATUS_400:
			case CODE.HTTP_STATUS_401:
			case CODE.HTTP_STATUS_403:
			case CODE.HTTP_STATUS_404:
			case CODE.HTTP_STATUS_405:
			case CODE.HTTP_STATUS_406:
			case CODE.HTTP_STATUS_407:
			case CODE.HTTP_STATUS_408:
			case CODE.HTTP_STATUS_4XX:
			case CODE.HTTP_STATUS_500:
			case CODE.HTTP_STATUS_502:
			case CODE.HTTP_STATUS_503:
			case CODE.HTTP_STATUS_504:
			case CODE.HTTP_STATUS_505:
			case CODE.HTTP_STATUS_5XX:
				__gErrorCode = CODE.MISSING_FILE;
				break;
			default:
				__gErrorCode = value;
				break;
			}
			// Requires FileManager._instance to exist. Resources are freed and a window is built
			// for every assigned code, NOERROR included.
			FileManager fpSelf = FileManager._instance;
			// ファイルを除去
			fpSelf.freeResource();
			createErrorWindow();
		}
	}
	/// <summary>
	/// Takes the first run of three digits anywhere in the text. "404 Not Found" gives
	/// HTTP_STATUS_404. "418" has no case of its own and falls to its first digit, giving
	/// HTTP_STATUS_4XX. "12345" yields "123", whose first digit matches no case, giving HTTP_ERROR.
	/// The file phrases are checked only when no digit run exists, and null or empty text gives
	/// HTTP_ERROR.
	/// </summary>
	public static CODE WWWErrorToSystemError(string wwwError) {
		if (!string.IsNullOrEmpty(wwwError)){
			Regex re = new Regex("[0-9]{3}");
			if (re.IsMatch(wwwError) == true) {
				MatchCollection mc = re.Matches(wwwError);
				switch (mc[0].Value){
				case "400":
					return CODE.HTTP_STATUS_400;
				case "401":
					return CODE.HTTP_STATUS_401;
				case "403":
					return CODE.HTTP_STATUS_403;
				case "404":
					return CODE.HTTP_STATUS_404;
				case "405":
					return CODE.HTTP_STATUS_405;
				case "406":
					return CODE.HTTP_STATUS_406;
				case "407":
					return CODE.HTTP_STATUS_407;
				case "408":
					return CODE.HTTP_STATUS_408;
				case "500":
					return CODE.HTTP_STATUS_500;
				case "502":
					return CODE.HTTP_STATUS_502;
				case "503":
					return CODE.HTTP_STATUS_503;
				case "504":
					return CODE.HTTP_STATUS_504;
				case "505":
					return CODE.HTTP_STATUS_505;
				}
				switch (mc[0].Value[0]) {
				case '3':
					return CODE.HTTP_STATUS_3XX;
				case '4':
					return CODE.HTTP_STATUS_4XX;
				case '5':
					return CODE.HTTP_STATUS_5XX;
				default:
					break;
				}
			}
			else if (wwwError.Contains("Couldn't open file") == true
			|| wwwError.Contains("file is empty") == true
			|| wwwError.Contains("file is broken") == true) {
				return CODE.MISSING_FILE;
			}
		}
		return CODE.HTTP_ERROR;
	}
	
	public static readonly string	_gTitleSceneName = "scn_title";
	private static readonly string _gErrorWindowFileName = "window_err";
	private static readonly string _gErrorTextFileName = "error_message";
	
	private static string _gErroCodeString = string.Empty;
	/// <summary>
	/// Together with _gErrorCount, makes errors 2, 4, 6 and so on clear the back-action stack;
	/// resetErrorCount restarts the count.
	/// </summary>
	private static readonly int ERROR_COUNT_MAX = 2;
	private static int _gErrorCount = 0;
	
	
	// GET LOCALE TXT INNER ERROR CODE
	private static string convertErrorToString(CODE code) {
		// Codes without their own case get "UE_#" plus the enum value as four upper-case hex
		// digits: MISSING_FILE (9) gives "UE_#0009" and COMMINUCATION_BUSSY (6) gives "UE_#0006".
		// An empty result means no code line is shown.
		switch (code ) {
		case CODE.HTTP_ERROR:
			return "H0_#A000";
		case CODE.HTTP_STATUS_400:
			return "H2_#000A";
		case CODE.HTTP_STATUS_401:
			return "H2_#001A";
		case CODE.HTTP_STATUS_403:
			return "H2_#003A";
		case CODE.HTTP_STATUS_404:
			return "H2_#004A";
		case CODE.HTTP_STATUS_405:
			return "H2_#005A";
		case CODE.HTTP_STATUS_406:
			return "H2_#006A";
		case CODE.HTTP_STATUS_407:
			return "H2_#007A";
		case CODE.HTTP_STATUS_408:
			return "H2_#008A";
		case CODE.HTTP_STATUS_500:
			return "H3_#000B";
		case CODE.HTTP_STATUS_502:
			return "H3_#002B";
		case CODE.HTTP_STATUS_503:
			return "H3_#003B";
		case CODE.HTTP_STATUS_504:
			return "H3_#004B";
		case CODE.HTTP_STATUS_505:
			return "H3_#005B";
		case CODE.HTTP_STATUS_3XX:
			return "H1_#0A09";
		case CODE.HTTP_STATUS_4XX:
			return "H2_#0A0A";
		case CODE.HTTP_STATUS_5XX:
			return "H3_#0A0B";
		// errorcode is not active
		case CODE.COMMINUCATION_FATAL_ERROR:
		case CODE.COMMINUCATION_ERROR:
		case CODE.COMMINUCATION_TIMEOUT:
		case CODE.COMMINUCATION_MAINTENANCE:
			return string.Empty;
		case CODE.NEED_SYSTEM_UPDATE:
			return string.Empty;
		default:
			return "UE_#" + ( (int)code).ToString("X4");
		}
	}
	
	// ■■ ERROR ウインドウの生成部分 ■■ //
	private static void createErrorWindow() {
		// エラーウインドウ 表示前処理
		{
			// タイムアウトを無反応
			GeneralTimeOutChecker.destroyTimeOut();
			// ローディング表示を無効
			GeneralNowLoad.destroyLoad();
			// ロードして残っている情報を開放
			SceneRootInfo.setDestroyList(null);
		}
		
		_gErrorCount++;
		if(_gErrorCount >= ERROR_COUNT_MAX)
		{
			_gErrorCount = 0;
			// スタックの情報も消去
			JSONback_register.clear();
		}
		
		// ■■ エラー表示 ■■ //
		GameObject obj = Object.Instantiate(Resources.Load(SystemResource._gUIPath + _gErrorWindowFileName)) as GameObject;
		SystemErrorMessageShow sems = obj != null ? obj.GetComponent<SystemErrorMessageShow>() : null;
		Dictionary< string, string > errorMessage = GeneralLocaleMessage.load( _gErrorTextFileName );

		// エラーコード別に別のメッセージを登録
		if (sems != null && errorMessage != null){
			sems._link = _gExtraLink;
			string message = string.Empty;
			try{
				// For these four communication codes the table message is used only when no extra
				// text is set. Otherwise the message starts empty and the result begins with a
				// newline before the extra text.
				switch (__gErrorCode) {
				case CODE.COMMINUCATION_FATAL_ERROR:
				case CODE.COMMINUCATION_ERROR:
				case CODE.COMMINUCATION_BUSSY:
				case CODE.COMMINUCATION_MAINTENANCE:
					if (string.IsNullOrEmpty(_gExtraErrorString) == true) {
						message = errorMessage[ __gErrorCode.ToString() ];
					}
					break;
				default:
					// A code name missing from the table throws KeyNotFoundException, which the
					// catch below turns into "unknown error".
					message = errorMessage[ __gErrorCode.ToString() ];
					break;
				}
				if (string.IsNullOrEmpty(_gExtraErrorString) == false) {
					message = message + "\n" + _gExtraErrorString;
				}
			} catch { // stored error
				message = "unknown error";
			}
			// エラーコード
			if (string.IsNullOrEmpty(_gErroCodeString) == false){
				sems._text = string.Format("{0}\n({1})", message, _gErroCodeString);
			}
			else {
				sems._text = message;
			}
			// 二回処理を行うとおかしくなるので明示的に消す
			_gExtraErrorString = string.Empty;
			// Reached only when both the window and the table loaded. Otherwise the extra text and
			// link carry over to the next error window.
			_gExtraLink = null;
		}
	}
	
	public static void crearError() {
		// Resets only the stored code; the displayed code string and the error count stay as they
		// are.
		__gErrorCode = CODE.NOERROR;
	}
	// エラーデータのリセット
	public static void resetErrorCount() {
		_gErrorCount = 0;
	}
}
