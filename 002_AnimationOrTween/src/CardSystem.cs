/*
 * Defines the sort modes for card lists, a display label for each mode, and one comparison method
 * per mode. The enmSortType value is meant as an index into both _sort_name_tbl and compareFunc,
 * so all three must stay in the same order. Each comparer returns 1, 0 or -1 from a stat
 * difference between two cards. The comparers for rarity and level fall back to the atk+def sum
 * when the main stat ties, and the skill comparers fall back to cs_level.
 */
using UnityEngine;

public class CardSystem : MonoBehaviour {
    /// <summary>
    /// The values run from 0 to 14 with no gaps, and they are used as array positions. A new mode
    /// needs a matching label and comparer at the same position.
    /// </summary>
    public enum enmSortType
    {
        Add = 0,
        Attack_High,
        Attack_Low,
        Deffense_High,
        Deffense_Low,
        Cost_High,
        Cost_Low,
        Rarity_High,
        Rarity_Low,
        Level_High,
        Level_Low,
        Param_High,
        Param_Low,
        Skill_High,
        Skill_Low,
        
    }
	
	// 属性ソートタイプ
	public enum enmSortElement
	{
		/// <summary>
		/// Element_None is -1, so it cannot be used as an array index. Element_All starts the real
		/// values at 0.
		/// </summary>
		Element_None = -1,
		Element_All,
		Element_A,
		Element_B,
		Element_C,
	}
	
	/// <summary>
	/// Holds one label per enmSortType value, 15 in all, in enum order.
	/// </summary>
	public static readonly string[] _sort_name_tbl = new string[]
	{	"追加された順",
		"ATK高い順",
        "ATK低い順",
        "DEF高い順",
        "DEF低い順",
        "CST高い順",
        "CST低い順",
        "レア度高い順",
        "レア度低い順",
        "レベル高い順",
        "レベル低い順",
        "総合値高い順",
		"総合値低い順",
		"スキルある順",
		"スキルない順"
	};
    
    /// <summary>
    /// Compares the atk+def sums. For example, a card with atk 50 and def 30 (sum 80) against one
    /// with sum 70 returns 1. The rarity, level and param High modes reuse this as their ranking or
    /// tie-break.
    /// </summary>
    private static int compareAttackDeffenseHigh(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( (left.atk + left.def) > (right.atk + right.def))
            return 1;
        if( (left.atk + left.def) == (right.atk + right.def) )
            return 0;

        return -1;
    }

    /// <summary>
    /// Mirrors the High version, returning 1 when left has the smaller atk+def sum, so the same
    /// sort call reverses the order.
    /// </summary>
    private static int compareAttackDeffenseLow(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( (left.atk + left.def) < (right.atk + right.def))
            return 1;
        if( (left.atk + left.def) == 
            (right.atk + right.def) )
            return 0;
        return -1;
    }

