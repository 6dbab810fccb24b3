/*
 * A flat, serializable record of one card. copy overwrites every field from another card and gives
 * the copy its own slot_info array and objects, so its slot levels can change without touching the
 * source. The thumbnail texture stays shared between the two cards. Each type check compares
 * card_type with one of the private constants 1 to 7, so at most one check is true, and none is
 * true for any other value.
 */
using UnityEngine;

/// <summary>
/// カード1枚分のデータ。JSONcard_info から値を受け取り、デッキ・強化・売却・ガチャの各画面で
/// copy して使い回す。
/// </summary>
[System.Serializable]
public class pjkDeckDataCard
{
	// card_type の値
	private const int	CARD_TYPE_CHARA					= 1 ;	// キャラ(隊員)
	private const int	CARD_TYPE_MATERIAL				= 2 ;	// 素材
	private const int	CARD_TYPE_METALGEAR				= 3 ;	// メタルギア
	private const int	CARD_TYPE_MATERIAL_METALGEAR	= 4 ;	// メカ素材
	private const int	CARD_TYPE_SELL					= 5 ;	// 売却用
	private const int	CARD_TYPE_EVOLUTION				= 6 ;	// 進化素材
	private const int	CARD_TYPE_EVOLUTION_METALGEAR	= 7 ;	// メカ進化素材

	// スキルスロットの開放情報
	[System.Serializable]
	public class slot_info
	{
		/// <summary>
		/// getEmptySkillSlotNum counts a slot as usable only when this value is not -1 and the
		/// card's level has reached it.
		/// </summary>
		public int	opened_level ;		// 開放レベル(-1 は使用不可)
	}

	/// <summary>
	/// This stays -1 until a value is copied or read in.
	/// </summary>
	public int		user_card_id = -1 ;
	public int		card_id ;
	public int		card_type ;
	public string	name ;
	public string	description ;
	public string	image ;
	public int		image_ver = -1 ;
	public string	l_image ;
	public int		l_image_ver = -1 ;
	public int		level ;
	public int		max_level ;
	public int		rarity ;
	public string	rarity_str ;
	public int		element ;
	public string	element_str ;
	public int		cost ;
	public int		atk ;
	public int		def ;
	public int		hp ;
	public int		max_hp ;
	public int		total_exp ;
	public int		exp ;
	public int		next_exp ;
	public int		series_no ;
	public string	series_img ;
	public int		series_img_ver = -1 ;
	public int		price ;
	public int		f_price ;		// 強化素材にした時の価格
	public float	f_rate ;		// 強化費用の率(百分率)
	// コスチュームスキル
	public int		cs_id ;
	public string	cs_name ;
	public string	cs_description ;
	public int		cs_level ;
	public int		cs_max_level ;
	public int		cs_total_exp ;
	public int		cs_exp ;
	public int		cs_next_exp ;
	public int		cs_type ;
	public int		cs_value ;
	public int		cs_area ;
	public int		evolution_level ;
	public int		is_new ;
	public int		max_slot_count ;
	public slot_info[]	slot_info_list ;

	// クライアント側の情報
	public bool		check_flag ;	// リストで選択中
	public bool		auto_flag ;		// オートデッキに入っている
	public int		data_no ;		// pjkDeckSystemData のカードリスト内の番号
	public Texture2D	_thumbTex ;	// サムネイル

	public pjkDeckDataCard()
	{
	}

