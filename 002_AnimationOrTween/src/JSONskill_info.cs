/*
 * Holds one skill's fields from the response and, after a scene loads, copies them into a new
 * pjkDeckDataSkill that getDeckDataSkill returns.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONskill_info : JSONbase {

	public int		max_level;
	public int		user_skill_id;
	public int		skill_id;
	public string	name;
	public string	description;
	public int		rarity;
	public int		effect_param1;
	public int		effect_unit1;
	public int		effect_value1;
	public int		effect_param2;
	public int		effect_unit2;
	public int		effect_value2;
	public int		price;

	private pjkDeckDataSkill	data_skill;
	
	public JSONskill_info() {
	}

	public override void onPostLoadScene()
	{
		// A new object is made on each call, so a repeated post-load replaces the earlier one
		// instead of changing it.
		data_skill = new pjkDeckDataSkill();

		data_skill.max_level		= max_level;
		data_skill.user_skill_id	= user_skill_id;
		data_skill.skill_id			= skill_id;
		data_skill.name				= name;
		data_skill.description		= description;
		data_skill.rarity			= rarity;
		data_skill.effect_param1	= effect_param1;
		data_skill.effect_unit1		= effect_unit1;
		data_skill.effect_value1	= effect_value1;
		data_skill.effect_param2	= effect_param2;
		data_skill.effect_unit2		= effect_unit2;
		data_skill.effect_value2	= effect_value2;
		data_skill.price			= price;
    }

	/// <summary>
	/// Returns null until onPostLoadScene has run.
	/// </summary>
	public pjkDeckDataSkill getDeckDataSkill()
	{
		return data_skill;
	}
}
