/*
 * Static helpers for the deck screens: localization keys with built-in fallback texts, a catalogue
 * of sort modes with their card comparers, and a lookup for the camera in an object's scene
 * hierarchy. Each get…Message method passes a key and its fallback to getDictionaryMessage, which
 * reads JSONdictionary.DataBase on each call, so texts switch to the dictionary's values once it
 * is loaded. Sort number n indexes four parallel sets: enmSortType, _SortKeyTable,
 * _SortDefaultTable and compareFunc. All four keep 16 entries in the same order, matching
 * SortTableNum. getSortName turns a sort number into a display label and compareFunc[n] gives the
 * comparer for that sort, while all public fields and methods are static, so no instance state is
 * involved.
 */
using UnityEngine;

// 汎用的な静的関数群
// Unityのmonobehaviorから参照が有る為にUnityベースになっているが、
// それ以外から呼ぶ事が無いならば、ここに通常のクラスを書いても問題ない。
public class pjkDeckSystem : MonoBehaviour
{
	// スキル効果のスピード
	public static readonly float	skillEffectAlphaSpeed = 2.0f;

	// ソートのカードを比較する関数の原型
	public delegate int			compareCardDelegate( pjkDeckDataCard left , pjkDeckDataCard right );
	
	// ソートの最大数
	public static readonly int	SortTableNum = 16;
	/// <summary>
	/// Each value is also an index into _SortKeyTable, _SortDefaultTable and compareFunc, so entry
	/// n of all three belongs to the same sort; for example Cost_Low = 6 selects key
	/// "DeckSort_Cost_Low", the fallback label at index 6 and compareCostLow. Adding a sort means
	/// appending at the same position in the enum and all three arrays and raising SortTableNum,
	/// otherwise getSortName returns "Error" for the new number.
	/// </summary>
	public enum enmSortType
	{
		/// <summary>
		/// Get_Priority is served by compareNewUserID, which ranks by user_card_id rather than by
		/// any card stat.
		/// </summary>
		Get_Priority	= 0 ,
		Attack_High		= 1 ,
		Attack_Low		= 2 ,
		Deffense_High	= 3 ,
		Deffense_Low	= 4 ,
		Cost_High		= 5 ,
		Cost_Low		= 6 ,
		Rarity_High		= 7 ,
		Rarity_Low		= 8 ,
		Level_High		= 9 ,
		Level_Low		= 10 ,
		/// <summary>
		/// Total_High and Total_Low rank by the sum atk + def; the Rarity, Level and
		/// Category_MetalGear comparers also fall back to this sum on ties.
		/// </summary>
		Total_High		= 11 ,
		Total_Low		= 12 ,
		Skill_Enable	= 13 ,
		Skill_Disable	= 14 ,
		/// <summary>
		/// Category_MetalGear ranks by a fixed weight per card_type, assigned in
		/// compareCategoryMetalGear.
		/// </summary>
		Category_MetalGear	= 15 ,
	};
	public enum enmSortElement
	{
		Element_All = 0 ,
		Element_A   = 1 ,
		Element_B   = 2 ,
		Element_C   = 3 ,
	};
	// ソートのスイッチから辞書内のキー名を割り出す為のテーブル
	// このテーブルの配列Indexはenum enmSortTypeに対応している
	public static readonly string[]	_SortKeyTable =
	{
		"DeckSort_Get_Priority" ,
		"DeckSort_Attack_High" ,
		"DeckSort_Attack_Low" ,
		"DeckSort_Deffense_High" ,
		"DeckSort_Deffense_Low" ,
		"DeckSort_Cost_High" ,
		"DeckSort_Cost_Low" ,
		"DeckSort_Rarity_High" ,
		"DeckSort_Rarity_Low" ,
		"DeckSort_Level_High" ,
		"DeckSort_Level_Low" ,
		"DeckSort_Total_High" ,
		"DeckSort_Total_Low" ,
		"DeckSort_Skill_Enable" ,
		"DeckSort_Skill_Disable" ,
		"DeckSort_Category_MetalGear" ,
	};
	// デッキの編集中画面(DeckSet)のコストゲージ上の文字列
	public static readonly string	_CostClearKey = "DeckSet_CostClear" ;
	public static readonly string	_CostOverKey = "DeckSet_CostOver" ;
	/// <summary>
	/// Each Confirm/Positive/Negative trio names a dialog's body text and its two button labels;
	/// the matching *Message fields further down hold the fallback used when the dictionary lacks
	/// the key.
	/// </summary>
	public static readonly string	_CostClearConfirmKey = "DeckSet_CostClear_Confirm" ;
	public static readonly string	_CostClearPositiveKey = "DeckSet_CostClear_Positive" ;
	public static readonly string	_CostClearNegativeKey = "DeckSet_CostClear_Negative" ;
	public static readonly string	_CostOverConfirmKey = "DeckSet_CostOver_Confirm" ;
	public static readonly string	_CostOverPositiveKey = "DeckSet_CostOver_Positive" ;
	// "選択中"
	public static readonly string	_DeckCardSelectMsgKey = "DeckCard_SelectMsg" ;
	/// <summary>
	/// The card and skill select captions use separate keys but have the same fallback text, so
	/// they can be localized independently.
	/// </summary>
	public static readonly string	_DeckSkillSelectMsgKey = "DeckSkill_SelectMsg" ;
	// ユニットスロットのスキル欄名(空のスロット)
	public static readonly string	_DeckCardEmptyUnitKey = "DeckCard_EmptyUnit" ;
	// メタルギアのスキル欄名(空のスロット)
	public static readonly string	_DeckCardEmptyGearKey = "DeckCard_EmptyGear" ;
	// スキルパーツのスキル欄名(空のスロット)
	public static readonly string	_DeckCardEmptySlotKey = "DeckCard_EmptySlot" ;
	// スキルの説明ウィンドウの名前(・説明文・レベル)
	public static readonly string	_Description_SkillName_Key = "DescriptionSkillName" ;
	/// <summary>
	/// The name, text and level keys fill the captions of the skill description window; SkillNone
	/// and SkillGear cover a card without a skill and the caption for the number of placeable
	/// slots.
	/// </summary>
	public static readonly string	_Description_SkillText_Key = "DescriptionSkillText" ;
	public static readonly string	_Description_SkillLevel_Key = "DescriptionSkillLevel" ;
	public static readonly string	_Description_SkillNone = "DescriptionSkillNone" ;
	public static readonly string	_Description_SkillGear = "DescriptionSkillGear" ;
	// リストのソート中に表示する文字列のキー
	public static readonly string	_CardList_Sorting_Key = "Deck_CardList_Sorting" ;
	// "*デッキにカードを配置して下さい。"
	public static readonly string	_Deck_EmptySet_Warning_Key = "Deck_EmptySet_Warning" ;
	// "*Deck01" デフォルトデッキ名1
	public static readonly string	_Deck_DefaultName_01_Key = "Deck_DefaultName_01" ;
	// "*Deck02" デフォルトデッキ名2
	public static readonly string	_Deck_DefaultName_02_Key = "Deck_DefaultName_02" ;
	// "*Deck03" デフォルトデッキ名3
	public static readonly string	_Deck_DefaultName_03_Key = "Deck_DefaultName_03" ;
	/// <summary>
	/// Dialog for the deck set screen, shown when a deck marked as default would be left with no
	/// cards, going by its fallback text; the DeckMain_DefaultEmpty keys cover the same case in the
	/// default deck scene.
	/// </summary>
	public static readonly string	_DefaultEmptyConfirmKey = "DeckSet_DefaultEmpty_Confirm" ;
	public static readonly string	_DefaultEmptyPositiveKey = "DeckSet_DefaultEmpty_Positive" ;
	public static readonly string	_DefaultEmptyNegativeKey = "DeckSet_DefaultEmpty_Negative" ;
	// レベルラベル、レベルの文字列の直前に表示する文字列
	public static readonly string	_CardParameter_LevelLabel_Key = "lv" ;
	/// <summary>
	/// Dialog raised when a skill chip slot is still unset as editing ends, going by its fallback
	/// text.
	/// </summary>
	public static readonly string	_ChipEmptyConfirmKey = "DeckSet_ChipEmpty_Confirm" ;
	public static readonly string	_ChipEmptyPositiveKey = "DeckSet_ChipEmpty_Positive" ;
	public static readonly string	_ChipEmptyNegativeKey = "DeckSet_ChipEmpty_Negative" ;
	// ここから、デフォルトデッキ設定シーンの文字列
	public static readonly string	_DeckMain_DefaultEmpty_ConfirmKey = "DeckMain_DefaultEmpty_Confirm" ;
	public static readonly string	_DeckMain_DefaultEmpty_PositiveKey = "DeckMain_DefaultEmpty_Positive" ;
	public static readonly string	_DeckMain_DefaultEmpty_NegativeKey = "DeckMain_DefaultEmpty_Negative" ;
	public static readonly string	_DeckMain_DeckEmpty_ConfirmKey = "DeckMain_DeckEmpty_Confirm" ;
	public static readonly string	_DeckMain_DeckEmpty_PositiveKey = "DeckMain_DeckEmpty_Positive" ;
	public static readonly string	_DeckMain_DeckEmpty_NegativeKey = "DeckMain_DeckEmpty_Negative" ;
	/// <summary>
	/// Button captions for the deck main scene; CheckButton and CheckButtonAfter are the captions
	/// before and after a deck is set as default.
	/// </summary>
	public static readonly string	_DeckMain_ClearButton_Key = "DeckMain_ClearButton_Text" ;
	public static readonly string	_DeckMain_CopyButton_Key = "DeckMain_CopyButton_Text" ;
	public static readonly string	_DeckMain_CheckButton_Key = "DeckMain_CheckButton_Text" ;
	public static readonly string	_DeckMain_CheckButtonAfter_Key = "DeckMain_CheckButtonAfter_Text" ;
	/// <summary>
	/// These keys share their fallback texts with the DeckMain_DeckEmpty set but are looked up
	/// under their own dictionary keys, so the two sets can be localized differently.
	/// </summary>
	public static readonly string	_Deck_Empty_ConfirmKey = "DeckSet_Empty_Confirm" ;
	public static readonly string	_Deck_Empty_PositiveKey = "DeckSet_Empty_Positive" ;
	public static readonly string	_Deck_Empty_NegativeKey = "DeckSet_Empty_Negative" ;

