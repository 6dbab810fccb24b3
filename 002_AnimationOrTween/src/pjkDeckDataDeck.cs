/// <summary>
/// デッキ1つ分のデータ。カード 9 枠(0-7 がユニット、8 がメタルギア)とメタルギアのスキル 4 枠。
/// 負の ID は空き枠。
/// </summary>
[System.Serializable]
public class pjkDeckDataDeck
{
	private const int	CARD_SLOT_NUM = 9 ;		// カード枠の数
	private const int	SKILL_SLOT_NUM = 4 ;	// スキル枠の数
	private const int	METALGEAR_SLOT = 8 ;	// メタルギアの枠

	public string	name = "" ;
	public int[]	user_card_id_list ;
	public int[]	user_skill_id_list ;

	// 新規のデッキは全ての枠が空
	public pjkDeckDataDeck()
	{
		// Each card slot starts at -1, the empty marker, and resetSkillSlot does the same for the
		// four skill slots.
		user_card_id_list = new int[ CARD_SLOT_NUM ] ;
		for( int i = 0 ; i < user_card_id_list.Length ; i++ )
		{
			user_card_id_list[i] = -1 ;
		}
		user_skill_id_list = new int[ SKILL_SLOT_NUM ] ;
		resetSkillSlot() ;
	}

	// 全項目をコピーする(配列は別に持つので、編集中のコピーが元のデッキを変えない)
	public void copy( pjkDeckDataDeck src )
	{
		if( src == null )
		{
			return ;
		}

		name = src.name ;
		user_card_id_list = ( src.user_card_id_list != null ) ? (int[])src.user_card_id_list.Clone() : null ;
		user_skill_id_list = ( src.user_skill_id_list != null ) ? (int[])src.user_skill_id_list.Clone() : null ;
	}

	public void setName( string name )
	{
		this.name = name ;
	}

	// カードが1枚も置かれていないか(メタルギア枠も含む)
	public bool isEmptyDeck()
	{
		// Any id of 0 or more counts as a card, so a deck holding only a metal gear is not empty.
		for( int i = 0 ; i < user_card_id_list.Length ; i++ )
		{
			if( user_card_id_list[i] >= 0 )
			{
				return	false ;
			}
		}
		return	true ;
	}

	// メタルギア枠のカードID(空きなら負)
	public int getMetalGearId()
	{
		return	user_card_id_list[ METALGEAR_SLOT ] ;
	}

	// 使えるスキル枠のうち、スキルが入っていない数
	// 使えるかどうかは pjkDeckComponentSkillDeckArea の表示と同じく、メタルギアの slot_info_list と
	// レベルで決まる。メタルギアが無ければ 0
	public int getEmptySkillSlotNum()
	{
		// The metal gear is looked up by its user card id. When the lookup returns null or the
		// gear has no slot list, the result is 0.
		pjkDeckDataCard gear = pjkDeckSystemData.getCardData( getMetalGearId() ) ;
		if( gear == null || gear.slot_info_list == null )
		{
			return	0 ;
		}

		int num = 0 ;
		for( int i = 0 ; i < user_skill_id_list.Length ; i++ )
		{
			// Skill slots past the end of the gear's slot list are never counted.
			if( i >= gear.slot_info_list.Length )
			{
				break ;
			}
			pjkDeckDataCard.slot_info slot = gear.slot_info_list[i] ;
			if( slot == null || slot.opened_level == -1 )
			{
				continue ;
			}
			// For example, a slot opened at level 10 is skipped for a level 8 gear. Once the gear
			// reaches level 10, the slot is counted if it holds no skill.
			if( gear.level < slot.opened_level )
			{
				continue ;
			}
			// Any negative id counts as empty, not only -1.
			if( user_skill_id_list[i] < 0 )
			{
				num++ ;
			}
		}
		return	num ;
	}

	// スキル枠を全て空にする(メタルギアを入れ替えた時)
	public void resetSkillSlot()
	{
		for( int i = 0 ; i < user_skill_id_list.Length ; i++ )
		{
			user_skill_id_list[i] = -1 ;
		}
	}
}
