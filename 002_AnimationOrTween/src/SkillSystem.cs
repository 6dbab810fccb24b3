/*
 * Provides comparison functions for ordering skill cards, exposed through compareFunc so a caller
 * can pick one by casting an enmSortType value to an index. Add is 0, Rarity_High 1 and Rarity_Low
 * 2, matching the array order. The rarity comparisons fall back on the sum of effect_value1 and
 * effect_value2 when rarities tie.
 */
using UnityEngine;


//----------------------------------------------------------------------
// スキルの管理クラス
//----------------------------------------------------------------------
public class SkillSystem : MonoBehaviour
{
	
	public enum enmSortElement
	{
		Element_None = 0,
		Element_Attack,
		Element_Defence,
		Element_Critical,
	}
	public enum enmSortType
	{
		Add = 0,
		Rarity_High,
		Rarity_Low,
	}
	public delegate int compareCardDelegate(pjkDeckDataSkill left, pjkDeckDataSkill right);
	
	
	/// <summary>
	/// Entry order must follow enmSortType; adding a sort type without a delegate at the same
	/// position shifts every later index.
	/// </summary>
	public static compareCardDelegate[] compareFunc = 
	{
		new compareCardDelegate(SkillSystem.compareAdd),
		new compareCardDelegate(SkillSystem.compareRarityHigh),
		new compareCardDelegate(SkillSystem.compareRarityLow)
	};	
	
	/// <summary>
	/// Returns 1 when left has the larger user_skill_id, so List.Sort with it orders cards by
	/// ascending id.
	/// </summary>
	private static int compareAdd(pjkDeckDataSkill left, pjkDeckDataSkill right)
	{
		if (left.user_skill_id > right.user_skill_id) { return 1; }
		if (left.user_skill_id == right.user_skill_id) { return 0; }
		return -1;
	}		
	
	private static int compareAttackDeffenseHigh(pjkDeckDataSkill left, pjkDeckDataSkill right)
	{
		// Compares summed effect values: left 30+20 = 50 against right 40+5 = 45 returns 1.
		if (left.effect_value1 + left.effect_value2 > right.effect_value1 + right.effect_value2) { return 1; }
		if (left.effect_value1 + left.effect_value2 == right.effect_value1 + right.effect_value2) { return 0; }
		return -1;
	}	
	private static int compareAttackDeffenseLow(pjkDeckDataSkill left, pjkDeckDataSkill right)
	{
		// Signs are inverted from the High version, so the larger sum returns -1 and sorts first.
		if (left.effect_value1 + left.effect_value2 < right.effect_value1 + right.effect_value2) { return 1; }
		if (left.effect_value1 + left.effect_value2 == right.effect_value1 + right.effect_value2) { return 0; }
		return -1;
	}	

	
	
	private static int compareRarityHigh(pjkDeckDataSkill left, pjkDeckDataSkill right)
	{
		// A larger left rarity returns 1, so under List.Sort larger rarity goes later; equal
		// rarity defers to the effect-value sum in the same direction.
		if (left.rarity > right.rarity) { return 1; }
		if (left.rarity == right.rarity) { return compareAttackDeffenseHigh( left, right); }
		return -1;
	}	
	private static int compareRarityLow(pjkDeckDataSkill left, pjkDeckDataSkill right)
	{
		// Reversed direction: a smaller left rarity returns 1, so larger rarity sorts first, with
		// ties broken by the reversed effect-value sum.
		if (left.rarity < right.rarity) { return 1; }
		if (left.rarity == right.rarity) { return compareAttackDeffenseLow( left, right); }
		return -1;
	}	
	
}