	// 辞書によるテキスト結果が不正な時、使用するデフォルトメッセージリスト
	public static readonly string[] _SortDefaultTable = new string[ 16 ]{
			"*最近追加された順" ,
			"*ATK高い順" ,
			"*ATK低い順" ,
			"*DEF高い順" ,
			"*DEF低い順" ,
			"*CST高い順" ,
			"*CST低い順" ,
			"*レア度高い順" ,
			"*レア度低い順" ,
			"*レベル高い順" ,
			"*レベル低い順" ,
			"*総合値高い順" ,
			"*総合値低い順" ,
			"*スキルある順" ,
			"*スキルない順" ,
			"*メタルギア優先" ,
	};
	/// <summary>
	/// Fallback texts, one per key above; each getter below pairs a key with one of these, and the
	/// text is returned verbatim whenever the dictionary cannot supply that key.
	/// </summary>
	public static readonly string _CostClearDeffaultMessage = "*カードをドラッグしてデッキに配置してください。";
	public static readonly string _CostOverDeffaultMessage = "*コストが配置限界を超えています。";
	public static readonly string _CostClearConfirmMessage = "*前の画面に戻りますか？";
	public static readonly string _CostClearPositiveMessage = "*OK";
	public static readonly string _CostClearNegativeMessage = "*キャンセル";
	public static readonly string _CostOverConfirmMessage = "*コストが配置限界を超えています。";
	public static readonly string _CostOverPositiveMessage = "*閉じる";
	public static readonly string _DeckCardSelectMsgMessage = "*選択中";
	public static readonly string _DeckSkillSelectMsgMessage = "*選択中";
	public static readonly string _DeckCardEmptyUnitMessage = "*UNIT SLOT";
	/// <summary>
	/// The \n splits the gear slot caption over two lines.
	/// </summary>
	public static readonly string _DeckCardEmptyGearMessage = "*METAL GEAR\nSLOT";
	public static readonly string _DeckCardEmptySlotMessage = "*SLOT";
	public static readonly string _Description_SkillName_Message = "*スキル名";
	public static readonly string _Description_SkillText_Message = "*スキル説明";
	public static readonly string _Description_SkillLevel_Message = "*LV.";
	public static readonly string _Description_SkillNone_Message = "*スキルを所持していません。";
	public static readonly string _Description_SkillGear_Message = "*配置可能スロット数：";
	// "*ソート中"
	public static readonly string _CardList_Sorting_Message = "*Waiting...";
	public static readonly string	_Deck_EmptySet_Warning_Message = "*デッキにカードを配置して下さい。" ;
	public static readonly string	_Deck_DefaultName_01_Message = "*Deck01" ;
	public static readonly string	_Deck_DefaultName_02_Message = "*Deck02" ;
	public static readonly string	_Deck_DefaultName_03_Message = "*Deck03" ;
	public static readonly string	_DefaultEmptyConfirmMessage = "*デッキ内に1枚もカードが配置されていないため\nデッキが使用不可になります。\n\nこのデッキはデフォルトに設定されているため、\nデフォルト設定をオートデッキへ切り替えます。\nよろしいですか？" ;
	public static readonly string	_DefaultEmptyPositiveMessage = "*OK" ;
	public static readonly string	_DefaultEmptyNegativeMessage = "*キャンセル" ;
	/// <summary>
	/// The level label's key is "lv" while this fallback is "Lv", so the two differ only in case.
	/// </summary>
	public static readonly string	_CardParameter_LevelLabel_Message = "Lv" ;
	public static readonly string	_ChipEmptyConfirmMessage = "*スキルチップが未設定なスロットがあります。\n編集を終了しますか？" ;
	public static readonly string	_ChipEmptyPositiveMessage = "*OK" ;
	public static readonly string	_ChipEmptyNegativeMessage = "*キャンセル" ;
	public static readonly string	_DeckMain_DefaultEmpty_ConfirmMessage = "*デッキを解散するとデッキが使えなくなります。\n\nこのデッキはデフォルトに設定されているため、\nデフォルト設定をオートデッキへ切り替えます。\nよろしいですか？" ;
	public static readonly string	_DeckMain_DefaultEmpty_PositiveMessage = "*OK" ;
	public static readonly string	_DeckMain_DefaultEmpty_NegativeMessage = "*キャンセル" ;
	public static readonly string	_DeckMain_ClearButton_Message = "*解散" ;
	public static readonly string	_DeckMain_CopyButton_Message = "*コピー" ;
	public static readonly string	_DeckMain_CheckButton_Message = "*デフォルト設定" ;
	public static readonly string	_DeckMain_CheckButtonAfter_Message = "*デフォルトデッキです" ;
	public static readonly string	_DeckMain_DeckEmpty_ConfirmMessage = "*デッキを解散するとデッキが使えなくなります。" ;
	public static readonly string	_DeckMain_DeckEmpty_PositiveMessage = "*OK" ;
	public static readonly string	_DeckMain_DeckEmpty_NegativeMessage = "*キャンセル" ;
	public static readonly string	_Deck_Empty_ConfirmMessage = "*デッキを解散するとデッキが使えなくなります。" ;
	public static readonly string	_Deck_Empty_PositiveMessage = "*OK" ;
	public static readonly string	_Deck_Empty_NegativeMessage = "*キャンセル" ;

