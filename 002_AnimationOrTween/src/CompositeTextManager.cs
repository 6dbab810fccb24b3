/*
 * Holds the localisation keys and built-in Japanese fallback texts for the card enhance, sell and
 * evolution screens, with static getters that look those keys up in JSONdictionary.DataBase. Every
 * getter goes through one of the two getDictionaryMessage overloads. The one-argument form gives
 * string.Empty when the dictionary is not loaded or lacks the key, and the two-argument form gives
 * a supplied default instead. The sort tables fill popup lists in their array order, and the
 * campaign keys hold numeric text that is parsed into enmCampaignTarget. None of the methods touch
 * instance state, so all of them are called on the class.
 */
using UnityEngine;

/// <summary>
/// CompositeTextManager
/// 
/// 強化、売却のテキスト定義
/// 
/// </summary>

public class CompositeTextManager : MonoBehaviour {
	
	/// <summary>
	/// setPoplistText adds these entries to the popup in this order, so moving an entry moves its
	/// item. The first entry also serves as the probe that decides whether the popup is filled at
	/// all.
	/// </summary>
	public static readonly string[] _SortKeyTable =	{	"CardSort_Get_Priority",
														"CardSort_Attack_High",
														"CardSort_Attack_Low",
														"CardSort_Deffense_High",
														"CardSort_Deffense_Low",
														"CardSort_Cost_High",
														"CardSort_Cost_Low",
														"CardSort_Rarity_High",
														"CardSort_Rarity_Low",
														"CardSort_Level_High",
														"CardSort_Level_Low",
														"CardSort_Total_High",
														"CardSort_Total_Low",
														"CardSort_Skill_Enable",
														"CardSort_Skill_Disable"};
	
	/// <summary>
	/// Filled into the skill popup by setSkillPoplistText the same way: the first key is the probe
	/// and the item order follows the array.
	/// </summary>
	public static readonly string[] _SkillSortKeyTable =	{	"SkillSort_Get_Priority",
																"SkillSort_Rarity_High",
																"SkillSort_Rarity_Low"};															

	
	/// <summary>
	/// Target_None is pinned to -1, and the rest count up from 0, so Target_All is 0, Target_Normal
	/// is 1 and Target_MetalGear is 2. getCampaignTarget casts whatever integer the dictionary
	/// holds, so a value such as 5 becomes an unnamed enum value.
	/// </summary>
	public enum enmCampaignTarget {
		Target_None	= -1,
		Target_All		,
		Target_Normal	,
		Target_MetalGear,
	}
	
	/// <summary>
	/// Keys that have no matching ...Def constant resolve through the one-argument overload, so a
	/// missing entry shows as an empty string.
	/// </summary>
	public static readonly string CompositeCampaignTextKey01= "Composite_Campaign_Text_01";		// 強化フィールド部キャンペーンタイトル
	public static readonly string CompositeCampaignTextKey02= "Composite_Campaign_Text_02";		// 強化フィールド部キャンペーンテキスト
	public static readonly string SellCampaignTextKey01		= "Sell_Campaign_Text_01";				// 売却フィールド部キャンペーンタイトル
	public static readonly string SellCampaignTextKey02		= "Sell_Campaign_Text_02";				// 売却フィールド部キャンペーンテキスト
	public static readonly string CellCampaignTextKey01		= "Campaign_Cell_Text_01";				// 共通フィールド部キャンペーンタイトル
	public static readonly string CellCampaignTextKey02		= "Campaign_Cell_Text_02";				// 共通フィールド部キャンペーンテキスト
	/// <summary>
	/// Each alert key has a matching Def text below, which stands in when the dictionary is absent
	/// or lacks the key.
	/// </summary>
	public static readonly string AlertCompositeMessageKey	= "Alert_Composite_Mes";				// 強化確認アラート
	public static readonly string AlertSellMessageKey		= "Alert_Sell_Mes";						// 売却確認アラート
	public static readonly string AlertCommonMessageKey01	= "Alert_Common_Mes01";					// 強化、売却共通警告メッセージ
	public static readonly string AlertCommonMessageKey02	= "Alert_Common_Mes02";					// 強化、売却共通警告メッセージ
	public static readonly string AlertCommonMessageKey03	= "Alert_Common_Mes03";					// 強化、売却共通警告メッセージ
	public static readonly string AlertCommonMessageKey04	= "Alert_Common_Mes04";					// 進化警告メッセージ
	