    /// <summary>
    /// Rarity decides first. Only on equal rarity does the atk+def comparison give the result, so
    /// this returns 0 only when both rarity and the sum match.
    /// </summary>
    private static int compareRarityHigh(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.rarity > right.rarity)
            return 1;
        if( left.rarity == right.rarity )
        {
            return compareAttackDeffenseHigh(left,right);
        }
        return -1;
    }

    /// <summary>
    /// Same as compareRarityHigh with the direction flipped, and ties fall back to the Low form of
    /// the atk+def comparison.
    /// </summary>
    private static int compareRarityLow(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.rarity < right.rarity)
            return 1;
        if( left.rarity == right.rarity )
        {
            return compareAttackDeffenseLow(left,right);
        }
        return -1;
    }

    private static int compareAttackHigh(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.atk > right.atk)
            return 1;
        if( left.atk == right.atk )
            return 0;

        return -1;
    }

    /// <summary>
    /// All the Low comparers return 1 where their High counterparts return -1. They do not negate
    /// the High method; the comparison is written out again.
    /// </summary>
    private static int compareAttackLow(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.atk < right.atk)
            return 1;
        if( left.atk == right.atk )
            return 0;

        return -1;
    }

    private static int compareDeffenseHigh(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.def > right.def)
            return 1;
        if( left.def == right.def )
            return 0;

        return -1;
    }

    private static int compareDeffenseLow(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.def < right.def)
            return 1;
        if( left.def == right.def )
            return 0;
        return -1;
    }


    private static int compareCostHigh(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.cost > right.cost)
            return 1;
        if( left.cost == right.cost)
            return 0;

        return -1;
    }

    private static int compareCostLow(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.cost < right.cost)
            return 1;
        if( left.cost == right.cost)
            return 0;

        return -1;
    }

    /// <summary>
    /// Level ties go on to the atk+def sum. For example, two level-10 cards with sums 90 and 80
    /// compare as 1.
    /// </summary>
    private static int compareLevelHigh(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.level > right.level)
            return 1;

        if( left.level == right.level )
            return compareAttackDeffenseHigh(left,right);

        return -1;
    }
    
    private static int compareLevelLow(pjkDeckDataCard left,pjkDeckDataCard right)
    {
        if( left.level < right.level)
            return 1;

        if( left.level == right.level )
            return compareAttackDeffenseLow(left,right);

        return -1;
    }
	
	/// <summary>
	/// Orders by user_card_id. This makes it follow the order cards were added only if the ids rise
	/// in that order.
	/// </summary>
	private static int compareAdd(pjkDeckDataCard left,pjkDeckDataCard right)
	{
		if( left.user_card_id > right.user_card_id )
			return 1;
		
		if( left.user_card_id == right.user_card_id )
			return 0;
		
		return -1;
	}
	
	/// <summary>
	/// Same as compareAttackDeffenseHigh, so the Param modes rank by the atk+def sum with no
	/// further tie-break.
	/// </summary>
	private static int compareParamHigh(pjkDeckDataCard left,pjkDeckDataCard right)
	{
		return compareAttackDeffenseHigh(left,right);
	}

	private static int compareParamLow(pjkDeckDataCard left,pjkDeckDataCard right)
	{
		return compareAttackDeffenseLow(left,right);
	}

	/// <summary>
	/// A card with a skill ranks above one without; when both have skills, cs_level decides. When
	/// neither has a skill the result is 0.
	/// </summary>
	private static int compareSkillHigh(pjkDeckDataCard left,pjkDeckDataCard right)
	{
		if(left.isSkill())
		{
			if(right.isSkill())
				return compareSkillLevelHigh(left,right);
			
			return 1;
		}
		
		if(!right.isSkill())
			return 0;
		
		return -1;
	}

	/// <summary>
	/// Reverses compareSkillHigh: a card with a skill returns -1 against one without, and two
	/// skilled cards compare by cs_level in the Low direction.
	/// </summary>
	private static int compareSkillLow(pjkDeckDataCard left,pjkDeckDataCard right)
	{
		if(left.isSkill())
		{
			if(right.isSkill())
				return compareSkillLevelLow(left,right);
			
			return -1;
		}
		
		if(!right.isSkill())
			return 0;
		
		return 1;
	}

	/// <summary>
	/// Compares only cs_level. It is reached only when both cards report isSkill().
	/// </summary>
	private static int compareSkillLevelHigh(pjkDeckDataCard left,pjkDeckDataCard right)
	{
        if( left.cs_level > right.cs_level)
            return 1;
        if( left.cs_level == right.cs_level )
            return 0;
        return -1;
	}

	private static int compareSkillLevelLow(pjkDeckDataCard left,pjkDeckDataCard right)
	{
        if( left.cs_level < right.cs_level)
            return 1;
        if( left.cs_level == right.cs_level )
            return 0;
        return -1;
	}
	
	/// <summary>
	/// Uses the same shape as Comparison&lt;pjkDeckDataCard&gt;: a negative, zero or positive
	/// result for two cards.
	/// </summary>
	public delegate int compareCardDelegate(pjkDeckDataCard left,pjkDeckDataCard right);
	
	/// <summary>
	/// Holds 15 entries in enmSortType order, so compareFunc[(int)enmSortType.Cost_Low] is
	/// compareCostLow. Reordering this array or the enum changes which comparer a sort mode picks.
	/// </summary>
	public static compareCardDelegate[] compareFunc = new compareCardDelegate[]
	{
		compareAdd,
		compareAttackHigh,
		compareAttackLow,
		compareDeffenseHigh,
		compareDeffenseLow,
		compareCostHigh,
		compareCostLow,
		compareRarityHigh,
		compareRarityLow,
		compareLevelHigh,
		compareLevelLow,
		compareParamHigh,
		compareParamLow,
		compareSkillHigh,
		compareSkillLow
	};
}
