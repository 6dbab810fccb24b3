/*
 * Keeps two static skill lists shared across screens. The selection list is capped at SELECT_MAX
 * entries. The sell-candidate list is rebuilt by setSkillData from pjkDeckSystemData and holds
 * every skill not found in any deck, each as a separately copied object. getSellSkillDataFromNo,
 * getSellSkillNum and setCheckFlag only reflect current data after setSkillData has succeeded,
 * which isLoadSkill reports; Clear empties that list and drops the flag. Sell count and price are
 * stored by setSellValue for later reads, and setErrorWindow passes a popup type on as an int.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillChipManager : MonoBehaviour {

	public enum enmPopupType
	{
		popup_none = 0,
		popup_result,
		popup_err_num,
	}

	//選択しているスキルカードリスト
	private static List<pjkDeckDataSkill> _select_list = new List<pjkDeckDataSkill>();

	//売却用スキルリスト
	private static List<pjkDeckDataSkill> _sell_skill_list = new List<pjkDeckDataSkill>();

	//選択できる最大枚数
	private static readonly int _select_card_max = 10;
	public static int SELECT_MAX { get { return _select_card_max; } }
	public static string SELECT_MAX_STR { get { return _select_card_max.ToString(); } }

	//売却用データ
	private static int _sell_num = 0;
	private static int _sell_money =0;


	// チップ選択リストクリア
	public static void resetSelectChip()
	{
		_select_list.Clear();
	}

	// チップを選択リストに追加
	public static void addSelectChip(pjkDeckDataSkill _data)
	{
		// A full list ignores the add silently: with 10 entries an eleventh call returns without
		// change.
		if( _select_list.Count >= _select_card_max )
		{
			return;
		}

		// An entry already in the list, as List.Contains judges it, is not added twice.
		if( ! _select_list.Contains(_data))
		{
			_select_list.Add(_data);
		}
	}

	// チップを選択リストから削除
	public static void delSelectChip(pjkDeckDataSkill _data)
	{
		_select_list.Remove(_data);
	}

	// 選択されているチップ数取得
	public static int getSelectNum()
	{
		return _select_list.Count;
	}

	// 選択しているチップから取得
	public static pjkDeckDataSkill getSelectData(int no)
	{
		// An index at or past the count gives null; with 3 selected, no = 3 returns null.
		if( _select_list.Count > no )
		{
			return _select_list[no];
		}
		return null;
	}

	//売却数取得
	public static int getSellNum()
	{
		return _sell_num;
	}

	//売却価格取得
	public static int getSellMoney()
	{
		return _sell_money;
	}

	//売却データ格納
	public static void setSellValue(int num, int money)
	{
		_sell_num  = num  ;
		_sell_money = money;
	}


	public static void setErrorWindow(enmPopupType type)
	{
		// The enum's int value is what gets registered, so popup_none is 0, popup_result 1 and
		// popup_err_num 2.
		int val = (int)type;

		// エラー種別の登録
		SystemDataShift.doShiftOffsetOfTop("PopupData", val);
	}

	//エラー枚数チェック
	public static bool checkErrorNum(int num)
	{
		// Exactly SELECT_MAX passes: 10 returns false, 11 returns true.
		if( num > SELECT_MAX)
		{
			return true;
		}

		return false;
	}


	//スキルカードリストの初期化がOKならtrue
	public static bool isLoadSkill() { return initList;}
	//初期化処理終了時にクリアする
	public static void Clear() { _sell_skill_list = new List<pjkDeckDataSkill>(); initList = false;} 
	private static bool initList =false;

	// チップの情報リストを更新する
	public static bool setSkillData()
	{
		// The flag is cleared first, so a call that finds neither a loaded skill list nor the
		// no-skill marker returns false and leaves isLoadSkill false.
		initList=false;
		if( pjkDeckSystemData.isSkillList())
		{
			// 裏でユーザ情報取得していた時
			_sell_skill_list = new List<pjkDeckDataSkill>();
			for( int i=0, max = pjkDeckSystemData.getSkillNum(); i < max ; i++)
			{
				pjkDeckDataSkill _skill_list_data = pjkDeckSystemData.getSkillDataFromNo(i);
				if( _skill_list_data == null)
				{
					continue;
				}
				
				
				// Skills whose user_skill_id appears in any deck stay out of the sell list; the
				// rest go in as fresh objects, so flags set later touch only these copies.
				if(! checkInDeck( _skill_list_data.user_skill_id ))
				{
					//売却用のスキルカードリストに追加
					//中身はコピーする
					pjkDeckDataSkill work_skill_list_data = new pjkDeckDataSkill();
					work_skill_list_data.copy(_skill_list_data);
					_sell_skill_list.Add( work_skill_list_data );
				}
			}
			
			initList=true;
		}
		else if( pjkDeckSystemData._no_skill_data )
		{
			// With no skills at all, loading still counts as finished, and the sell list keeps
			// whatever it held before.
			initList=true;
		}	
			
		return initList;
	}
	

	//編成画面で編成されているスキルカードのチェック
	private static bool checkInDeck(int id)
	{
		//全データ数確認
		for(int i = pjkDeckSystemData._gDeckDataCount - 1; i >= 0; i--)
		{
			// Decks are scanned from the last index down; the first deck holding the id ends the
			// search with true, and missing decks or id lists are skipped.
			pjkDeckDataDeck _deck_data = pjkDeckSystemData.getDeckData(i);
			if( _deck_data == null || _deck_data.user_skill_id_list == null)
			{
				continue;
			}
			
			for( int j = 0; j < _deck_data.user_skill_id_list.Length; j++)
			{
				if( id != _deck_data.user_skill_id_list[j])
				{
					continue;
				}
				
				return true;
			}
		}
		
		return false;
	}
	
	//指定の売却候補のスキルを取得する
	public static pjkDeckDataSkill getSellSkillDataFromNo(int no)
	{
		// A negative index, a null list and an index past the end all yield null rather than
		// throwing.
		if( 0>no)
		{
			return null;
		}
		
		if( null == _sell_skill_list)
		{
			return null;
		}
		
		if( no >= _sell_skill_list.Count)
		{
			return null;
		}
		
		
		return _sell_skill_list[no];
	}
	
	//売却候補のスキルの数を取得
	public static int getSellSkillNum()
	{
		if( null == _sell_skill_list)
		{
			return 0;
		}
		return _sell_skill_list.Count;
	}
	
	public static void setCheckFlag(int user_id,bool flag)
	{
		// Every sell entry with a matching id gets the flag, not just the first, and null entries
		// are skipped.
		foreach(pjkDeckDataSkill skill_data in _sell_skill_list)
		{
			if( null != skill_data)
			{
				if( skill_data.user_skill_id == user_id)
				{
					skill_data.check_flag = flag;
				}
			}
		}		
	}

	/// <summary>
	/// Returns the live list itself, so changes made by the caller alter the shared sell
	/// candidates.
	/// </summary>
	public static List<pjkDeckDataSkill> getSkillList() { return _sell_skill_list; }
}
