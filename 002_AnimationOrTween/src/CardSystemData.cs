/*
 * Holds the player's owned-info record (leader card id, money, total cost) in one static slot that
 * all callers share. setOwnInfo stores a separate copy, and the checks report false until it has
 * been called.
 */
using UnityEngine;

[System.Serializable]
public class CardSystemOwnInfo
{
    public int leader_user_card_id;
    public int money;
    public int total_cost;
	
	public CardSystemOwnInfo()
	{
		// A value of -1 means no leader card is set. isLeaderCard and checkLeaderCard both depend
		// on this.
		leader_user_card_id = -1;
		money = 0;
		total_cost = 0;
	}
	
	// リーダーカードかどうかを教える
	public bool isLeaderCard()
	{
		// Returns true whenever any id other than -1 is stored, whatever card that id refers to.
		return leader_user_card_id==-1 ? false : true;
	}
	
	public void copy(CardSystemOwnInfo _info)
	{
		leader_user_card_id = _info.leader_user_card_id;
		money = _info.money;
		total_cost = _info.total_cost;
	}
}

public class CardSystemData {
    public static CardSystemOwnInfo own_info = null;

    public static void setOwnInfo(CardSystemOwnInfo _info)
    {
		// Builds a new object and copies the int fields into it, so later changes to _info do not
		// reach the stored record.
		own_info = new CardSystemOwnInfo();
		own_info.copy(_info);
    }

    public static bool isLoadOwnInfo()
    {
        return (own_info == null) ? false : true;
    }

    public static CardSystemOwnInfo getOwnInfo()
    {
        return own_info;
    }
	
	/// <summary>
	/// Returns false before setOwnInfo has run, and also when no is not the stored leader id.
	/// </summary>
	public static bool checkLeaderCard(int no)
	{
		if(own_info!=null)
		{
			if(own_info.leader_user_card_id == no)
				return true;
		}
		
		return false;
	}
}