	// ディクショナリからキーを元に辞書内の文字列を取得するサブルーチン
	private static string getDictionaryMessage( string key , string defaultMsg )
	{
		// Start from the fallback so both early exits below return it unchanged.
		string	ret = defaultMsg ;
		// DataBase is read on every call with no caching, so messages requested before the
		// dictionary loads get the fallback and later calls get the localized text.
		if( JSONdictionary.DataBase == null ) {
			return	ret ;
		}
		// Checking the key first returns the fallback instead of letting the indexer throw for a
		// missing entry.
		if( !JSONdictionary.DataBase.ContainsKey( key ) ) {
			return	ret ;
		}
		
		// Any value stored under the key is returned as is, without checking its content; the
		// fallback is not consulted again.
		return	JSONdictionary.DataBase[ key ] ;
	}
	
	// ドラッグしてデッキに配置
	public static string	getCostClearMessage()
	{
		// Every getter below is a single forwarding call, and nothing checks that the key and
		// fallback passed belong to the same message, so both must be changed together.
		return	getDictionaryMessage( _CostClearKey , _CostClearDeffaultMessage ) ;
	}
	public static string	getCostClearConfirmMessage()
	{
		return	getDictionaryMessage( _CostClearConfirmKey , _CostClearConfirmMessage ) ;
	}
	public static string	getCostClearPositiveMessage()
	{
		return	getDictionaryMessage( _CostClearPositiveKey , _CostClearPositiveMessage ) ;
	}
	public static string	getCostClearNegativeMessage()
	{
		return	getDictionaryMessage( _CostClearNegativeKey , _CostClearNegativeMessage ) ;
	}