	// 全項目をコピーする(リストの並べ替えにも使うので選択状態も含む)
	public void copy( pjkDeckDataCard src )
	{
		// A null source leaves every field as it was.
		if( src == null )
		{
			return ;
		}

		user_card_id	= src.user_card_id ;
		card_id			= src.card_id ;
		card_type		= src.card_type ;
		name			= src.name ;
		description		= src.description ;
		image			= src.image ;
		image_ver		= src.image_ver ;
		l_image			= src.l_image ;
		l_image_ver		= src.l_image_ver ;
		level			= src.level ;
		max_level		= src.max_level ;
		rarity			= src.rarity ;
		rarity_str		= src.rarity_str ;
		element			= src.element ;
		element_str		= src.element_str ;
		cost			= src.cost ;
		atk				= src.atk ;
		def				= src.def ;
		hp				= src.hp ;
		max_hp			= src.max_hp ;
		total_exp		= src.total_exp ;
		exp				= src.exp ;
		next_exp		= src.next_exp ;
		series_no		= src.series_no ;
		series_img		= src.series_img ;
		series_img_ver	= src.series_img_ver ;
		price			= src.price ;
		f_price			= src.f_price ;
		f_rate			= src.f_rate ;
		cs_id			= src.cs_id ;
		cs_name			= src.cs_name ;
		cs_description	= src.cs_description ;
		cs_level		= src.cs_level ;
		cs_max_level	= src.cs_max_level ;
		cs_total_exp	= src.cs_total_exp ;
		cs_exp			= src.cs_exp ;
		cs_next_exp		= src.cs_next_exp ;
		cs_type			= src.cs_type ;
		cs_value		= src.cs_value ;
		cs_area			= src.cs_area ;
		evolution_level	= src.evolution_level ;
		is_new			= src.is_new ;
		max_slot_count	= src.max_slot_count ;

		// スロット情報は別の配列として持つ
		slot_info_list = null ;
		if( src.slot_info_list != null )
		{
			slot_info_list = new slot_info[ src.slot_info_list.Length ] ;
			for( int i = 0 ; i < src.slot_info_list.Length ; i++ )
			{
				// Null entries stay null in the copy.
				if( src.slot_info_list[i] == null )
				{
					continue ;
				}
				slot_info_list[i] = new slot_info() ;
				slot_info_list[i].opened_level = src.slot_info_list[i].opened_level ;
			}
		}

		// Because the client flags travel with the data, swapping two records while reordering a
		// list moves their selection with them.
		check_flag		= src.check_flag ;
		auto_flag		= src.auto_flag ;
		data_no			= src.data_no ;
		// Only the reference is copied, so both cards point at the same texture.
		_thumbTex		= src._thumbTex ;
	}

	// キャラカード
	public bool isChara()
	{
		// Only CARD_TYPE_CHARA matches. The material, sell and evolution types each have their own
		// check.
		return	card_type == CARD_TYPE_CHARA ;
	}
	// メタルギアカード
	public bool isMetalGear()
	{
		return	card_type == CARD_TYPE_METALGEAR ;
	}
	// 素材カード
	public bool isMaterialNormal()
	{
		return	card_type == CARD_TYPE_MATERIAL ;
	}
	// メカ素材カード
	public bool isMaterialMetalGear()
	{
		return	card_type == CARD_TYPE_MATERIAL_METALGEAR ;
	}
	// 売却用カード
	public bool isSell()
	{
		return	card_type == CARD_TYPE_SELL ;
	}
	// 進化素材カード(キャラ用)
	public bool IsEvolutionMaterial()
	{
		return	card_type == CARD_TYPE_EVOLUTION ;
	}
	// 進化素材カード(メタルギア用)
	public bool IsEvolutionMaterialMetalGear()
	{
		return	card_type == CARD_TYPE_EVOLUTION_METALGEAR ;
	}

	// スキルを持っているか(cs_type が 0 以外ならスキルあり、pjkDeckSystem のソートと同じ判定)
	public bool isSkill()
	{
		// Any non-zero cs_type, including a negative one, counts as having a skill.
		return	cs_type != 0 ;
	}

	// NEWマーク(0 以外なら新規)
	public int IsNew()
	{
		// Returns the raw flag value rather than a bool.
		return	is_new ;
	}

	// レアリティアイコンのスプライト名。レアリティが無ければ空文字
	public string getRankImageName()
	{
		if( rarity <= 0 )
		{
			return	string.Empty ;
		}
		// D2 pads the number to two digits: rarity 3 gives 00_rank_03, 12 gives 00_rank_12, and
		// 123 stays three digits as 00_rank_123.
		return	"00_rank_" + rarity.ToString( "D2" ) ;
	}
}
