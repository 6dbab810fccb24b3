/*
 * Keeps the state of one compositing session in static fields: the chosen base card, up to ten
 * cards picked as material, the player's money and sell totals, and ids queued for automatic
 * selection. Setting base_card copies the card in and has CompositeCardManager rebuild the
 * candidate lists for it. Auto selection runs in two steps: setAutoSelectCard stores a base id and
 * a material id, and setSelectedBeseCard and setSelectedSellCard later apply and reset them. The
 * remaining static helpers find scene objects by name, including hidden ones tracked by
 * SceneRootInfo, toggle and animate them, set label text and colour, and compute costs and error
 * types.
 */
using UnityEngine;
using System.Collections.Generic;

// カード合成マネージャー
//  各画面では、ここを通じカードの合成状況を保管・やり取りをする
public class CompositeManager : MonoBehaviour
{
    /// <summary>
    /// setErrorWindow passes each value's number as an offset to the ErrText object, so the number
    /// selects the entry shown.
    /// </summary>
    public enum enmErrorType
    {
        err_none = 0,       // 異常なし
        err_money = 1,      // 所持金不足
        err_lv = 2,         // Lv上限未達
        err_lv_skill = 3,   // Lv上限+限界突破上限未達
        err_num = 4,        // 選択数の上限オーバー
        err_select_none = 5,// 合成リストが無い
    }

    // 合成位置のトップページに戻る処理にする場合
    public static bool _reset_composite_top = false;

    // リザルトシーンから「通常」で戻ったよフラグ
    // "back_no"通常 / 自動部隊編成
    //  が OnNetworkScene() にてリセットされる時
    //  に成立し、CompositeTopScene.cs にて参照・リセットされる
    public static bool _result_back_no = false;

    // ベースのカードを選択したかフラグ
    private static bool _select_besecard = false;
    /// <summary>
    /// A single instance is reused for every base. The setter copies into it, so the object
    /// returned by base_card keeps its identity while its contents change.
    /// </summary>
    private static pjkDeckDataCard _base_card_data = new pjkDeckDataCard();

    // 合成に選んだカードのリスト
    private static List<pjkDeckDataCard> _select_list = new List<pjkDeckDataCard>();

    // 選択に制限を掛ける
    private static readonly int _select_card_max = 10;

    /// <summary>
    /// Stays at -1 until setMoney is called. checkErrorMoney compares against it, so before that
    /// call even a cost of 0 counts as too much.
    /// </summary>
    private static int _money = -1;

    // 売却選択フラグ
    private static int _sell_num = 0;
    /// <summary>
    /// Only stored by setSellValue and read back by the getters; nothing in this class computes
    /// these values.
    /// </summary>
    private static int _sell_money = 0;

    private static bool _selected_auto = false;

    //ベース選択フラグ

    private static int _selected_card_id = -1;
    //合成選択フラグ
    private static int _sell_selected_card_id = -1;
    //合成選択チェックリスト
    private static List<pjkDeckDataCard> _select_check_list = new List<pjkDeckDataCard>();


    /// <summary>
    /// The getter returns null until a base has been set since the last Clear. The setter throws on
    /// a null value. Assigning a card with the current user_card_id only marks a base as chosen and
    /// skips the list rebuild.
    /// </summary>
    public static pjkDeckDataCard base_card
    {
        get
        {
            if (_select_besecard)
            {
                return _base_card_data;
            }
            return null;
        }
        set
        {
            _select_besecard = true;
            if (_base_card_data.user_card_id == value.user_card_id)
                return;

            // タスク #13099【合成画面】リストを素材に切り替えると素材が消せない。
            // 素材をベースに入れられるため、選択解除したときに素材の check_flg を解除する
            // 素材をベースに入れた時は選択リストを消して新しく作り直す
            if (_base_card_data.isChara() != value.isChara())
            {
                // Switching between a character base and a non-character base drops the picked
                // materials, because setSelectCardList allows different material kinds for each.
                _select_list.Clear();
            }

            _base_card_data.copy(value);

            // 合成に利用するカードリスト
            // 従来通りベースに入ってるカード合成リストを作る
            CompositeCardManager.setSelectCardList(_base_card_data);
		    // 進化合成に利用できるカードリスト
            CompositeCardManager.setEvolutionSelectCardList(_base_card_data);
        }
    }