	// 配置可能数を超えて配置しました
	public static string	getCostOverMessage()
	{
		return	getDictionaryMessage( _CostOverKey , _CostOverDeffaultMessage ) ;
	}
	public static string	getCostOverConfirmMessage()
	{
		return	getDictionaryMessage( _CostOverConfirmKey , _CostOverConfirmMessage ) ;
	}
	public static string	getCostOverPositiveMessage()
	{
		return	getDictionaryMessage( _CostOverPositiveKey , _CostOverPositiveMessage ) ;
	}
	// 選択中
	public static string	getCardSelectMessage()
	{
		return	getDictionaryMessage( _DeckCardSelectMsgKey , _DeckCardSelectMsgMessage ) ;
	}
	public static string	getSkillSelectMessage()
	{
		return	getDictionaryMessage( _DeckSkillSelectMsgKey , _DeckSkillSelectMsgMessage ) ;
	}
	// ユニットスロットのスキル欄名(空のスロット)
	public static string	getEmptyUnitMessage()
	{
		return	getDictionaryMessage( _DeckCardEmptyUnitKey , _DeckCardEmptyUnitMessage ) ;
	}
	// メタルギアのスキル欄名(空のスロット)
	public static string	getEmptyGearMessage()
	{
		return	getDictionaryMessage( _DeckCardEmptyGearKey , _DeckCardEmptyGearMessage ) ;
	}
	// スキルパーツのスキル欄名(空のスロット)
	public static string	getEmptySlotMessage()
	{
		return	getDictionaryMessage( _DeckCardEmptySlotKey , _DeckCardEmptySlotMessage ) ;
	}
	// スキルの説明ウィンドウの名前(・説明文・レベル)
	public static string	getDescriptionNameMessage()
	{
		return	getDictionaryMessage( _Description_SkillName_Key , _Description_SkillName_Message ) ;
	}
	public static string	getDescriptionTextMessage()
	{
		return	getDictionaryMessage( _Description_SkillText_Key , _Description_SkillText_Message ) ;
	}
	public static string	getDescriptionLevelMessage()
	{
		return	getDictionaryMessage( _Description_SkillLevel_Key , _Description_SkillLevel_Message ) ;
	}
	public static string	getDescriptionSkillNoneMessage()
	{
		// This getter and the next pass constants without the _Key suffix, but they are dictionary
		// keys like all the others.
		return	getDictionaryMessage( _Description_SkillNone , _Description_SkillNone_Message ) ;
	}
	public static string	getDescriptionSkillGearMessage()
	{
		return	getDictionaryMessage( _Description_SkillGear , _Description_SkillGear_Message ) ;
	}

