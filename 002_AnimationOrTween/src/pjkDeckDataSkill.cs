/// <summary>
/// スキル(スキルチップ)1つ分のデータ。JSONskill_info から値を受け取る。
/// </summary>
[System.Serializable]
public class pjkDeckDataSkill
{
	public int		max_level ;
	/// <summary>
	/// Starts at -1, the same empty marker that pjkDeckDataDeck uses in its skill slots.
	/// </summary>
	public int		user_skill_id = -1 ;
	public int		skill_id ;
	public string	name ;
	public string	description ;
	public int		rarity ;
	public int		effect_param1 ;
	public int		effect_unit1 ;
	public int		effect_value1 ;
	public int		effect_param2 ;
	public int		effect_unit2 ;
	public int		effect_value2 ;
	public int		price ;

	// クライアント側の情報
	public bool		check_flag ;	// リストで選択中

	public pjkDeckDataSkill()
	{
	}

	// 全項目をコピーする
	public void copy( pjkDeckDataSkill src )
	{
		// A null source leaves every field as it was.
		if( src == null )
		{
			return ;
		}

		// Every field is a value or a string, so the copy shares nothing that can be changed
		// through the source.
		max_level		= src.max_level ;
		user_skill_id	= src.user_skill_id ;
		skill_id		= src.skill_id ;
		name			= src.name ;
		description		= src.description ;
		rarity			= src.rarity ;
		effect_param1	= src.effect_param1 ;
		effect_unit1	= src.effect_unit1 ;
		effect_value1	= src.effect_value1 ;
		effect_param2	= src.effect_param2 ;
		effect_unit2	= src.effect_unit2 ;
		effect_value2	= src.effect_value2 ;
		price			= src.price ;
		// The list selection is copied along with the server data.
		check_flag		= src.check_flag ;
	}
}