    /// <summary>
    /// Pending base id for auto selection; setSelectedBeseCard consumes it.
    /// </summary>
    public static int SelectedBaseId
    {
        get { return _selected_card_id; }
        set { _selected_card_id = value; }
    }

    public static int SELECT_MAX
    {
        get
        {
            return _select_card_max;
        }
    }
    public static string SELECT_MAX_STR
    {
        get
        {
            return _select_card_max.ToString();
        }
    }

    /// <summary>
    /// Setting user_card_id to -1 makes the next assignment of a real card differ from the stored
    /// id, so base_card rebuilds the lists. Money, sell values and pending ids are left as they
    /// are.
    /// </summary>
    public static void Clear()
    {
        _select_besecard = false;
        _base_card_data.user_card_id = -1;
        _select_list.Clear();
    }
    // 合成に使うカードの選択をリセット
    public static void resetSelectCard()
    {
        _select_list.Clear();
    }
    // オートの初回遷移にベースと素材の
    // 初期値設定する関数
    public static void setAutoSelectCard(int[] list)
    {
        // A null or empty list skips all selection but still turns SelectedAuto on.
        if (list != null && list.Length > 0)
        {
            // 初回遷移かどうかの判定
            // ベース選択処理かどうかで判定してみる
            if(!isSelectedBeseCard())
            {
                // When no base is set yet, only the first two ids are stored, as the pending base
                // and material, and SelectedAuto is not set; a single-id list stores nothing.
                // Example: {12, 40} queues 12 as base and 40 as material.
                if (list.Length > 1)
                {
                    _selected_card_id = list[0];
                    _sell_selected_card_id = list[1];
                }
                return;
            }
            // 素材の初期値設定処理
            for (int i = 0; i < list.Length; i++)
            {
                // Once a base exists, each id is looked up, marked checked and added as a
                // material; ids with no card data are skipped.
                pjkDeckDataCard data = pjkDeckSystemData.getCardData(list[i]);
                if (data != null)
                {
                    data.check_flag = true;
                    addSelectCard(data);
                }
            } 
        }
        _selected_auto = true;
    }
    // ベースを設定する簡易的な関数、渡します
    public static void setSelectedBeseCard() 
    {
        // An id of 0 or below means nothing is queued. The card becomes the base only if
        // checkErrorLv reports err_none and it is not a normal or mech material. Either way, the
        // pending id is reset to -1 so it applies only once.
        if (_selected_card_id > 0)
        {
            pjkDeckDataCard data = pjkDeckSystemData.getCardData(_selected_card_id);
            if (data != null)
            {
                // ベースの更新。
                // 選択できない条件がある場合は見送るよ
                bool over_flg = true;
                // 最大レベルの判定
                enmErrorType err = checkErrorLv(data);
                if (err != enmErrorType.err_none)
                {
                    over_flg = false;
                }

                // 素材カードだったら見送る
                if (data.isMaterialNormal() || data.isMaterialMetalGear())
                {
                    over_flg = false;
                }
                // 見送らないなら更新処理代入
                if (over_flg)
                {
                    base_card = data;
                }
            }

            //初回合成するためにItemIDを-1にします。
            _selected_card_id = -1;
        }
    }
    // 素材を設定する簡易的な関数、渡します
    public static void setSelectedSellCard()
    {
        // Marks the queued card checked and adds it to the picks, subject to the ten-card cap,
        // then clears the pending id so it is applied only once.
        if (_sell_selected_card_id > 0)
        {
            pjkDeckDataCard data = pjkDeckSystemData.getCardData(_sell_selected_card_id);
            if (data != null)
            {
                data.check_flag = true;
                addSelectCard(data);
            }

            //初回合成するためにItemIDを-1にします。
            _sell_selected_card_id = -1;
        }
    }

    public static bool isSelectedBeseCard()
    {
        return _select_besecard;
    }
    /// <summary>
    /// Reads _base_card_data directly, without checking isSelectedBeseCard.
    /// </summary>
    public static bool isCharaToBeseCard()
    {
        return _base_card_data.isChara();
    }

    //オート選択にするかのプロパティ
    public static bool SelectedAuto
    {
        get { return _selected_auto; }
        set { _selected_auto = value; }
    }