	// リストのソート中に表示する文字列
	public static string	getCardListSortingMessage()
	{
		return	getDictionaryMessage( _CardList_Sorting_Key , _CardList_Sorting_Message ) ;
	}

	// デッキにカードが配置されていない時の警告メッセージ
	public static string	getDeckEmptySetMessage()
	{
		// Shown when a deck has no cards placed, going by the fallback text.
		return	getDictionaryMessage( _Deck_EmptySet_Warning_Key , _Deck_EmptySet_Warning_Message ) ;
	}

	// デフォルトデッキ名称：デッキ１～３
	public static string	getDeckDefaultName01Message()
	{
		return	getDictionaryMessage( _Deck_DefaultName_01_Key , _Deck_DefaultName_01_Message ) ;
	}
	public static string	getDeckDefaultName02Message()
	{
		return	getDictionaryMessage( _Deck_DefaultName_02_Key , _Deck_DefaultName_02_Message ) ;
	}
	public static string	getDeckDefaultName03Message()
	{
		return	getDictionaryMessage( _Deck_DefaultName_03_Key , _Deck_DefaultName_03_Message ) ;
	}
	public static string getDeckDefaultEmptyConfirmMessage()
	{
		// Confirm, positive and negative texts of the deck set screen's default-empty dialog;
		// getDeckMainDefaultEmpty… serve the same case in the default deck scene.
		return	getDictionaryMessage( _DefaultEmptyConfirmKey , _DefaultEmptyConfirmMessage ) ;
	}
	public static string getDeckDefaultEmptyPositiveMessage()
	{
		return	getDictionaryMessage( _DefaultEmptyPositiveKey , _DefaultEmptyPositiveMessage ) ;
	}
	public static string getDeckDefaultEmptyNegativeMessage()
	{
		return	getDictionaryMessage( _DefaultEmptyNegativeKey , _DefaultEmptyNegativeMessage ) ;
	}

	// カードのパラメータの横に付けるレベルラベル
	public static string	getCardParamterLevelLabelMessage()
	{
		return	getDictionaryMessage( _CardParameter_LevelLabel_Key , _CardParameter_LevelLabel_Message ) ;
	}

	// デッキ作成時のスキルチップ未設定の確認用ダイアログメッセージ群
	public static string	getDeckChipEmptyConfirmMessage()
	{
		// Body and button texts of the unset skill chip dialog.
		return	getDictionaryMessage( _ChipEmptyConfirmKey , _ChipEmptyConfirmMessage ) ;
	}
	public static string	getDeckChipEmptyPositiveMessage()
	{
		return	getDictionaryMessage( _ChipEmptyPositiveKey , _ChipEmptyPositiveMessage ) ;
	}
	public static string	getDeckChipEmptyNegativeMessage()
	{
		return	getDictionaryMessage( _ChipEmptyNegativeKey , _ChipEmptyNegativeMessage ) ;
	}

	// デッキを解散すると使用不可用の警告メッセージ
	public static string	getDeckMainDefaultEmptyConfirmMessage()
	{
		return	getDictionaryMessage( _DeckMain_DefaultEmpty_ConfirmKey , _DeckMain_DefaultEmpty_ConfirmMessage ) ;
	}
	public static string	getDeckMainDefaultEmptyPositiveMessage()
	{
		return	getDictionaryMessage( _DeckMain_DefaultEmpty_PositiveKey , _DeckMain_DefaultEmpty_PositiveMessage ) ;
	}
	public static string	getDeckMainDefaultEmptyNegativeMessage()
	{
		return	getDictionaryMessage( _DeckMain_DefaultEmpty_NegativeKey , _DeckMain_DefaultEmpty_NegativeMessage ) ;
	}

