/*
 * Holds the static keys and tables shared by the title screens. Message members name the entries
 * in the title message text file. Each AnnounceTiming maps to a start time, to the Message keys
 * for its date, title and body text, and to a flag saying whether it needs a button. Adding a
 * timing therefore means adding an entry to all five dictionaries.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// タイトル系関連で使う静的情報をまとめたクラス.
/// </summary>
public class TitleCommon
{
	/// <summary>
	/// メッセージ情報.
	/// </summary>
	public enum Message
	{
		/// <summary>
		/// Member names are turned into strings with ToString() and used as keys into the
		/// dictionary loaded from _gTextFileName, as TitleLoginCheckWindow does. Renaming a member
		/// also requires the matching key in the text file to change.
		/// </summary>
		TITLE_START,								//!< START.
		TITLE_LOGIN,								//!< LOGIN.
		TITLE_RELOGIN,								//!< RELOGIN.
		
		LOGIN_TITLE,								//!< ログイン画面のタイトルに使用.
		LOGIN_LOGIN,								//!< ログイン画面のログインボタンに使用.
		LOGIN_CONTINUE,								//!< ログイン画面の「このアカウントで続ける」ボタンに使用.
		LOGIN_WARN,									//!< ログイン画面の「このアカウントで」と書いてないアカウントのボタンを押したときのワーニング.
		
		LOGOUT_TITLE,								//!< ログアウト画面のタイトルに使用.
		LOGOUT_LOGOUT,								//!< ログアウト画面のログアウトボタンに使用.
		LOGOUT_CANCEL,								//!< ログアウト画面のキャンセルボタンに使用.
		LOGOUT_WARN,								//!< ログアウト画面のワーニングに使用.
		LOGOUT_WARN_IOS,							//!< ログアウト画面のワーニングに使用.
		
		/// <summary>
		/// Each announcement has a DATE, TITLE and CONTENTS message, reached through the three
		/// dictionaries below keyed by AnnounceTiming.
		/// </summary>
		ANNOUNCE_NOTICE_SERVICE_END_DATE,			//!< ネットワーク提供終了告知の日付.
		ANNOUNCE_NOTICE_SERVICE_END_TITLE,			//!< ネットワーク提供終了告知のタイトル.
		ANNOUNCE_NOTICE_SERVICE_END_CONTENTS,		//!< ネットワーク提供終了告知の本文.
		
		ANNOUNCE_NOTICE_TO_REFUND_BEFORE_END_DATE,	//!< 返品受付期間終了前告知の日付.
		ANNOUNCE_NOTICE_TO_REFUND_BEFORE_END_TITLE,	//!< 返品受付期間終了前告知のタイトル.
		ANNOUNCE_NOTICE_TO_REFUND_BEFORE_END_CONTENTS,	//!< 返品受付期間終了前告知の本文.
		
		ANNOUNCE_NOTICE_TO_REFUND_AFTER_END_DATE,	//!< 返品受付期間終了後告知の日付.
		ANNOUNCE_NOTICE_TO_REFUND_AFTER_END_TITLE,	//!< 返品受付期間終了後告知のタイトル.
		ANNOUNCE_NOTICE_TO_REFUND_AFTER_END_CONTENTS,	//!< 返品受付期間終了後告知の本文.
	}
	
	/// <summary>
	/// 告知のタイミング.
	/// </summary>
	public enum AnnounceTiming
	{
		NOTICE_TO_REFUND_AFTER_END,		//!< 返品受付期間終了後告知.
		NOTICE_TO_REFUND_BEFORE_END,	//!< 返品受付期間終了前告知.
		NOTICE_SERVICE_END,				//!< ネットワーク提供終了告知.
	}
	
	/// <summary>
	/// Resource name passed to GeneralLocaleMessage.load before any Message key is looked up.
	/// </summary>
	public static readonly string _gTextFileName = "title_message";		//!< メッセージテキストファイル名.

	/// <summary>
	/// Reading one of these dictionaries with its indexer throws KeyNotFoundException for a timing
	/// that has no entry. Each of the three timings is present in all five dictionaries.
	/// </summary>
	public static readonly Dictionary<AnnounceTiming, DateTime> _gAnnounceDateDic = new Dictionary<AnnounceTiming, DateTime>()	//!< 告知のタイミングによる、告知を行う日付の辞書.
	{
		{ AnnounceTiming.NOTICE_SERVICE_END, 	 	new DateTime(2013, 10, 15, 15, 0, 0) },
		{ AnnounceTiming.NOTICE_TO_REFUND_BEFORE_END, 	new DateTime(2013, 11, 13, 14, 0, 0) },
		{ AnnounceTiming.NOTICE_TO_REFUND_AFTER_END, 	new DateTime(2013, 12, 13, 14, 0, 0) },
	};
	public static readonly Dictionary<AnnounceTiming, Message> _gAnnounceDispDateDic = new Dictionary<AnnounceTiming, Message>()		//!< 告知のタイミングによる、告知の日付文言の辞書.
	{
		{ AnnounceTiming.NOTICE_SERVICE_END, 	 	Message.ANNOUNCE_NOTICE_SERVICE_END_DATE },
		{ AnnounceTiming.NOTICE_TO_REFUND_BEFORE_END, 	Message.ANNOUNCE_NOTICE_TO_REFUND_BEFORE_END_DATE },
		{ AnnounceTiming.NOTICE_TO_REFUND_AFTER_END,	Message.ANNOUNCE_NOTICE_TO_REFUND_AFTER_END_DATE },
	};
	public static readonly Dictionary<AnnounceTiming, Message> _gAnnounceTitleDic = new Dictionary<AnnounceTiming, Message>()		//!< 告知のタイミングによる、告知のタイトル文言の辞書.
	{
		{ AnnounceTiming.NOTICE_SERVICE_END, 	 	Message.ANNOUNCE_NOTICE_SERVICE_END_TITLE },
		{ AnnounceTiming.NOTICE_TO_REFUND_BEFORE_END,	Message.ANNOUNCE_NOTICE_TO_REFUND_BEFORE_END_TITLE },
		{ AnnounceTiming.NOTICE_TO_REFUND_AFTER_END,	Message.ANNOUNCE_NOTICE_TO_REFUND_AFTER_END_TITLE },
	};
	public static readonly Dictionary<AnnounceTiming, Message> _gAnnounceContentsDic = new Dictionary<AnnounceTiming, Message>()		//!< 告知のタイミングによる、告知の本文文言の辞書.
	{
		{ AnnounceTiming.NOTICE_SERVICE_END, 	 	Message.ANNOUNCE_NOTICE_SERVICE_END_CONTENTS },
		{ AnnounceTiming.NOTICE_TO_REFUND_BEFORE_END,	Message.ANNOUNCE_NOTICE_TO_REFUND_BEFORE_END_CONTENTS },
		{ AnnounceTiming.NOTICE_TO_REFUND_AFTER_END,	Message.ANNOUNCE_NOTICE_TO_REFUND_AFTER_END_CONTENTS },
	};
	/// <summary>
	/// Only the refund-after-end timing maps to false; the other two need a button.
	/// </summary>
	public static readonly Dictionary<AnnounceTiming, bool> _gAnnounceNeedBtnDic = new Dictionary<AnnounceTiming, bool>()			//!< 告知のタイミングによる、そのタイミングのボタンが必要かどうかの辞書.
	{
		{ AnnounceTiming.NOTICE_SERVICE_END, 	 	true },
		{ AnnounceTiming.NOTICE_TO_REFUND_BEFORE_END,	true },
		{ AnnounceTiming.NOTICE_TO_REFUND_AFTER_END,	false },
	};
}
