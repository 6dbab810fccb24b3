/// <summary>
/// Static store for the player's owned cards, decks and skills, plus the deck numbers and cost
/// shared by the deck screens. The set…List methods replace each array with fresh objects filled
/// through copy from the source, and setCardList also attaches a thumbnail texture fetched from
/// FileManager by the card's image name. Lookups either scan by user id (getCardData, getSkillData)
/// or index directly (…FromNo, getDeckData), returning null for negative, out-of-range or missing
/// entries. Until a list is set, the initial arrays hold 30, 4 and 15 null slots, so isCardList,
/// isDeckList and isSkillList report false while getCardNum still returns 30.
/// </summary>
public class pjkDeckSystemData
{
	// デッキのカウント数
	public static readonly int		_gDeckDataCount = 4 ;
	// 所持カード情報
	public static pjkDeckDataCard[]	_ownCardList = new pjkDeckDataCard[ 30 ] ;
	// 所持デッキ情報
	public static pjkDeckDataDeck[]	_ownDeckList = new pjkDeckDataDeck[ _gDeckDataCount ] ;
	// 所持スキル情報
	public static pjkDeckDataSkill[]	_ownSkillList = new pjkDeckDataSkill[ 15 ] ;
	
	// 現在使用中のデッキ番号
	public static int	_currentDeckNo = 0 ;
	// 現在表示中のデッキ番号
	public static int	_showDeckNo = 0 ;
	
	// スキルデータが無いか
	public static	bool	_no_skill_data = false ;

	// 編集を開始したデッキ番号
	public static int	_editDeckNo = 0 ;

	// スキルデッキで編集中のデッキコスト
	public static	int	_edit_deck_cost = 60 ;

	// 現在使用中のデッキ番号を保存
	public static void setCurrentDeckNo( int no )
	{
		_currentDeckNo = no ;
	}
	// 現在表示中のデッキ番号を保存
	public static void setShowDeckNo( int no )
	{
		_showDeckNo = no ;
	}
	public static void setEditDeckNo( int no )
	{
		_editDeckNo = no ;
	}
	// スキルの編集をする時のデッキコストの保存
	public static	void	setEditDeckCost( int cost )
	{
		_edit_deck_cost = cost ;
	}

	// 現在使用中のデッキ番号を取得
	public static int getCurrentDeckNo()
	{
		return	_currentDeckNo ;
	}
	public static int getShowDeckNo()
	{
		return	_showDeckNo ;
	}
	public static int getEditDeckNo()
	{
		return	_editDeckNo ;
	}
	// スキルの編集をする時のデッキコストの取得
	public static	int	getEditDeckCost()
	{
		// 所持情報が読み込まれていればそのコストを使う
		if( CardSystemData.isLoadOwnInfo() )
		{
			// Once CardSystemData has loaded its own info, its total_cost is returned instead of
			// what setEditDeckCost stored; the stored value, 60 by default, only applies before
			// that.
			return	CardSystemData.getOwnInfo().total_cost ;
		}
		else
		{
			return	_edit_deck_cost ;
		}
	}

	// カードリストを保存	
	public static void setCardList( pjkDeckDataCard[]	src_list )
	{
		if( src_list == null )
		{
			return ;
		}
		
		// A null source leaves the previous list in place, while an empty one yields a zero-length
		// list.
		_ownCardList = new pjkDeckDataCard[ src_list.Length ] ;
		for( int i = 0 ; i < src_list.Length ; i++ )
		{
			_ownCardList[i] = new pjkDeckDataCard() ;
			_ownCardList[i].copy( src_list[i] ) ;
			
			// サムネイルのテクスチャをリソースから取得する
			GeneralResourceFile	load_file = FileManager._instance.getResource( _ownCardList[i].image ) ;
			// When the resource is not found, _thumbTex keeps whatever copy gave it.
			if( load_file != null )
			{
				_ownCardList[i]._thumbTex = load_file.texture ;
			}
		}
	}
	// デッキリストを保存
	public static void setDeckList( pjkDeckDataDeck[]	src_list )
	{
		if( src_list == null )
		{
			return ;
		}
		
		_ownDeckList = new pjkDeckDataDeck[ src_list.Length ] ;
		for( int i = 0 ; i < src_list.Length ; i++ )
		{
			_ownDeckList[i] = new pjkDeckDataDeck() ;
			_ownDeckList[i].copy( src_list[i] ) ;
		}
	}
	// スキルリストを保存
	public static void setSkillList( pjkDeckDataSkill[] src_list )
	{
		// The flag is raised first and cleared only after every entry is copied, so a null source
		// leaves it true.
		_no_skill_data = true ;
		
		if( src_list == null )
		{
			return ;
		}
		
		_ownSkillList = new pjkDeckDataSkill[ src_list.Length ] ;
		for( int i = 0 ; i < src_list.Length ; i++ )
		{
			_ownSkillList[i] = new pjkDeckDataSkill() ;
			_ownSkillList[i].copy( src_list[i] ) ;
		}
		
		_no_skill_data = false ;
	}
	