	// 解散ボタン名称の取得
	public static string	getDeckMainClearButtonMessage()
	{
		return	getDictionaryMessage( _DeckMain_ClearButton_Key , _DeckMain_ClearButton_Message ) ;	
	}
	// コピーボタン名称の取得
	public static string	getDeckMainCopyButtonMessage()
	{
		return	getDictionaryMessage( _DeckMain_CopyButton_Key , _DeckMain_CopyButton_Message ) ;	
	}
	// デフォルト登録ボタン名称の取得
	public static string	getDeckMainCheckButtonMessage()
	{
		// Caption before the deck is registered as default; getDeckMainCheckAfterButtonMessage
		// gives the caption afterwards.
		return	getDictionaryMessage( _DeckMain_CheckButton_Key , _DeckMain_CheckButton_Message ) ;	
	}
	// デフォルト登録後のボタン名称の取得
	public static string	getDeckMainCheckAfterButtonMessage()
	{
		return	getDictionaryMessage( _DeckMain_CheckButtonAfter_Key , _DeckMain_CheckButtonAfter_Message ) ;	
	}

	// デフォルトデッキではないデッキを解散すると使用不可になる警告メッセージ
	public static string	getDeckMainEmptyConfirmMessage()
	{
		return	getDictionaryMessage( _DeckMain_DeckEmpty_ConfirmKey , _DeckMain_DeckEmpty_ConfirmMessage ) ;
	}
	public static string	getDeckMainEmptyPositiveMessage()
	{
		return	getDictionaryMessage( _DeckMain_DeckEmpty_PositiveKey , _DeckMain_DeckEmpty_PositiveMessage ) ;
	}
	public static string	getDeckMainEmptyNegativeMessage()
	{
		return	getDictionaryMessage( _DeckMain_DeckEmpty_NegativeKey , _DeckMain_DeckEmpty_NegativeMessage ) ;
	}

	// デッキを解散すると使用不可になる旨を記したメッセージ
	public static string	getDeckEmptyConfirmMessage()
	{
		return	getDictionaryMessage( _Deck_Empty_ConfirmKey , _Deck_Empty_ConfirmMessage ) ;
	}
	public static string	getDeckEmptyPositiveMessage()
	{
		return	getDictionaryMessage( _Deck_Empty_PositiveKey , _Deck_Empty_PositiveMessage ) ;
	}
	public static string	getDeckEmptyNegativeMessage()
	{
		return	getDictionaryMessage( _Deck_Empty_NegativeKey , _Deck_Empty_NegativeMessage ) ;
	}

	// ソートスイッチの番号から文字列を取得して返す
	public static string	getSortName( int sortNo )
	{
		// Bounds are checked against SortTableNum before any array access, so a number outside
		// 0..15 yields the literal "Error" instead of an exception; for example -1 and 16 both
		// return it.
		if( sortNo < 0 )
		{
			return	"Error" ;
		}
		if( sortNo >= SortTableNum )
		{
			return	"Error" ;
		}
		
		// The fallback label is taken first; the lookup below follows getDictionaryMessage but
		// takes the key from _SortKeyTable. Example: sortNo 9 looks up "DeckSort_Level_High" and
		// otherwise returns entry 9 of _SortDefaultTable.
		string	ret = _SortDefaultTable[ sortNo ] ;
		
		if( JSONdictionary.DataBase == null ) {
			return	ret ;
		}
		if( !JSONdictionary.DataBase.ContainsKey( _SortKeyTable[ sortNo ] ) ) {
			return	ret ;
		}
		
		return	JSONdictionary.DataBase[ _SortKeyTable[ sortNo ] ] ;
	}

	// ソートの数を返す
	public static int	getSortNum()
	{
		// Callers can iterate 0 to getSortNum() - 1 and pass each number to getSortName or
		// compareFunc, since the value equals the length of those arrays.
		return	SortTableNum ;
	}

	// ソート用関数群
	private static int	compareNewUserID( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		// Sign convention shared by the comparers in compareFunc: 1 means left has more of the
		// quality the function names (for Low variants, less of the stat), 0 a tie, -1 the
		// reverse. Here the larger user_card_id gets 1.
		if( left.user_card_id > right.user_card_id )
		{
			return	1 ;
		}
		else if( left.user_card_id == right.user_card_id )
		{
			return	0 ;
		}
		
		return	-1 ;
	}
	private static int	compareUserID( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		if( left.user_card_id < right.user_card_id )
		{
			return	1 ;
		}
		else if( left.user_card_id == right.user_card_id )
		{
			return	0 ;
		}
		
		return	-1 ;
	}