	/// <summary>
	/// These three entries are expected to hold an integer as text, which getCampaignTarget reads,
	/// and not text to display.
	/// </summary>
	public static readonly string FusionExpCampaignKey		= "fusion_exp_campaign";				// 強化経験値キャンペーン
	public static readonly string FusionPriceCampaignKey	= "fusion_price_campaign";				// 強化HUDキャンペーン
	public static readonly string SellPriceCampaignKey		= "sell_price_campaign";				// 売却HUDキャンペーン
	
	/// <summary>
	/// Read by getLevelText and getSkillLvText, which supply no default, so these labels stay blank
	/// until the dictionary holds the keys.
	/// </summary>
	public static readonly string LevelKey					= "lv";									// レベル
	public static readonly string SkillLevelKey				= "skill_lv";							// スキルレベル
	
	public static readonly string UtilityFusionKey			= "Utility_fusion";						// 強化
	public static readonly string UtilitySellKey			= "Utility_sell";						// 売却
	
	/// <summary>
	/// The title keys are plain strings for callers to look up, since no getter in this class wraps
	/// them.
	/// </summary>
	public static readonly string TitleCompositeKey			= "composite_title";					// ヘッダー
	public static readonly string TitleCompositeAutoKey		= "composite_auto_title";				// ヘッダー   A
	public static readonly string TitleCompositeManualKey	= "composite_manual_title";				// ヘッダー   A
	public static readonly string TitleCompositeResultKey	= "composite_result_title";				// ヘッダー   A
	public static readonly string TitleCompositeSelectKey	= "composite_select_title";				// ヘッダー   A
	public static readonly string TitleSellKey				= "composite_sell_title";				// ヘッダー　（共用）
	public static readonly string TitleSellResultKey		= "composite_sell_result_title";

	public static readonly string TitleEvolutionKey			= "evolution_title";					// 進化ヘッダー
	public static readonly string TitleEvolutionManualKey	= "evolution_manual_title";				// 進化ヘッダー   A
	public static readonly string TitleEvolutionResultKey	= "evolution_result_title";				// 進化ヘッダー   A
	public static readonly string TitleEvolutionSelectKey	= "evolution_select_title";				// 進化ヘッダー   A

	public static readonly string DescriptionSkillNoneKey	= "DescriptionSkillNoneCard";			// スキル説明省略カード表示
	public static readonly string AllSelectBtnKey			= "All_Select_Btn";			// 全選択ボタン表示
	public static readonly string AllReleaseBtnKey			= "All_Release_Btn";			// 全解選択ボタン表示
	/// <summary>
	/// The Def strings are used only as the defMes argument of the two-argument overload, so
	/// editing one changes just the offline or missing-key text.
	/// </summary>
	public static readonly string AlertCompositeMessageDef	= "素材カードはなくなります。このカードを強化しますか？";		// 強化確認アラート
	public static readonly string AlertSellMessageDef		= "このカードを売却しますか？";								// 売却確認アラート
	public static readonly string AlertCommonMessageDef01	= "※過去に強化されたカードが含まれています";					// 強化、売却共通警告メッセージ
	public static readonly string AlertCommonMessageDef02	= "※レア以上のカードが含まれています";								// 強化、売却共通警告メッセージ
	public static readonly string AlertCommonMessageDef03	= "※オートデッキ設定カードが含まれています";					// 強化、売却共通警告メッセージ
	public static readonly string AlertCommonMessageDef04	= "※過去に進化されたカードが含まれています";					// 進化警告メッセージ


	public static readonly string LeaderCardEnableKey		= "card_list_leader_card_enable";		// カードリーダー選択可能テキストキー
	public static readonly string LeaderCardUnableKey		= "card_list_leader_card_unable";		// カードリーダー選択不可（アシストなど）ボタンテキストキー
	/// <summary>
	/// These fallbacks keep the leader-card button labelled even before the language data has
	/// arrived.
	/// </summary>
	public static readonly string LeaderCardEnableDef		= "リーダーカードに設定する";			// カードリーダー選択可能テキスト
	public static readonly string LeaderCardUnableDef		= "リーダーカードに設定不可";			// カードリーダー選択不可（アシストなど）ボタンテキスト


	public static readonly string FusionResultAction		= "card_fusion_result_action";				// カード強化完了後のアクションの結果キー
	public static readonly string FusionResultParamKey		= "card_fusion_result_param_key";			// カード強化完了後のアクションの結果キー
	public static readonly string FusionResultParam			= "card_fusion_result_param";				// カード強化完了後のアクションのパラメータ
	