    /// <summary>
    /// Silently ignores the card once ten are picked, and ignores a card the list already holds
    /// according to List.Contains.
    /// </summary>
    public static void addSelectCard(pjkDeckDataCard _data)
    {
        //上限を越したら入れない
        if (_select_list.Count >= _select_card_max){
            return;
        }

        if (_select_list.Contains(_data) == false)
        {
            _select_list.Add(_data);
        }
    }
    public static void delSelectCard(pjkDeckDataCard _data)
    {
        _select_list.Remove(_data);
    }
    public static int getSelectNum()
    {
        return _select_list.Count;
    }
    /// <summary>
    /// Returns null when no is at or past the count.
    /// </summary>
    public static pjkDeckDataCard getSelectData(int no)
    {
        if (_select_list.Count > no)
        {
            return _select_list[no];
        }
        return null;
    }
    public static int getSellNum()
    {
        return _sell_num;
    }
    public static int getSellMoney()
    {
        return _sell_money;
    }
    public static void setSellValue(int num, int money)
    {
        _sell_num = num;
        _sell_money = money;
    }
    /// <summary>
    /// Returns false for a missing name or sprite. When FileManager does not yet hold the resource,
    /// a GET download is queued if JSONimg.checkLoadError returns true for the name, and false is
    /// returned, so callers must call again later. On success the sprite receives the texture and
    /// its object is activated.
    /// </summary>
    public static bool loadTexture(string img_name, UISprite sprite, int version)
    {
        if (string.IsNullOrEmpty(img_name))
        {
            return false;
        }
        if (sprite == null)
        {
            return false;
        }

        Texture2D t = null;

        GeneralResourceFile resource = FileManager._instance.getResource(img_name);

        if (resource == null)
        {
			//ロードされていないリソースはD/Lを要求する
		    if(JSONimg.checkLoadError(img_name))
		    {
				FileManager._instance.addLoadRequestGET(img_name, true, version);
		    }
            return false;
        }
        t = resource.texture;
        utlUIReplaceSprite.replace(sprite, t);
        sprite.gameObject.active = true;
        return true;
    }
    /// <summary>
    /// Looks first among placed scene objects, then among the hidden ones that setActive registers,
    /// so deactivated objects can still be found by name.
    /// </summary>
    public static GameObject getTargetObject(string _target_name)
    {
        if (string.IsNullOrEmpty(_target_name))
        {
            return null;
        }

        // シーン配置リストから検索
        GameObject _target_obj = SceneRootInfo.findByName(_target_name);
        // 非シーン配置リストから検索
        if ((_target_obj == null))
        {
            _target_obj = SceneRootInfo.findHideByName(_target_name);
        }
        if (_target_obj == null) return null;

        return _target_obj;

    }


    /// <summary>
    /// Returns the object itself, not null, when it has no parent.
    /// </summary>
    public static GameObject getParentObj(GameObject obj)
    {
        if (obj == null) return null;
        if (obj.transform.parent == null) return obj;
        return obj.transform.parent.gameObject;
    }
    /// <summary>
    /// Climbs parent by parent to the top of the hierarchy; obj must not be null.
    /// </summary>
    public static GameObject getRootObj(GameObject obj)
    {
        GameObject root = obj;
        while (root.transform.parent != null)
        {
            root = getParentObj(root);
            if (root == null) break;
        }
        return root;
    }
    /// <summary>
    /// Finds the first Camera on the root or its descendants. Unity's default
    /// GetComponentInChildren skips inactive objects, so an inactive camera yields null.
    /// </summary>
    public static Camera getSameSceneCamera(GameObject obj)
    {
        GameObject root = getRootObj(obj);
        if (root == null) return null;
        return root.GetComponentInChildren<Camera>();
    }

    /// <summary>
    /// Returns the BoxCollider on that camera's object, or null when either the camera or the
    /// collider is missing.
    /// </summary>
    public static BoxCollider getCameraCollider(GameObject obj)
    {
        Camera scene_cam = getSameSceneCamera(obj);
        if(scene_cam != null)
        {
            if(scene_cam.gameObject.GetComponent<BoxCollider>() != null)
            {
                return scene_cam.gameObject.GetComponent<BoxCollider>();
            }
        }
        return null;
    }

