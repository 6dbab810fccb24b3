/*
 * Runs the page bar for a card or skill list: up to five numbered page buttons from _page_list
 * plus previous and next arrows, each wired through UIButtonMessage to send a named message back
 * to this object. ResetPage works out the page count at ten cards per page and redraws the arrows
 * and the numbered buttons for the current group of five; the arrows step between groups. A
 * numbered button tells the linked CardComponentList, or SkillComponentList when no card list is
 * set, which card index starts that page. The pressed button is then marked as selected by
 * disabling it and changing its sprite and label color.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カードComponent-Page
/// </summary>
public class CardComponentPage : MonoBehaviour
{
	/// <summary>
    /// プレヴボタン
    /// </summary>
	public GameObject _prev_btn;
	
	/// <summary>
    /// ネクストボタン
    /// </summary>
	public GameObject _next_btn;
	
    /// <summary>
    /// カードリストオブジェクト
    /// </summary>
    public CardComponentList _card_list_Obj;
    
    /// <summary>
    /// スキルリストオブジェクト
    /// </summary>
    public SkillComponentList _skill_list_Obj;
    
    // ページリストコンテナ
	public List<GameObject> _page_list = new List<GameObject>();
    
    // 現在のページ群
	private int current_page = 0 ;
    
    // ページインデックス
	private int page_index = 0 ;
    
    // 全体のページ数
	private int max_page = 0 ;
    
    // 選択されているページナンバー
	private int select_page_no = 0 ;
    
    // 現在のページナンバー
	private int current_page_no = 0 ;
    
    // 1ページあたりの最大枚数
    private readonly int max_cell_num = 10 ;

    // 一度に表示するページボタンの数
    private readonly int max_page_num = 5 ;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start ()
    {
        // UIButtonMessage sends the named method to this object, which is how the private press
        // handlers get called.
        setButtonMessage(_prev_btn, "pressButtonPrev");
        setButtonMessage(_next_btn, "pressButtonNext");
        
		// Arrow labels are set to a single space.
		setButtonText(_prev_btn, " ");
		setButtonText(_next_btn, " ");
		
        // Button i gets pressPageButtonNN with NN = i+1 in two digits, e.g. the third button calls
        // pressPageButton03; handlers are defined for 01 to 05.
        for (int i = 0; i < _page_list.Count; i++)
        {
            GameObject page = _page_list[i];
            int no = i + 1;
            string funcName = "pressPageButton" + no.ToString("D2");
            
            setButtonMessage(page, funcName);
        }
    }
    
    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update ()
    {
    }
    
    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy ()
    {
    }

	//-----------------------------------
	// ページを初期化する。
	//-----------------------------------
	/// <summary>
	/// ページの初期化
	/// </summary>
    public void InitPage()
    {
        // Counts the cards itself and always returns to the first page.
        int num = getCardNum();
        ResetPage(num, true);
    }

	//-----------------------------------
	// ページ送りボタンの状態を設定する。
	//-----------------------------------
	/// <summary>
	/// 前ページボタンの有効状態を設定する。
	/// </summary>
    private void setPrevPage()
    {
        // Previous is enabled whenever the group shown is not the first.
        bool prev_active = (page_index>0);
        
		setButtonActive(_prev_btn, prev_active);        
    }
    
	/// <summary>
	/// 次ページボタンの有効状態を設定する。
	/// </summary>
    private void setNextPage()
    {
        // Next is enabled while pages remain beyond the shown group. E.g. with 12 pages,
        // page_index 5 gives 12 > 10, so it is enabled, and page_index 10 gives 12 > 15, so it is
        // disabled.
        bool next_active = (max_page > page_index + max_page_num)?true:false;

		setButtonActive(_next_btn, next_active);
    }
    
	//-----------------------------------
	// ページを設定する。
	//-----------------------------------
	/// <summary>
	/// Resets the page.
	/// </summary>
	/// <param name="num">カードの数。</param>
	/// <param name="page_reset">ページを先頭に戻すかどうか。</param>
    public void ResetPage(int num, bool page_reset)
    {
        // An empty list leaves the bar as it was; CardComponentList hides it on its own.
        if ( num<=0 )
        {
            return;
        }
    
        // The bar is shown, then max_page is num/10 rounded up: 10 cards give 9/10+1 = 1 page, 11
        // give 2, and 25 give 3.
        CompositeManager.setActive( gameObject.name, true );
        
        // 最大ページ数を求める。
        max_page = (num-1)/max_cell_num + 1;
        
        // ページ変更
        if ( page_reset ) {
            // A reset goes back to the first group and selects page 1; without it, the selection
            // and group are kept and only the page count changes.
            current_page    = 0;
            page_index      = 0;
            
            select_page_no  = 0;
            current_page_no = 0;
        }
        
        // Arrows and buttons are redrawn from the new counts, and the check below marks the stored
        // selection as selected again.
        setPrevPage();
        setNextPage();
        setPageActive();
        
		// Marks the selected page button as current when its group is shown; select_page_no must
		// be below _page_list.Count.
		if ( current_page_no == select_page_no+page_index )
		{
			setPageButtonActive(_page_list[select_page_no], false);
		}
    }
    
	//-----------------------------------
	// ページ進退ボタンのメッセージ受信
	//-----------------------------------
	/// <summary>
	/// ページを戻すメッセージの受信。
	/// </summary>
	/// <param name="obj">Object.</param>
    private void pressButtonPrev(GameObject obj)
    {
        if ( current_page<=0 )
        {
            return;
        }
        
        // Each group step moves page_index by five, e.g. group 2 starts at page_index 10 and its
        // buttons read 11 to 15.
        current_page--;
        page_index   = current_page*max_page_num;
        
        setPrevPage();
        setNextPage();
        setPageActive();
        
        // The selected button is drawn as selected only when its page falls in the group now
        // shown.
        if ( current_page_no == select_page_no+page_index )
        {
            setPageButtonActive(_page_list[select_page_no], false);
        }
    }
    
	/// <summary>
	/// ページを進めるメッセージの受信。
	/// </summary>
	/// <param name="obj">Object.</param>
    private void pressButtonNext(GameObject obj)
    {
        // Bounded by max_page rather than by the group count; setNextPage disables the arrow when
        // no further group exists.
        if ( current_page >= max_page ) {
            return;
        }
        
        current_page++;
        page_index   = current_page*max_page_num;
        
		setPrevPage();
        setNextPage();
        setPageActive();
        
		if ( current_page_no == select_page_no+page_index )
        {
            setPageButtonActive(_page_list[select_page_no], false);
        }
    }

	//-----------------------------------
	// ページナンバーボタンのメッセージ受信
	//-----------------------------------
	/// <summary>
	/// ページナンバーボタンのメッセージ受信
	/// </summary>
	/// <param name="obj">受信したオブジェクト</param>
	/// <param name="no">ページナンバー</param>
    private void pressPageButton(GameObject obj, int no)
    {
        // Pressing the page already shown does nothing.
        if ( current_page_no != no+page_index )
        {
            // The previously selected slot is set back to normal first. select_page_no is the
            // button slot, and current_page_no is the absolute page.
            setPageButtonActive(_page_list[select_page_no], true);
            
            select_page_no   = no;
            current_page_no  = no+page_index;
            
            // Card index of the page's first card, e.g. the third button (no 2) in the second
            // group (page_index 5) gives (5+2)*10 = 70.
            int card_index = (page_index+no)*max_cell_num;

            // リストオブジェクトの処理を呼び出す
            if(_card_list_Obj)
            {
                // The card list takes priority when both links are set.
                _card_list_Obj.setCardListOnPress(card_index);
            }
            else if(_skill_list_Obj)
            {
                _skill_list_Obj.setCardListOnPress(card_index);
            }
            
            // The pressed button is then shown as selected.
            setPageButtonActive(obj, false);
            
            // 効果音がある場合のみ再生する
            SystemPlaySE systemPlaySE = obj.GetComponent<SystemPlaySE>();
            if(systemPlaySE != null)
            {
                systemPlaySE.playSound();
            }
        }
    }
    
    /// <summary>
    /// ページナンバー01ボタンのメッセージ受信を行う
    /// </summary>
    /// <param name="obj">受信したオブジェクト</param>
    private void pressPageButton01(GameObject obj)
    {
        // Each NN handler passes slot NN-1 to pressPageButton.
        pressPageButton(obj, 0);
    }
    
    /// <summary>
    /// ページナンバー02ボタンのメッセージ受信を行う
    /// </summary>
    /// <param name="obj">受信したオブジェクト</param>
    private void pressPageButton02(GameObject obj)
    {
        pressPageButton(obj, 1);
    }
    
    /// <summary>
    /// ページナンバー03ボタンのメッセージ受信を行う
    /// </summary>
    /// <param name="obj">受信したオブジェクト</param>
    private void pressPageButton03(GameObject obj)
    {
        pressPageButton(obj, 2);
    }
    
    /// <summary>
    /// ページナンバー04ボタンのメッセージ受信を行う
    /// </summary>
    /// <param name="obj">受信したオブジェクト</param>
    private void pressPageButton04(GameObject obj)
    {
        pressPageButton(obj, 3);
    }
    
    /// <summary>
    /// ページナンバー05ボタンのメッセージ受信を行う
    /// </summary>
    /// <param name="obj">受信したオブジェクト</param>
    private void pressPageButton05(GameObject obj)
    {
        pressPageButton(obj, 4);
    }

	//-----------------------------------
	// カードの数を取得する。
	//-----------------------------------
    /// <summary>
    /// カードの数を取得する
    /// </summary>
    /// <returns>カードの数</returns>
    private int getCardNum()
    {
        int num = 0;
        
        // The count follows the linked card list's type; without a card list, the skill count from
        // pjkDeckSystemData is used.
        if(_card_list_Obj != null)
        {
            CardComponentList.enmListType type = _card_list_Obj.getListType();
            if( type == CardComponentList.enmListType.Type_Own )
            {
                num = CompositeCardManager.getOwnCardNum();
            }
            else if( type == CardComponentList.enmListType.Type_Base )
            {
                num = CompositeCardManager.getBaseCardNum();
            }
            else if( type == CardComponentList.enmListType.Type_Select )
            {
                num = CompositeCardManager.getSelectCardNum();
            }
            else if( type == CardComponentList.enmListType.Type_Sell )
            {
                num = CompositeCardManager.getSellCardNum();
            }
        }
        else
        {
            num = pjkDeckSystemData.getSkillNum();
        }
        
        return num;
    }

    private void setButtonMessage(GameObject obj, string func_name)
    {
        // A missing object or UIButtonMessage leaves that button unwired.
        if (obj != null)
        {
            UIButtonMessage btn_message = obj.GetComponent<UIButtonMessage>();
            if (btn_message != null)
            {
                btn_message.target = gameObject;
                btn_message.functionName = func_name;
            }
        }
        
    }
    
	/// <summary>
	/// 各ページナンバーボタン（1～5）を初期状態にする。
	/// </summary>
    private void setPageActive()
    {
        // 表示するページボタンの数
        int max_count = (max_page > max_page_num)? (max_page - current_page*max_page_num): max_page;
        
        // The number of buttons shown is every page when there are at most five; otherwise it is
        // the pages from the current group onward, e.g. 12 pages in group 2 give 12-10 = 2. Values
        // above _page_list.Count simply show all slots.
        for (int i = 0; i < _page_list.Count; i++)
        {
            GameObject page = _page_list[i];
            
            if (i < max_count)
            {
                // 表示
                int no = i + page_index + 1;
                
                // Labels show 1-based page numbers, and the button whose number equals
                // current_page_no+1 is drawn as selected.
                CompositeManager.setActive(page, true);
                setPageButtonActive(page, !(no == (current_page_no + 1)));
                setButtonText(page, no.ToString());
            }
            else
            {
                // 非表示
                CompositeManager.setActive(page, false);
            }            
        }
    }
    
    /// <summary>
    /// プレヴ、ネクストボタンの表示設定
    /// </summary>
    /// <param name="obj">対象となるオブジェクト</param>
    /// <param name="bFlag">trueなら有効、falseなら無効</param>
    private void setArrowButtonActive(GameObject obj, bool bFlag)
    {
        CompositeManager.setActive(obj.name, bFlag);
    }
    
    /// <summary>
    /// ボタンの有効化を行う
    /// </summary>
    /// <param name="obj">有効化を行うオブジェクト</param>
	/// <param name="bFlag">true:有効 false:無効</param>
    private void setButtonActive(GameObject obj, bool bFlag)
    {
        // Every MonoBehaviour on the object and its BoxCollider are switched on or off together.
        if (obj != null)
        {
            // 有効or無効
            MonoBehaviour[] components = obj.GetComponents<MonoBehaviour>();
            foreach (MonoBehaviour component in components)
            {
                component.enabled = bFlag;
            }
            
            // 当たり判定有効or無効
            BoxCollider boxCollider = obj.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = bFlag;
            }
        }
    }
    
    
    /// <summary>
    /// ボタンに表示するテキストを更新する
    /// </summary>
    /// <param name="obj">設定対象オブジェクト</param>
    /// <param name="text">表示するテキスト</param>
    private void setButtonText(GameObject obj, string text)
    {
        if (obj != null)
        {
            UILabel label = obj.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = text;
            }
        }
    }
    
    /// <summary>
    /// ページナンバーボタンを有効or無効設定
    /// </summary>
    /// <param name="obj">設定対象オブジェクト</param>
    /// <param name="bFlag">trueなら有効、falseなら無効</param>
    private void setPageButtonActive(GameObject obj, bool bFlag)
    {
        if (obj == null)
        {
            return;
        }
        
        Color color;
        string fileName = string.Empty;
        
        // 有効なら通常表示、無効なら選択中表示
        if (bFlag)
        {
            // Enabled is the normal clickable look with white labels; disabled is how the selected
            // page is shown, with another sprite name and label color.
            setButtonActive(obj, true);
            color = new Color(1.0f, 1.0f, 1.0f, 1.0f); // 白
            fileName = "00_window_base_01";
        }
        else
        {
            setButtonActive(obj, false);
            color = new Color(23 / 255.0f, 64 / 255.0f, 0 / 255.0f, 1.0f);
            fileName = "00_parts_01";
        }
        
        // 配下にあるかどうかわからないので、再帰的に探索
        UISprite sprite = obj.GetComponentInChildren<UISprite>();
        // Every UILabel under the button gets the color, but only the first UISprite found gets
        // the sprite name.
        UILabel[] labels =  obj.GetComponentsInChildren<UILabel>();
        
        // ボタンのテクスチャを変更する
        if (sprite != null)
        {
            sprite.spriteName = fileName;
        }
        
        // ラベルの色を変更する
        if (labels != null)
        {
            for (int i = 0; i < labels.Length; i++)
            {
                UILabel label = labels[i];
                label.color = color;
            }
        }
    }
}