	// スキルのソート	スキルのあるカードを先に
	private static int	compareSkillEnable( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		// Any non-zero cs_type counts as having a skill, so only 0 means none and the skill type
		// itself is ignored. Example: cs_type 3 against 0 returns 1, and 3 against 5 returns 0.
		bool	left_b = ( left.cs_type != 0 ) ;
		bool	right_b = ( right.cs_type != 0 ) ;
		
		// 条件を調べて符号を判定する
		if( left_b == true && right_b == false )
		{
			return	1 ;
		}
		else if( left_b == right_b )
		{
			return	0 ;
		}
		return	-1 ;
	}
	private static int	compareSkillDisable( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		// Same test with the sign reversed: a card with cs_type 0 gets 1 against a card with any
		// non-zero cs_type.
		bool	left_b = ( left.cs_type != 0 ) ;
		bool	right_b = ( right.cs_type != 0 ) ;
		
		// 条件を調べて符号を判定する
		if( left_b == false && right_b == true )
		{
			return	1 ;
		}
		else if( left_b == right_b )
		{
			return	0 ;
		}
		return	-1 ;
	}

	// 総合値のソート	総合値が大きい方を先に
	private static int	compareAttackDeffenseHigh( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		// Compares atk + def. Example: left 30/20 sums to 50 and right 40/5 to 45, so the result
		// is 1; 25/25 against 30/20 is a tie and returns 0.
		if( ( left.atk + left.def ) > ( right.atk + right.def ) )
		{
			return	1 ;
		}
		else if( ( left.atk + left.def ) == ( right.atk + right.def ) )
		{
			return	0 ;
		}
		
		return	-1 ;
	}
	// 総合値のソート	総合値が小さい方を先に
	private static int	compareAttackDeffenseLow( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		// Mirror of the High version: the smaller sum gets 1, and equal sums return 0.
		if( ( left.atk + left.def ) < ( right.atk + right.def ) )
		{
			return	1 ;
		}
		else if( ( left.atk + left.def ) == ( right.atk + right.def ) )
		{
			return	0 ;
		}
		
		return	-1 ;
	}

	// レアリティ順のソート	レアリティが大きい方を先に
	// 同レアリティでの比較は総合値
	private static int	compareRarityHigh( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		if( left.rarity > right.rarity )
		{
			return	1 ;
		}
		else if( left.rarity == right.rarity )
		{
			// On equal rarity the total decides, so 0 comes back only when both rarity and atk +
			// def match.
			return	compareAttackDeffenseHigh( left , right ) ;
		}
		
		return	-1 ;
	}
	private static int	compareRarityLow( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		if( left.rarity < right.rarity )
		{
			return	1 ;
		}
		else if( left.rarity == right.rarity )
		{
			// Low rarity ties use the Low total comparer, so the whole ordering runs in one
			// direction.
			return	compareAttackDeffenseLow( left , right ) ;
		}
		
		return	-1 ;
	}
	// 攻撃力順のソート
	private static int	compareAttackHigh( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		// Plain atk comparison with no tie-breaker; equal attack returns 0 and the order of such
		// cards is left to the calling sort.
		if( left.atk > right.atk )
		{
			return	1 ;
		}
		else if( left.atk == right.atk )
		{
			return	0 ;
		}
		
		return	-1 ;
	}
	private static int	compareAttackLow( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		if( left.atk < right.atk )
		{
			return	1 ;
		}
		else if( left.atk == right.atk )
		{
			return	0 ;
		}
		
		return	-1 ;
	}
	private static int	compareDeffenseHigh( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		// The defense comparers follow the attack pattern on def, also without a tie-breaker.
		if( left.def > right.def )
		{
			return	1 ;
		}
		else if( left.def == right.def )
		{
			return	0 ;
		}
		
		return	-1 ;
	}
	private static int	compareDeffenseLow( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		if( left.def < right.def )
		{
			return	1 ;
		}
		else if( left.def == right.def )
		{
			return	0 ;
		}
		
		return	-1 ;
	}

	// コスト順のソート
	private static int	compareCostHigh( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		// The cost comparers follow the same pattern on cost, with no tie-breaker.
		if( left.cost > right.cost )
		{
			return	1 ;
		}
		else if( left.cost == right.cost )
		{
			return	0 ;
		}
		
		return	-1 ;
	}
	private static int	compareCostLow( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		if( left.cost < right.cost )
		{
			return	1 ;
		}
		else if( left.cost == right.cost )
		{
			return	0 ;
		}
		
		return	-1 ;
	}
	// レベルのソート
	// 同レベルの時は総合値
	private static int	compareLevelHigh( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		if( left.level > right.level )
		{
			return	1 ;
		}
		else if( left.level == right.level )
		{
			// Level ties break on atk + def, higher total first, as with rarity.
			return	compareAttackDeffenseHigh( left , right ) ;
		}
		
		return	-1 ;
	}
	private static int	compareLevelLow( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		if( left.level < right.level )
		{
			return	1 ;
		}
		else if( left.level == right.level )
		{
			// Low level ties use the Low total comparer, keeping one direction throughout.
			return	compareAttackDeffenseLow( left , right ) ;
		}
		
		return	-1 ;
	}