    public static bool setActive(string name, bool bFlag)
    {
        GameObject obj = getTargetObject(name);
        return setActive(obj, bFlag);
    }
    /// <summary>
    /// Changes state only when it differs. On hide it registers the object by name with
    /// SceneRootInfo, and on show it removes it, so getTargetObject can still reach hidden objects.
    /// Returns true whenever the object exists, even if nothing changed.
    /// </summary>
    public static bool setActive(GameObject obj, bool bFlag)
    {
        if (obj)
        {
            if (bFlag == true)
            {
                if (obj.active == false)
                {
                    obj.SetActiveRecursively(true);
                    SceneRootInfo.removeHideByName(obj.name);
                }
            }
            else
            {
                if (obj.active == true)
                {
                    obj.SetActiveRecursively(false);
                    SceneRootInfo.addHideWithName(obj.name, obj);
                }
            }
            return true;
        }
        return false;
    }

    public static void setInAnimation(string name)
    {
        setAnimation(name, utlVirtualAreaAnimation.TYPE.IN);
    }
    public static void setOutAnimation(string name)
    {
        setAnimation(name, utlVirtualAreaAnimation.TYPE.OUT);
    }
    /// <summary>
    /// Any name that resolves to an object gets the animation type set if it has
    /// utlVirtualAreaAnimation. For IN, the utlUIFullScroll on the same scene's camera is also
    /// reset, even when the animation component is missing.
    /// </summary>
    public static void setAnimation(string name, utlVirtualAreaAnimation.TYPE type)
    {
        GameObject target_obj = getTargetObject(name);
        if (target_obj)
        {
            utlVirtualAreaAnimation set_anime = target_obj.GetComponent<utlVirtualAreaAnimation>();
            if (set_anime != null)
            {
                set_anime.setAnimationTYPE(type);
            }
			//TYPE.INの時はリセットする
			if(type == utlVirtualAreaAnimation.TYPE.IN)
			{
				//選択描画のリストを編集処理でリセット
			    Camera cam = getSameSceneCamera(target_obj);
			    if(cam)
			    {
				    utlUIFullScroll ui_scroll = cam.GetComponent<utlUIFullScroll>();
				    if(ui_scroll)
				    {
					    ui_scroll.Reset();
				    }
			    }
			}
        }
    }
    /// <summary>
    /// 指定のオブジェクトからシーンカメラを検出。カメラのY値をリセットする
    /// <param name="obj">仮想領域オブジェクト</param>
    /// </summary>
    public static void resetCameraPosition(GameObject obj)
    {
        // Moves the scene camera back to Y 0, keeping X and Z; this throws when no camera is
        // found.
        Camera cam = getSameSceneCamera(obj);
        cam.transform.position = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
    }

    /// <summary>
    /// Enables or disables every MonoBehaviour on the named object, not only button scripts.
    /// </summary>
    public static void setButtonActive(string name, bool bFlag)
    {
        GameObject parentobj = getTargetObject(name);
        if (parentobj)
        {
            MonoBehaviour[] buttonlist = parentobj.GetComponents<MonoBehaviour>();

            foreach (MonoBehaviour button in buttonlist)
            {
	            button.enabled = bFlag;
            }

        }
    }

    /// <summary>
    /// The enum's number is the offset handed to the ErrText object; for example, err_money shifts
    /// it by 1.
    /// </summary>
    public static void setErrorWindow(enmErrorType type)
    {
        int _now_no = (int)type;
        SystemDataShift.doShiftOffsetOfTop("ErrText", _now_no);
    }

    public static void setMoney(int money)
    {
        _money = money;
    }
    public static int getMoney()
    {
        return _money;
    }

