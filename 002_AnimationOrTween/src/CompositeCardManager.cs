/*
 * Builds and holds, in static lists, the card views that the compositing screens use, all derived
 * from the card and deck data in pjkDeckSystemData. setLeaderCardData scans the decks and the
 * owned cards once and fills the owned, sell-candidate and base-candidate lists. setSelectCardList
 * and setEvolutionSelectCardList then filter the sell-candidate list against a chosen base card.
 * Both filters first rebuild the owned lists when initOwnList is false, using the stored leader
 * id. The getters hand out entries by index, and the check-flag methods mark or clear selection
 * state on those entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompositeCardManager : MonoBehaviour
{

    /// <summary>
    /// Every non-null card except the one whose user_card_id equals the leader id, each as a new
    /// object filled by copy(); setLeaderCardData rebuilds it.
    /// </summary>
    private static List<pjkDeckDataCard> _own_list = new List<pjkDeckDataCard>();
    /// <summary>
    /// Cards that may serve as a composite base: every card that is not of a normal-material,
    /// mech-material, sell or evolution-material kind. The leader is included.
    /// </summary>
    private static List<pjkDeckDataCard> _base_card_list = new List<pjkDeckDataCard>();
    private static List<pjkDeckDataCard> _select_card_list = new List<pjkDeckDataCard>();
    /// <summary>
    /// Cards that are neither the leader nor in any deck after the first; both selection filters
    /// start from this list.
    /// </summary>
    private static List<pjkDeckDataCard> _sell_card_list = new List<pjkDeckDataCard>();
    private static List<pjkDeckDataCard> _evolution_select_card_list = new List<pjkDeckDataCard>();
 
    // 自分情報
    // リーダーのカードIDを覚えておくクラス外変数
    // これを使って所持しているカードのリストをつくる
    private static int _leader_id = -1;
    /// <summary>
    /// Becomes true only after setLeaderCardData has finished a full build; the filter methods
    /// check it to decide whether to rebuild first.
    /// </summary>
    private static bool initOwnList = false;

    void Start()
    {
	
    }

    void Update()
    {
	
    }

    /// <summary>
    /// Stays false until pjkDeckSystemData had both its card list and its deck list when
    /// setLeaderCardData ran.
    /// </summary>
    public static bool isLoadCard()
    {
	    return initOwnList;
    }

    public static void Clear()
    {
        // Empties every list and forgets the leader, so a later on-demand rebuild uses id -1 and
        // treats every card whose user_card_id is not -1 as a non-leader.
        _own_list = new List<pjkDeckDataCard>();
        _base_card_list = new List<pjkDeckDataCard>();
        _select_card_list = new List<pjkDeckDataCard>();
        _sell_card_list = new List<pjkDeckDataCard>();
        _evolution_select_card_list = new List<pjkDeckDataCard>();
        _leader_id = -1;
        initOwnList = false;
    }

    // リーダーのカードIDを覚え込ませて、所持カードの各リストを作る
    public static void setLeaderCardData(int id)
    {
        _leader_id = id;
        // The flag is cleared before the readiness check. If the data is not ready, the lists keep
        // their old contents but isLoadCard reports false.
        initOwnList = false;
        if (pjkDeckSystemData.isCardList() && pjkDeckSystemData.isDeckList())
        {
            // 先頭デッキのカードIDをリスト化
            List<int> lead_deck_card_id_list = new List<int>();
            List<int> other_deck_card_id_list = new List<int>();
            // Each deck has nine slots, and a negative id marks an empty slot. Ids from deck 0 are
            // kept with repeats; ids from later decks are collected once each.
            for (int deck_no = 0; deck_no < pjkDeckSystemData._gDeckDataCount; deck_no++)
            {
                pjkDeckDataDeck data_deck = pjkDeckSystemData.getDeckData(deck_no);
                if (data_deck != null)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        int card_id = data_deck.user_card_id_list[i];
                        if (card_id >= 0)
                        {
                            if (deck_no == 0)
                            {
                                lead_deck_card_id_list.Add(card_id);
                            }
                            else
                            {
                                if (other_deck_card_id_list.Contains(card_id) == false)
                                {
								    other_deck_card_id_list.Add(card_id);
							    }
                            }
                        }
                    }
                }
            }

            // All five lists restart empty; the two select lists are refilled only by the filter
            // methods below.
            _own_list = new List<pjkDeckDataCard>();
            _base_card_list = new List<pjkDeckDataCard>();
            _sell_card_list = new List<pjkDeckDataCard>();
            _select_card_list = new List<pjkDeckDataCard>();
            _evolution_select_card_list = new List<pjkDeckDataCard>();

            int max = pjkDeckSystemData.getCardNum();
            for (int i = 0; i < max; ++i)
            {
                pjkDeckDataCard data = pjkDeckSystemData.getCardDataFromNo(i);
                if (data == null) continue;
                // These writes go into the shared source card, not a copy: its index in the system
                // data and whether it sits in the first deck.
                data.data_no = i;
                //先頭デッキに入っていたらtrue
                if (lead_deck_card_id_list.Count > 0)
                {
                    data.auto_flag = lead_deck_card_id_list.Contains(data.user_card_id);
                }
                // リーダーは他DATAListから消し込む
                if (_leader_id != data.user_card_id)
                {
                    pjkDeckDataCard own_data = new pjkDeckDataCard();
                    own_data.copy(data);
                    _own_list.Add(own_data);

                    // 隊員にも入れてないカードは売りDATAListに
                    if (other_deck_card_id_list.Contains(data.user_card_id) == false)
                    {

                        pjkDeckDataCard sell_data = new pjkDeckDataCard();
                        sell_data.copy(data);
                        _sell_card_list.Add(sell_data);
                    }
                }

                // ベースDATAListに登録
                if (!data.isMaterialNormal() && !data.isMaterialMetalGear() && !data.isSell() && !data.IsEvolutionMaterial() && !data.IsEvolutionMaterialMetalGear())
                {
                    pjkDeckDataCard base_data = new pjkDeckDataCard();
                    base_data.copy(data);
                    _base_card_list.Add(base_data);
                }
            }

            initOwnList = true;
        }
       
    }

/// <summary>
/// 選択リスト作成
/// </summary>
/// <param name="base_data"></param>
    public static void setSelectCardList(pjkDeckDataCard base_data)
    {
        // Tries to build the owned lists on demand. If the deck data is still missing, the filter
        // runs over whatever sell list is already present.
        if (initOwnList == false)
        {
            setLeaderCardData(_leader_id);
        }
        _select_card_list.Clear();
        int max = _sell_card_list.Count;

        bool lv_flag = false;
        bool cs_flag = false;
        // Only skill cards get the cap restrictions: lv_flag is set when level has reached
        // max_level, and cs_flag when cs_level has reached cs_max_level.
        if (base_data.isSkill())
        {
            if (base_data.level >= base_data.max_level)
            {
                lv_flag = true;
            }
            if (base_data.cs_level >= base_data.cs_max_level)
            {
                cs_flag = true;
            }
        }

        for (int i = 0; i < max; ++i)
        {
            pjkDeckDataCard data = _sell_card_list[i];
            if (data == null) continue;
            if (data.user_card_id == base_data.user_card_id) continue;

            // skillのLvが最大なら キャラ、またはボーナスに制限
            if (lv_flag)
            {
                // With the level capped, character and mech cards pass only if they share the
                // base's cs_id, normal materials pass only if their hp is 2, and sell cards never
                // pass.
                if ((data.isChara() || data.isMetalGear())
                && base_data.cs_id != data.cs_id) continue;
                if (data.isMaterialNormal() && data.hp != 2) continue;
                if (data.isSell()) continue;
            }
            // コスチュームLvがMAXならボーナスは除外
            if (cs_flag && data.isMaterialNormal() && data.hp == 2) continue;

            // Any base that is not a character is handled as mech here, so only mech and
            // mech-material cards can pass for it.
            if (base_data.isChara())
            {
                // キャラベースなら、キャラ、素材、売却用カードを表示
                if (data.isChara() || data.isMaterialNormal() || data.isSell())
                {
                    pjkDeckDataCard select_data = new pjkDeckDataCard();
                    select_data.copy(data);
                    _select_card_list.Add(select_data);
                }
            }
            else
            {
                // メカベースなら、メカ、メカ素材を表示
                if (data.isMetalGear() || data.isMaterialMetalGear())
                {
                    pjkDeckDataCard select_data = new pjkDeckDataCard();
                    select_data.copy(data);
                    _select_card_list.Add(select_data);
                }
            }
        }
    }

/// <summary>
/// ベースに対しての、進化素材に選べるカードリスト
/// </summary>
    public static void setEvolutionSelectCardList(pjkDeckDataCard base_data)
    {
        if(initOwnList == false)
        {
		    setLeaderCardData(_leader_id);
	    }
        _evolution_select_card_list.Clear();
        // Drawn from the sell list, so the leader and cards in later decks never appear. An entry
        // passes unless a check below rejects it, so normal materials also pass.
        foreach (pjkDeckDataCard data in _sell_card_list)
        {
            // nullなので絶対次の処理を実行してはならない
            if (data == null) continue;

            // 選ばれたベースは弾け
            if (data.user_card_id == base_data.user_card_id) continue;

            // キャラ、もしくはメカで、かつカードIDが同じで無い物は排除
            if ((data.isChara() || data.isMetalGear()) && data.card_id != base_data.card_id)
                continue;
            // 「進化素材」はキャラにしか入れられないよ
            if (data.IsEvolutionMaterial() && base_data.isChara() == false) continue;
            if (data.IsEvolutionMaterialMetalGear() && base_data.isMetalGear() == false) continue;

            // Only cards at evolution_level 1 or below are offered; for example, a same-card_id
            // copy at level 2 is dropped.
            if(data.evolution_level > 1)
            {
                continue;
            }

            pjkDeckDataCard select_data = new pjkDeckDataCard();
            select_data.copy(data);
            _evolution_select_card_list.Add(select_data);
        }
    }
    /// <summary>
    /// This getter and the ones below return null for a negative or out-of-range index instead of
    /// throwing. They return the list's own entry, so edits to it, such as check_flag, stay in that
    /// list.
    /// </summary>
    public static pjkDeckDataCard getOwnCardDataFromNo(int no)
    {
        if (no < 0) return null;
        if (_own_list == null) return null;
        if (no >= _own_list.Count) return null;

        return _own_list[no];
    }
    public static pjkDeckDataCard getBaseCardDataFromNo(int no)
    {
        if (no < 0) return null;
        if (_base_card_list == null) return null;
        if (no >= _base_card_list.Count) return null;

        return _base_card_list[no];
    }
    public static pjkDeckDataCard getSelectCardDataFromNo(int no)
    {
        if (no < 0) return null;
        if (_select_card_list == null) return null;
        if (no >= _select_card_list.Count) return null;

        return _select_card_list[no];
    }
    public static pjkDeckDataCard getSellCardDataFromNo(int no)
    {
        if (no < 0) return null;
        if (_sell_card_list == null) return null;
        if (no >= _sell_card_list.Count) return null;

        return _sell_card_list[no];
    }
    public static pjkDeckDataCard getEvolutionSelectCardDataFromNo(int no)
    {
        if (no < 0) return null;
        if (_evolution_select_card_list == null) return null;
        if (no >= _evolution_select_card_list.Count) return null;

        return _evolution_select_card_list[no];
    }

    /// <summary>
    /// These counts return 0 for a null list and are the bound to use with the matching
    /// get...FromNo getter.
    /// </summary>
    public static int getOwnCardNum()
    {
        if (_own_list == null) return 0;
        return _own_list.Count;
    }
	public static int getBaseCardNum()
	{
        if (_base_card_list == null) return 0;
        return _base_card_list.Count;
    }
    public static int getSelectCardNum()
    {
        if (_select_card_list == null) return 0;
        return _select_card_list.Count;
    }
    public static int getSellCardNum ()
    {
        if (_sell_card_list == null) return 0;
        return _sell_card_list.Count;
    }
    public static int getEvolutionSelectCardNum()
    {
        if (_evolution_select_card_list == null) return 0;
        return _evolution_select_card_list.Count;
    }

    /// <summary>
    /// Resets check_flag on the source cards in pjkDeckSystemData and on the entries of the owned,
    /// select, base and sell lists. The list entries are separate objects from the source cards, so
    /// each has to be cleared on its own.
    /// </summary>
    public static void clearCheckFlag()
    {
        int max = pjkDeckSystemData.getCardNum();
        for (int i = 0; i < max; ++i)
        {
            pjkDeckDataCard data = pjkDeckSystemData.getCardDataFromNo(i);
            if (data == null) continue;
            data.check_flag = false;
        }
        foreach (pjkDeckDataCard data in _own_list)
        {
            if (data == null) continue;
            data.check_flag = false;
        }
        foreach (pjkDeckDataCard data in _select_card_list)
        {
            if (data == null) continue;
            data.check_flag = false;
        }
        foreach (pjkDeckDataCard data in _base_card_list)
        {
            if (data == null) continue;
            data.check_flag = false;
        }
        foreach (pjkDeckDataCard data in _sell_card_list)
        {
            if (data == null) continue;
            data.check_flag = false;
        }
    }
    /// <summary>
    /// Sets the flag on every sell-list entry with that user_card_id; an absent id changes nothing.
    /// </summary>
    public static void setSellCheckFlag(int user_id, bool flag)
    {
        foreach (pjkDeckDataCard data in _sell_card_list)
        {
            if (data == null) continue;
            if (data.user_card_id == user_id)
            {
                data.check_flag = flag;
            }
        }
    }
    public static void setSelectCheckFlag(int user_id, bool flag)
    {
        foreach (pjkDeckDataCard data in _select_card_list)
        {
            if (data == null) continue;
            if (data.user_card_id == user_id)
            {
                data.check_flag = flag;
            }
        }
    }
    public static void setEvolutionSelectCheckFlag(int user_id, bool flag)
    {
        foreach (pjkDeckDataCard data in _evolution_select_card_list)
        {
            if (data == null) continue;
            if (data.user_card_id == user_id)
            {
                data.check_flag = flag;
            }
        }
    }

    /// <summary>
    /// Clears check_flag on the select list alone, leaving the other lists and the source cards
    /// untouched.
    /// </summary>
    public static void resetSelectCheckFlag()
    {
        foreach (pjkDeckDataCard data in _select_card_list)
        {
            if (data == null)
            {
                continue;
            }
            else
            {
                data.check_flag = false;
            }
        }
    }     
}