	public static readonly string EvolutionResultAction		= "card_evolution_result_action";			// カード進化完了後のアクションの結果キー
	public static readonly string EvolutionResultParamKey	= "card_evolution_result_param_key";		// カード進化完了後のアクションの結果キー
	public static readonly string EvolutionResultParam		= "card_evolution_result_param";			// カード進化完了後のアクションのパラメータ

	
	/// <summary>
	/// 強化テキスト、キャンペーンタイトル取得
	/// </summary>
	public static string getCompositeCampaignText01() {
		// The one-argument lookup gives an empty string for a missing campaign title, so the
		// caller sees a blank field.
		return getDictionaryMessage( CompositeCampaignTextKey01 );
	}

	/// <summary>
	/// 強化テキスト、キャンペーン説明文取得
	/// </summary>
	public static string getCompositeCampaignText02() {
		return getDictionaryMessage( CompositeCampaignTextKey02 );
	}

	/// <summary>
	/// 売却テキスト、キャンペーンタイトル取得
	/// </summary>
	public static string getSellCampaignText01() {
		return getDictionaryMessage( SellCampaignTextKey01 );
	}

	/// <summary>
	/// 売却テキスト、キャンペーン説明文取得
	/// </summary>
	public static string getSellCampaignText02() {
		return getDictionaryMessage( SellCampaignTextKey02 );
	}	

	/// <summary>
	/// 共通テキスト、キャンペーンタイトル取得
	/// </summary>
	public static string getCellCampaignText01() {
		return getDictionaryMessage( CellCampaignTextKey01 );
	}		

	/// <summary>
	/// 共通テキスト、キャンペーン説明文取得
	/// </summary>
	public static string getCellCampaignText02() {
		return getDictionaryMessage( CellCampaignTextKey02 );
	}		

	/// <summary>
	/// 強化アラート文言
	/// </summary>
	public static string getAlertCompositeMessage() {
		// Passes the built-in confirmation text as a default, so the alert still reads correctly
		// when the dictionary is not loaded.
		return getDictionaryMessage( AlertCompositeMessageKey, AlertCompositeMessageDef );
	}

	/// <summary>
	/// 売却アラート文言
	/// </summary>
	public static string getAlertSellMessage() {
		return getDictionaryMessage( AlertSellMessageKey, AlertSellMessageDef );
	}		

	/// <summary>
	/// 強化、売却共通アラート文言
	/// </summary>
	public static string getAlertCommonMessage01() {
		// The three common warnings differ only by key and default pair, and each falls back to
		// its own Def text.
		return getDictionaryMessage( AlertCommonMessageKey01, AlertCommonMessageDef01 );
	}

	/// <summary>
	/// 強化、売却共通アラート文言
	/// </summary>
	public static string getAlertCommonMessage02() {
		return getDictionaryMessage( AlertCommonMessageKey02, AlertCommonMessageDef02 );
	}

	/// <summary>
	/// 強化、売却共通アラート文言
	/// </summary>
	public static string getAlertCommonMessage03() {
		return getDictionaryMessage( AlertCommonMessageKey03, AlertCommonMessageDef03 );
	}
	
	/// <summary>
	/// アラート文言
	/// </summary>
	public static string getAlertCommonMessage04() {
		return getDictionaryMessage( AlertCommonMessageKey04, AlertCommonMessageDef04 );
	}
	
	/// <summary>
	/// レベル文言
	/// </summary>
	public static string getLevelText() {
		return getDictionaryMessage( LevelKey );
	}

	/// <summary>
	/// スキルレベル文言
	/// </summary>
	public static string getSkillLvText() {
		return getDictionaryMessage( SkillLevelKey );
	}
	
	/// <summary>
	/// 強化ボタン文言
	/// </summary>
	public static string getUtilityFusionlText() {
		// No default is passed, so the button text is empty until the dictionary holds
		// Utility_fusion.
		return getDictionaryMessage( UtilityFusionKey );
	}	

	/// <summary>
	/// カードリーダー設定ボタン文言
	/// </summary>
	public static string getLeaderCardEnableText() {
		return getDictionaryMessage( LeaderCardEnableKey, LeaderCardEnableDef );
	}	

	/// <summary>
	/// カードリーダー設定不可ボタン文言
	/// </summary>
	public static string getLeaderCardUnableText() {
		return getDictionaryMessage( LeaderCardUnableKey, LeaderCardUnableDef );
	}	

	/// <summary>
	/// 売却ボタン文言
	/// </summary>
	public static string getUtilitySellText() {
		return getDictionaryMessage( UtilitySellKey );
	}	
	
