/*
 * After the scene loads, builds a pjkDeckDataDeck with exactly nine card ids and four skill ids,
 * copying at most that many from the parsed lists; getDeckDataDeck returns it.
 */
using System;

[Serializable]
public class JSONdeck_info : JSONbase
{
	public string name;

	public int[] user_card_id_list = new int[9];

	public int[] user_skill_id_list = new int[4];

	public int use_jalsato_audit;

	private pjkDeckDataDeck deck_data;

	public override void onPostLoadScene()
	{
		deck_data = new pjkDeckDataDeck();
		// use_jalsato_audit is always reset to 0, whatever the server sent.
		use_jalsato_audit = 0;
		deck_data.name = name;
		deck_data.user_card_id_list = new int[9];
		if (user_card_id_list != null)
		{
			// Shorter lists leave the rest at 0 and longer ones are cut at nine; a list of 7 gives
			// 7 ids and two zeros.
			for (int i = 0; i < user_card_id_list.Length; i++)
			{
				if (i < 9)
				{
					deck_data.user_card_id_list[i] = user_card_id_list[i];
					continue;
				}
				break;
			}
		}
		else
		{
			// Every slot is -1 only when the list is null; an absent key keeps the field's default
			// array of zeros.
			for (int j = 0; j < 9; j++)
			{
				if (j < 9)
				{
					deck_data.user_card_id_list[j] = -1;
					continue;
				}
				break;
			}
		}
		deck_data.user_skill_id_list = new int[4];
		if (user_skill_id_list != null)
		{
			for (int k = 0; k < user_skill_id_list.Length; k++)
			{
				if (k < 4)
				{
					deck_data.user_skill_id_list[k] = user_skill_id_list[k];
					continue;
				}
				break;
			}
			return;
		}
		for (int l = 0; l < 4; l++)
		{
			if (l < 4)
			{
				deck_data.user_skill_id_list[l] = -1;
				continue;
			}
			break;
		}
	}

	public pjkDeckDataDeck getDeckDataDeck()
	{
		return deck_data;
	}
}