	// メタルギアカテゴリのソート
	// 時限　＞　Lv4　＞　Lv3　＞　伝令　＞　攻撃　＞　防御
	private static int	compareCategoryMetalGear( pjkDeckDataCard left , pjkDeckDataCard right )
	{
		// Both weights start at 0, so a card_type outside 1..6 keeps 0 and ranks below every
		// listed type.
		int	left_num = 0 ;
		int	right_num = 0 ;
		// The weights give the order 3 (100), 1 (90), 2 (80), 4 (70), 5 (60), 6 (50), and only
		// their relative size matters. Example: type 3 against type 1 compares 100 with 90 and
		// returns 1.
		switch( left.card_type )
		{
			case 1: left_num  = 90 ; break ;	//  Lv4
			case 2: left_num  = 80 ; break ;	//  Lv3
			case 3: left_num  = 100 ; break ;	//  時限
			case 4: left_num  = 70 ; break ;	//  伝令
			case 5: left_num  = 60 ; break ;	//  攻撃
			case 6: left_num  = 50 ; break ;	//  防御
		}
		switch( right.card_type )
		{
			case 1: right_num  = 90 ; break ;	//  Lv4
			case 2: right_num  = 80 ; break ;	//  Lv3
			case 3: right_num  = 100 ; break ;	//  時限
			case 4: right_num  = 70 ; break ;	//  伝令
			case 5: right_num  = 60 ; break ;	//  攻撃
			case 6: right_num  = 50 ; break ;	//  防御
		}
		
		if( left_num > right_num )
		{
			return	1 ;
		}
		else if( left_num == right_num )
		{
			// Cards in the same category fall through to the atk + def total, higher first.
			return	compareAttackDeffenseHigh( left , right ) ;
		}
		
		return	-1 ;
	}
	
	// テーブルに各関数のポインタを記憶しておく
	public static compareCardDelegate[]	compareFunc = new compareCardDelegate[]{
		// 最近追加
		compareNewUserID ,
		// 攻撃力が高い順
		compareAttackHigh ,
		// 攻撃力が低い順
		compareAttackLow ,
		// 防御力が高い順
		compareDeffenseHigh ,
		// 防御力が低い順
		compareDeffenseLow ,
		// コストが高い順
		compareCostHigh ,
		// コストが低い順
		compareCostLow ,
		// レア度が高い順
		compareRarityHigh ,
		// レア度が低い順
		compareRarityLow ,
		// レベルが高い順
		compareLevelHigh ,
		// レベルが低い順
		compareLevelLow ,
		// 総合値が高い順
		compareAttackDeffenseHigh ,
		// 総合値が低い順
		compareAttackDeffenseLow ,
		// スキルがある順
		compareSkillEnable ,
		// スキルがない順
		compareSkillDisable ,
		// メタギア順
		compareCategoryMetalGear ,
	} ;
	
	// 親のオブジェクトを得る(親が無ければ自身)
	private static GameObject getParentObj( GameObject obj )
	{
		// A null object returns null and a top-level object returns itself, so for any non-null
		// input the result is non-null.
		if( obj == null )
		{
			return	null ;
		}
		if( obj.transform.parent == null )
		{
			return	obj ;
		}
		return	obj.transform.parent.gameObject ;
	}

	// rootのオブジェクトを得る
	private static GameObject getRootObj( GameObject obj )
	{
		GameObject	tmp = obj ;
		// Climbs one parent per pass until an object without a parent is reached; that object is
		// the hierarchy root.
		while( tmp.transform.parent != null )
		{
			tmp = getParentObj( tmp ) ;
			if( tmp == null )
			{
				break ;
			}
			
		}
		return	tmp ;
	}

	// rootの子からカメラを取得する
	public static Camera getSameSceneCamera( GameObject obj )
	{
		// Resolving the root first makes the search cover the whole hierarchy obj lives in, not
		// only obj's own children.
		GameObject	tmp = getRootObj( obj ) ;
		if( tmp == null ) {
			return	null ;
		}
		// GetComponentInChildren checks the root itself and then its descendants, returns the
		// first Camera found on an active object, and returns null when there is none.
		return	tmp.GetComponentInChildren<Camera>() ;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