	/// <summary>
	/// 辞書文言の取得
	/// </summary>
	public static string getDictionaryMessage( string key ) {
		// Seeded with string.Empty so both early returns give an empty string rather than the key.
		string	mes	= string.Empty;
		// The null check has to come before ContainsKey, or that call would throw while the
		// language data is still absent.
		if( JSONdictionary.DataBase == null ) return mes;		// lang_jaがダウンロードされていないときは空を返す
		if( !JSONdictionary.DataBase.ContainsKey( key ) ) return mes;	// 存在しないキーのときは空を返す
		// Reached only after ContainsKey has succeeded, so the indexer here finds the key.
		mes	= JSONdictionary.DataBase[ key ];
		
		return mes;
	}
	public static string getDictionaryMessage( string key, string defMes ) {
		// Works like the overload above but is seeded with defMes, so the caller's default comes
		// back on either early return. Passing null as defMes gives null back on a miss.
		string	mes	= defMes;
		if( JSONdictionary.DataBase == null ) return mes;		// lang_jaがダウンロードされていないときはデフォルト文言を返す
		if( !JSONdictionary.DataBase.ContainsKey( key ) ) return mes;	// 存在しないキーのときはデフォルト文言を返す
		mes	= JSONdictionary.DataBase[ key ];
		
		return mes;
	}

	/// <summary>
	/// ポップアップリストに、テキストをセットする
	/// </summary>
	public static void setPoplistText( utlUICardPopUpList poplist ) {
		if( poplist != null ) {
			// If the first sort key resolves to empty, the method returns without touching
			// poplist.items, so items already set on the list stay as they were.
			string chkText = getDictionaryMessage( CompositeTextManager._SortKeyTable[0] );
			if( string.IsNullOrEmpty(chkText ) ) {
				return;
			}
			// The old items are cleared before the refill, so calling this twice still leaves one
			// item per table entry: 15 in all.
			poplist.items.Clear();
			for( int i = 0; i < _SortKeyTable.Length; i++ ) {
				// A key that is missing from an otherwise loaded dictionary still adds an empty
				// item, which keeps the positions lined up with the table.
				string str = getDictionaryMessage( CompositeTextManager._SortKeyTable[i] );
				poplist.items.Add( str );
			}
		}
	}
	public static void setSkillPoplistText( utlUICardPopUpList poplist ) {
		if( poplist != null ) {
			// Same probe-then-refill flow as setPoplistText, giving 3 items from
			// _SkillSortKeyTable.
			string chkText = getDictionaryMessage( CompositeTextManager._SkillSortKeyTable[0] );
			if( string.IsNullOrEmpty(chkText ) ) {
				return;
			}
			poplist.items.Clear();
			for( int i = 0; i < _SkillSortKeyTable.Length; i++ ) {
				string str = getDictionaryMessage( CompositeTextManager._SkillSortKeyTable[i] );
				poplist.items.Add( str );
			}
		}
	}



	/// <summary>
	/// キャンペーンターゲットを取得
	/// </summary>
	public static	enmCampaignTarget	getCampaignTarget( string key )
	{
		// Stays -1 (Target_None) when the text is empty or not a number.
		int	idx	= -1;
		// Uses the one-argument lookup, so a missing or unloaded key gives empty text and the
		// method returns Target_None.
		string	mes	= getDictionaryMessage(key);
		if(!string.IsNullOrEmpty(mes))
		{
			// TryParse writes 0 when it fails, and 0 would be Target_All, so the reset keeps text
			// such as "abc" at Target_None. The text "2" gives Target_MetalGear.
			if(!int.TryParse(mes,out idx)) idx = -1;
		}
		return (enmCampaignTarget)idx;
	}

	/// <summary>
	/// 強化経験値キャンペーンターゲットを取得
	/// </summary>
	public static	enmCampaignTarget	getFusionExpCampaignTarget()
	{
		// The three campaign getters differ only in the key they pass, so each campaign can target
		// a different card group.
		return getCampaignTarget(FusionExpCampaignKey);
	}

	/// <summary>
	/// 強化HUDキャンペーンターゲットを取得
	/// </summary>
	public static	enmCampaignTarget	getFusionPriceCampaignTarget()
	{
		return getCampaignTarget(FusionPriceCampaignKey);
	}

	/// <summary>
	/// 売却HUDキャンペーンターゲットを取得
	/// </summary>
	public static	enmCampaignTarget	getSellPriceCampaignTarget()
	{
		return getCampaignTarget(SellPriceCampaignKey);
	}


	/// <summary>
	/// 選択ボタン文言
	/// </summary>
	public static string getAllSelectBtnText( bool bFlag ) {
		// true picks the select-all key and false the release-all key. Neither has a default, so
		// the label is empty when the key is missing.
		string	mes	= string.Empty;
		if( bFlag ) {
			mes = getDictionaryMessage( AllSelectBtnKey );
		} else {
			mes = getDictionaryMessage( AllReleaseBtnKey );
		}
		
		return mes;
	}
	
}