	// カードリストを取得	
	public static pjkDeckDataCard getCardData( int user_no )
	{
		if( user_no < 0 )
		{
			return	null ;
		}
		if( _ownCardList == null )
		{
			return	null ;
		}
		for( int i = 0 ; i < _ownCardList.Length ; i++ )
		{
			if( _ownCardList[i] == null )
			{
				continue ;
			}
			
			// The first card whose user_card_id matches wins; null slots are skipped, so an unset
			// array yields null.
			if( _ownCardList[i].user_card_id != user_no )
			{
				continue ;
			}
			
			return	_ownCardList[i] ;
		}
		return	null ;
	}
	// カードリストを取得	
	public static pjkDeckDataCard getCardDataFromNo( int no )
	{
		if( no < 0 )
		{
			return	null ;
		}
		if( _ownCardList == null )
		{
			return	null ;
		}
		if( no >= _ownCardList.Length )
		{
			return	null ;
		}

		return	_ownCardList[ no ] ;
	}
		
	// デッキリストを取得
	public static pjkDeckDataDeck getDeckData( int no )
	{
		if( no < 0 )
		{
			return	null ;
		}
		if( _ownDeckList == null )
		{
			return	null ;
		}
		if( no >= _ownDeckList.Length )
		{
			return	null ;
		}
		
		return	_ownDeckList[ no ] ;
	}
	
	// スキルリストを取得
	public static pjkDeckDataSkill getSkillData( int user_no )
	{
		if( user_no < 0 )
		{
			return	null ;
		}
		if( _ownSkillList == null )
		{
			return	null ;
		}
		for( int i = 0 ; i < _ownSkillList.Length ; i++ )
		{
			if( _ownSkillList[i] == null )
			{
				continue ;
			}
			
			if( _ownSkillList[i].user_skill_id != user_no )
			{
				continue ;
			}
			
			return	_ownSkillList[i] ;
		}
		return	null ;
	}
	// スキルリストを取得
	public static pjkDeckDataSkill getSkillDataFromNo( int no )
	{
		if( no < 0 )
		{
			return	null ;
		}
		if( _ownSkillList == null )
		{
			return	null ;
		}
		if( no >= _ownSkillList.Length )
		{
			return	null ;
		}

		return	_ownSkillList[ no ] ;
	}
	
	// デッキリストを更新
	public static void setDeckData( int no , pjkDeckDataDeck src_deck )
	{
		if( no < 0 )
		{
			return ;
		}
		if( _ownDeckList == null )
		{
			return ;
		}
		if( no >= _ownDeckList.Length )
		{
			return ;
		}
		
		// Calls copy on the object already in slot no rather than storing src_deck itself in the
		// array.
		_ownDeckList[ no ].copy( src_deck ) ;
	}
	
	// デッキ名の更新
	public static	void	setDeckName( int no , string name )
	{
		if( no < 0 )
		{
			return ;
		}
		if( _ownDeckList == null )
		{
			return ;
		}
		if( no >= _ownDeckList.Length )
		{
			return ;
		}

		_ownDeckList[ no ].setName( name ) ;
	}

	// カードのリストの空判定
	public static bool	isCardList()
	{
		if( _ownCardList == null )
		{
			return	false ;
		}
		if( _ownCardList.Length <= 0 )
		{
			return	false ;
		}
		// Only slot 0 is inspected, so a list whose first entry is set counts as non-empty even
		// when later slots are null.
		if( getCardDataFromNo( 0 ) == null )
		{
			return	false ;
		}
		
		return	true ;
	}
	// スキルのリストの空判定
	public static bool	isSkillList()
	{
		if( _ownSkillList == null )
		{
			return	false ;
		}
		if( _ownSkillList.Length <= 0 )
		{
			return	false ;
		}
		if( getSkillDataFromNo( 0 ) == null )
		{
			return	false ;
		}
		
		return	true ;
	}
	// デッキのリストの空判定
	public static bool	isDeckList()
	{
		if( _ownDeckList == null )
		{
			return	false ;
		}
		if( _ownDeckList.Length <= 0 )
		{
			return	false ;
		}
		if( getDeckData( 0 ) == null )
		{
			return	false ;
		}
		
		return	true ;
	}

	// カードリストのデータ数を戻す
	public static int	getCardNum()
	{
		if( _ownCardList == null )
		{
			return	0 ;
		}
		
		// Counts slots, not set entries.
		return	_ownCardList.Length ;
	}
	// スキルリストのデータ数を戻す
	public static int	getSkillNum()
	{
		if( _ownSkillList == null )
		{
			return	0 ;
		}
		
		return	_ownSkillList.Length ;
	}
	
	// カードリストクリア
	public static void	clearCardList()
	{
		_ownCardList = null ;
	}
	
	// スキルリストクリア
	public static void	clearSkillList()
	{
		// Clearing also resets _no_skill_data, so the flag reads false until setSkillList runs
		// again.
		_ownSkillList = null ;
		_no_skill_data = false ;
	}
}