    /// <summary>
    /// True when the cost exceeds the stored money; an equal amount passes.
    /// </summary>
    public static bool checkErrorMoney(int money)
    {
        if (money > _money)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Example: picking 10 cards is allowed, while 11 reports an error.
    /// </summary>
    public static bool checkErrorNum(int num)
    {
        if (num > SELECT_MAX)
        {
            return true;
        }
        return false;
    }

    public static enmErrorType checkErrorLv()
    {
        return checkErrorLv(_base_card_data);
    }
    /// <summary>
    /// A base below max_level always passes. At max_level a non-skill card gives err_lv, while a
    /// skill card gives err_lv_skill only if cs_level has also reached cs_max_level, and err_none
    /// otherwise. Example: a skill card at level 50 of 50 with cs_level 3 of 5 still passes.
    /// </summary>
    public static enmErrorType checkErrorLv(pjkDeckDataCard base_data)
    {
        if (base_data.level >= base_data.max_level)
        {
            if (base_data.isSkill())
            {
                if (base_data.cs_level >= base_data.cs_max_level)
                {
                    return enmErrorType.err_lv_skill;
                }
            }
            else
            {
                return enmErrorType.err_lv;
            }
        }
        return enmErrorType.err_none;
    }

    /// <summary>
    /// Turns the label red when num is over SELECT_MAX and white otherwise; the label must exist.
    /// </summary>
    public static void setErrorTextColorNum(string text_obj_name, int num)
    {
        UILabel obj = getLabel(text_obj_name);
        if (checkErrorNum(num))
        {
            obj.color = Color.red;
        }
        else
        {
            obj.color = Color.white;
        }
    }
    public static void setErrorTextColorMoney(string text_obj_name, int money)
    {
        UILabel obj = getLabel(text_obj_name);
        if (checkErrorMoney(money))
        {
            obj.color = Color.red;
        }
        else
        {
            obj.color = Color.white;
        }
    }
    public static int getCompositeTotal()
    {
        return getCompositeTotal(_select_list);
    }
    /// <summary>
    /// Sums f_price over the non-null cards into a long, scales the sum by the base's f_rate as a
    /// percentage, and rounds any fraction up. Example: prices 300 and 450 with f_rate 110 give 750
    /// * 110 / 100 = 825. An empty list costs 0.
    /// </summary>
    public static int getCompositeTotal(List<pjkDeckDataCard> selectList)
    {
        if (_base_card_data == null)
        {
            return 0;
        }
        if (selectList.Count == 0)
        {
            return 0;
        }

        long total = 0;
        foreach (pjkDeckDataCard data in selectList)
        {
            if (data != null)
            {
                total += data.f_price;
            }
        }
        float f_total = ((total * _base_card_data.f_rate) / 100); // 百分率なので 100 で割る
        float real_total = Mathf.Ceil(f_total);
        int int_total = (int)real_total;

        return int_total;
    }
    public static void setText(string name, string text)
    {
        UILabel label = getLabel(name);
        if (label)
        {
            label.text = text;
        }
    }
    public static void setText(string name, int val)
    {

        setText(name, val.ToString());
    }
    public static UILabel getLabel(string name)
    {
        GameObject obj = getTargetObject(name);
        if (obj)
        {
            UILabel lab = obj.GetComponent<UILabel>();
            if (lab != null)
            {
                return lab;
            }
        }
        return null;
    }
    /// <summary>
    /// sprite_name is resolved by FindChild under the named object's transform; returns null if the
    /// object, the child or its UISprite is missing.
    /// </summary>
    public static UISprite getSprite(string obj_name, string sprite_name)
    {
        GameObject obj = getTargetObject(obj_name);
        if (obj)
        {
            Transform child_obj = obj.transform.FindChild(sprite_name);
            if (child_obj != null)
            {
                UISprite sprite = child_obj.GetComponent<UISprite>();
                if (sprite != null)
                {
                    return sprite;
                }
            }
        }
        return null;
    }

    public static List<pjkDeckDataCard> SelectCheckList
    {
        get { return _select_check_list; }
        set { _select_check_list = value; }
    }

    // 進化オブジェクトがきているかの確認
    public static bool IsEvolution()
    {
        // True only when the database has an evolution entry whose value is exactly the string 1.
        if ((JSONdictionary.DataBase == null))
        {
            return false;
        }
        if (!JSONdictionary.DataBase.ContainsKey("evolution"))
        {
            return false;
        }
        string evolution = JSONdictionary.DataBase["evolution"];
        return evolution.Equals("1");
    }

    public static void DeactiveObjectFromDictionary(string key_head)
    {
        // "composite_upEvolutionType_evolveObj_無し0＆あり88"
        // 無し・あり情報を受け取る
        for (int i = 0; ; ++i)
        {
            // Reads the messages for key_head0, key_head1 and so on, hides the object named by
            // each, and stops at the first key whose message is empty. Example: with key_head "k_"
            // and messages only for k_0 and k_1, two objects are hidden.
            string key = key_head + i.ToString();
            string val = CompositeTextManager.getDictionaryMessage(key);
            if (val == string.Empty) break;
            setActive(val, false);
        }
    }
};
