/*
 * Fills a fixed set of CardComponentData cells under a UIGrid with cards from one of four
 * CompositeCardManager lists chosen by _list_type, filtered by element, sorted and paged. Update
 * first makes a one-time assignment once the cards are loaded, then calls reshowCardList, which
 * rebuilds only when _repositionNow is set. setSortElement, setSortType, selectSortType,
 * setReposition and setCardListOnPress from CardComponentPage raise that flag. A rebuild copies
 * the matching cards into _sortList, sorts them with CardSystem.compareFunc, writes the page
 * starting at _card_index into the cells, hides the rest, and updates the page bar and dummy cell.
 * The grid is repositioned in that call and once more on the next one through _repositionDelay.
 */
using UnityEngine;

[System.Serializable]
public class CardComponentList : MonoBehaviour
{
    public enum enmListType
    {
        Type_Own,       // 所持カード一覧
        Type_Base,      // 強化用ベースカード一覧
        Type_Select,    // 強化用素材カード一覧
        Type_Sell,      // 売却用カード一覧
    };

    /// <summary>
    /// Selects which CompositeCardManager list getCardNum and getCardData read.
    /// </summary>
    public enmListType    _list_type  = enmListType.Type_Own;

    public UIGrid    _uiGrid;
    public GameObject _dummy_cell;
    public GameObject _pageObj;

    /// <summary>
    /// Passed to utlUICloseUpList.listUpData after every rebuild.
    /// </summary>
    public int       _page_offset   = 130;

    public bool      _repositionNow = true;
    /// <summary>
    /// When set, a rebuild that shows no page bar asks utlUICloseUpList to drop its page offset.
    /// </summary>
    public bool      _pageDelOffset = false;

    private pjkDeckDataCard[] _sortList;
    private CardComponentData[] _cardCellList;
    private CardComponentPage _page_obj;

    /// <summary>
    /// _sortElement is the element filter in use, and _oldElement is the one the page bar was last
    /// reset for, so a change of filter can be detected and paging restarted.
    /// </summary>
    private CardSystem.enmSortElement _sortElement = CardSystem.enmSortElement.Element_All;
    private CardSystem.enmSortElement _oldElement = CardSystem.enmSortElement.Element_All;
    /// <summary>
    /// Index into CardSystem.compareFunc.
    /// </summary>
    private int _sortType = 0;
    
    /// <summary>
    /// Position in _sortList of the card shown in cell 0, e.g. 20 when the third page of ten is
    /// shown.
    /// </summary>
    private int     _card_index = 0;
    /// <summary>
    /// Set after each rebuild so that the next reshowCardList repositions the grid once more.
    /// </summary>
    private bool    _repositionDelay = false;
    private bool    _initCardList = false;
    /// <summary>
    /// Raised after each rebuild; no method in this class clears it, so clearing it is left to
    /// callers through IsSetReposition.
    /// </summary>
    private bool    _isSetReposition = false;
    
    // 進化フラグ
    private bool _isEvolution;

    public bool IsSetReposition
    {
        get { return _isSetReposition; }
        set { _isSetReposition = value; }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start ()
    {
        // Cells are collected once. Their count caps how many cards one page can show, however
        // many cards exist.
        _cardCellList = _uiGrid.gameObject.GetComponentsInChildren<CardComponentData>();

        if (_pageObj != null)
        {
            _page_obj = _pageObj.GetComponent<CardComponentPage>();
        }

        Initialize();
    }

    public void Initialize()
    {
        // Resets the filter, page position and flags so the next Update runs initCardList and a
        // full rebuild again; it also rereads the evolution flag, which switches the Select list
        // source.
        _sortElement  = CardSystem.enmSortElement.Element_All;
        _oldElement   = CardSystem.enmSortElement.Element_All;
        _card_index   = 0;
        _repositionNow = true;
        _repositionDelay = false;
        _initCardList = false;

        // 進化フラグ
        _isEvolution = CompositeManager.IsEvolution();
    }
    
    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update ()
    {
        // データ取得
        if (_initCardList == false)
        {
            // initCardList does nothing until cards are loaded, so these three calls repeat every
            // frame until it succeeds, with setReposition keeping a rebuild pending meanwhile.
            initCardList();
            setReposition();
            reshowCardList();
        }
        else
        {
            reshowCardList();
        }
    }
    
    /// <summary>
    /// カードリストの初期化を行う
    /// </summary>
    private void initCardList()
    {
        // カード情報が取得されているか。
        if (CompositeCardManager.isLoadCard() == false)
        {
            // Without loaded cards _initCardList stays false, and Update calls again next frame.
            return;
        }
        
        // ページの初期化
        if (_pageObj != null)
        {
            CardComponentPage page_obj = _pageObj.GetComponent<CardComponentPage>();
            if(page_obj != null)
            {
                page_obj.InitPage();
            }
        }
        
        // 有効なカード情報を参照 //
        int max_num = getCardNum();
        
        // The first cells get cards in source order; the rebuild in the same Update overwrites
        // them with the sorted, filtered page. A null card, or a source longer than the cell list,
        // leaves those cells untouched.
        for (int i = 0; i < max_num; ++i)
        {
            pjkDeckDataCard src = getCardData(i);
            if (src == null)
            {
                continue;
            }

            // dataをcellsにコピー //
            if (_cardCellList.Length <= i)
            {
                continue;
            }
            
            _cardCellList[i].Data = src;
        }

        _initCardList = true;
    }
    
    /// <summary>
    /// 再配置を登録する
    /// </summary>
    public void setReposition()
    {
        // Requests a rebuild on the next reshowCardList and drops any pending delayed reposition.
        _repositionNow   = true;
        _repositionDelay = false;
    }

    /// <summary>
    /// カードGrid再配置
    /// </summary>
    private void repositionGrid()
    {
        if ( _uiGrid==null ) return;

        // The grid is only flagged; it does the layout itself when it handles the flag.
        _uiGrid.repositionNow = true;
    }

    /// <summary>
    /// Repositions all.
    /// </summary>
    private void repositionAll ()
    {
        repositionGrid();
    }

    /// <summary>
    /// ソート用のリストを登録する。
    /// </summary>
    /// <returns><c>true</c>, if sortlist was set, <c>false</c> otherwise.</returns>
    private bool resetSortList ()
    {
        // カード情報が取得されているか。
        if (CompositeCardManager.isLoadCard() == false)
        {
            return false;
        }
    
        int src_num = getCardNum();
        int dat_num = 0;
        // Elements are compared as ints. In the filtered branch a negative value skips the element
        // test, so every card passes.
        int sort_element = (int)_sortElement;
        
        if ( src_num<=0 ) return false;
        
        
        //-----------------------------
        // 属性選択が全属性なら、数を数えず登録する。
        if ( sort_element == (int)CardSystem.enmSortElement.Element_All ) { //--
            // With no filter every source index gets a slot, e.g. 25 cards give a 25-entry list; a
            // null card leaves its slot null, and sortSortList skips such slots.
            _sortList = new pjkDeckDataCard[src_num];
            for ( int i = 0; i < src_num; ++i ) {
                pjkDeckDataCard src = getCardData(i);
                if ( src==null ) continue;
                
                _sortList[i] = new pjkDeckDataCard();
                _sortList[i]= src;
            }
            
            // ページの初期化
            bool page_reset = (_oldElement != _sortElement)?true:false;
            _oldElement = _sortElement;

            if (_page_obj != null) _page_obj.ResetPage(src_num, page_reset);

        } else { //-------------------------
            
            //-----------------------------
            // 数を数える
            for ( int i = 0; i < src_num; ++i ) {
                pjkDeckDataCard src = getCardData(i);
                if ( src==null ) continue;
                if ( sort_element>=0 ) {
                    if ( src.element!=sort_element ) continue;
                }

                dat_num++;
            }
            
            // A filter change resets the page bar to the match count and restarts at the first
            // card. This comes before the empty check, so an empty result still records the new
            // element.
            if ( _oldElement != _sortElement)
            {
                _oldElement = _sortElement;
                if (_page_obj != null) _page_obj.ResetPage(dat_num, true);
                _card_index = 0;
            }
            
            // With no matches there is no list; reshowCardList then hides every cell and shows the
            // dummy cell.
            if ( dat_num==0 ) return false;
            _sortList = new pjkDeckDataCard[dat_num];
            
            //-----------------------------
            // 登録する。
            dat_num = 0;
            for ( int i = 0; i < src_num; ++i ) {
                pjkDeckDataCard src = getCardData(i);
                if ( src==null ) continue;
                if ( sort_element>=0 ) {
                    if ( src.element!=sort_element ) continue;
                }
                
                _sortList[dat_num] = new pjkDeckDataCard();
                _sortList[dat_num]= src;
                dat_num++;
            }
            
        } //------------------------
        
        
        return true;
    }

    /// <summary>
    /// ソートを実際に行う。
    /// </summary>
    /// <returns><c>true</c>, if sort list was sorted, <c>false</c> otherwise.</returns>
    private bool sortSortList ()
    {
        if ( _sortList==null ) return false;
        
        // Exchange sort: the content at i is compared in turn with each later entry j, and when
        // compareFunc[_sortType](entry j, entry i) is above zero the two are exchanged. The
        // exchange goes through a temporary card and pjkDeckDataCard.copy, not by swapping array
        // slots. Null slots are skipped on both sides.
        for ( int i = 0; i < _sortList.Length; ++i ) {
            pjkDeckDataCard src0 = _sortList[i];     if ( src0==null ) continue;
            for ( int j = i+1; j < _sortList.Length; ++j ) {
                pjkDeckDataCard src1 = _sortList[j]; if ( src1==null ) continue;

                if ( CardSystem.compareFunc[_sortType](src1,src0)>0 ) {
                    pjkDeckDataCard tmpCard = new pjkDeckDataCard();
                    tmpCard.copy( src0 );
                    src0.copy( src1 );
                    src1.copy( tmpCard );
                }
                
            }
        }

        return true;
    }

    /// <summary>
    /// ソートリストを設定し、ソートを行う。
    /// </summary>
    /// <returns><c>true</c>, if setting was sorted, <c>false</c> otherwise.</returns>
    private bool sortSetting ()
    {
        // False when cards are not loaded, the source is empty, or the filter matches nothing; the
        // sort runs only on a built list.
        if ( !resetSortList() ) return false;
        return sortSortList();
    }

    /// <summary>
    /// カードリストを更新する。
    /// </summary>
    private void reshowCardList ()
    {
        if ( _uiGrid==null ) return;
        
        if ( _cardCellList == null ) return;

        // The delayed reposition runs on the call after a rebuild, even if nothing else changed.
        if ( _repositionDelay==true ) { //-------
            _repositionDelay = false;
            repositionAll();
        } //-------------------------------------
        
        
        if ( !_repositionNow ) return;
        
        bool exist = sortSetting();
        
        int datNum = 0;
        
        if ( exist == true ) { //----------------

            // Cells show the part of _sortList that starts at _card_index. E.g. 23 sorted cards,
            // 10 cells and _card_index 20 fill cells 0-2 with entries 20-22 and then stop. datNum
            // counts the filled cells so the rest are hidden below.
            for (int i = 0; i < _sortList.Length; ++i ) { //------
                if ( i<_cardCellList.Length ) { //-------------
                    CardComponentData cell = _cardCellList[i];
                                
                    int src_index = i + _card_index;
                    
                    if (src_index >= _sortList.Length) {
                        break;
                    }
                    
                    // Assigning Data resets the cell's image and queues its label redraw; clearing
                    // loadTextureFlg makes loadTexture fetch the new image.
                    cell.Data = _sortList[src_index];
                    cell.gameObject.SetActiveRecursively(true);
                    cell.setCheckBoxFlag(_sortList[src_index].check_flag);
                    cell.loadTextureFlg = false;
                    
                    // This name is temporary: the cell's next Update rewrites name/Name with the
                    // rarity appended.
                    if (!string.IsNullOrEmpty(cell.Data.name)) {
                        cell.updateStrLabel("name/Name", cell.Data.name);
                    }
                    else {
                        cell.updateStrLabel("name/Name", "名前が空");
                    }
                    
                    // 所持カード一覧ではメタルギアは、リーダー選択不可にする
                    if(_list_type == enmListType.Type_Own)
                    {
                        // In the owned list the action button's collider is off for metal gear and
                        // on for other cards, the same split that setLeaderButton uses.
                        if (cell.Data.isMetalGear())
                        {
                            cell.updateCollision("action_btn", false);
                        }
                        else
                        {
                            cell.updateCollision("action_btn", true);
                        }
                    }

                    datNum++;
                }
            } //------------------------------

        } //-------------------------------------
        
        // 余っているボックスを非表示にする。
        for (int i = datNum; i < _cardCellList.Length; ++i)
        {
            // Unused cells lose their name and are deactivated along with their children.
            CardComponentData cell = _cardCellList[i];
            cell.updateStrLabel("name/Name", string.Empty);
            cell.gameObject.SetActiveRecursively(false);
        }


        if ( _dummy_cell!=null ) {
            // The dummy cell is switched on, then set to the inverse of exist, so it ends up
            // visible only when there is nothing to list.
            CompositeManager.setActive( _dummy_cell.name, true );
            CompositeManager.setActive( _dummy_cell.name, !exist );
        }

        // ページ数の表示
        utlUICloseUpList utlui = base.gameObject.GetComponent<utlUICloseUpList>();
        // The page-offset flag is cleared on each rebuild and raised again only when
        // _pageDelOffset is set and no page bar is needed.
        if (utlui) utlui.setPageDelOffset(false);
        
        if (_pageObj != null)
        {
            if( exist )
            {
                // 表示は10枚を超える時のみ。
                bool page_active = (_sortList.Length>10);
                CompositeManager.setActive( _pageObj.name, page_active );
            
                // ページ分のオフセットを無効にするフラグを立てる。
                if ( _pageDelOffset && !page_active && utlui ) {
                    utlui.setPageDelOffset(true);
                }
            }
            else
            {
                CompositeManager.setActive(_pageObj.name, false);
            }
        }
        
        repositionAll();
        
        // The rebuild is done. Later calls do nothing until a new request, apart from the one
        // delayed reposition.
        _repositionNow = false;
        _repositionDelay = true;
        IsSetReposition = true;
        
        // listUpData gets _page_offset after the grid reposition has been requested.
        if(utlui)
        {
            // カードの位置を修正 //
            utlui.listUpData( _page_offset ); // リストのオフセットを再設定
        }
    }

    /// <summary>
    /// 指定されたindex値からカードデータを取得する。
    /// </summary>
    /// <param name="no">No.</param>
    private pjkDeckDataCard getCardData(int no)
    {
        // Stays null when _list_type matches no branch; callers skip null cards.
        pjkDeckDataCard cardData = null ;

        if( _list_type == enmListType.Type_Own )
        {
            cardData = CompositeCardManager.getOwnCardDataFromNo(no);
        }
        else if( _list_type == enmListType.Type_Base )
        {
            cardData = CompositeCardManager.getBaseCardDataFromNo(no);
        }
        else if( _list_type == enmListType.Type_Select )
        {
            // Evolution mode reads a separate selection list, and getCardNum follows the same
            // switch so counts and indices refer to the same list.
            if(_isEvolution)
            {
                cardData = CompositeCardManager.getEvolutionSelectCardDataFromNo(no);
            }
            else
            {
                cardData = CompositeCardManager.getSelectCardDataFromNo(no);
            }
        }
        else if( _list_type == enmListType.Type_Sell )
        {
            cardData = CompositeCardManager.getSellCardDataFromNo(no);
        }

        return cardData;
    }

    /// <summary>
    /// カードの数を取得する。
    /// </summary>
    private int getCardNum()
    {
        int num = 0;
        
        if( _list_type == enmListType.Type_Own )
        {
            num = CompositeCardManager.getOwnCardNum();
        }
        else if( _list_type == enmListType.Type_Base )
        {
            num = CompositeCardManager.getBaseCardNum();
        }
        else if( _list_type == enmListType.Type_Select )
        {
            // 進化の場合
            if(_isEvolution)
            {
                num = CompositeCardManager.getEvolutionSelectCardNum();
            }
            else
            {
                num = CompositeCardManager.getSelectCardNum();
            }
        }
        else if( _list_type == enmListType.Type_Sell )
        {
            num = CompositeCardManager.getSellCardNum();
        }
        
        return num;
    }
    
    /// <summary>
    /// ソートエレメントを設定する
    /// </summary>
    /// <param name="element">ソートエレメント</param>
    public void setSortElement(CardSystem.enmSortElement element)
    {
        // The comparison is against _oldElement, the filter the last rebuild applied, so choosing
        // the current filter again changes nothing, while a new one restarts at the first card.
        if (_oldElement != element)
        {
            _card_index = 0;
            _sortElement = element;
            _repositionNow = true;
        }
    }

    /// <summary>
    /// ソートタイプを指定する。
    /// </summary>
    /// <param name="type">タイプ。</param>
    public void setSortType( CardSystem.enmSortType type )
    {
        // Unlike selectSortType, this keeps the page position and the page bar as they are.
        _sortType = (int)type;
        _repositionNow = true;
    }
    
    /// <summary>
    /// ソートタイプを選択する。
    /// </summary>
    /// <param name="type">タイプ。</param>
    public void selectSortType( int type )
    {
        // Negative types are ignored. A valid type also resets the page bar and starts from the
        // first card.
        if ( type<0 ) return;
        
        _sortType = type;
        _repositionNow = true;
        
        //--
        if (_pageObj != null)
        {
            CardComponentPage page_obj = _pageObj.GetComponent<CardComponentPage>();
            if(page_obj != null)
            {
                page_obj.InitPage();
            }
        }
        
        _card_index = 0;
        // Element_None differs from any real filter, so the rebuild treats the filter as changed
        // and resets the page bar there as well.
        _oldElement = CardSystem.enmSortElement.Element_None;
        
        setReposition();
        // The rebuild happens now rather than on the next Update.
        reshowCardList();
    }
    
    /// <summary>
    /// ソートタイプを取得する
    /// </summary>
    /// <returns>ソートタイプ</returns>
    public int getSortType()
    {
        return _sortType;
    }
    
    /// <summary>
    /// リストタイプを取得する
    /// </summary>
    /// <returns>リストタイプ</returns>
    public enmListType getListType()
    {
        return _list_type;
    }

    /// <summary>
    /// カードリストのボタンをクリックした際の処理
    /// </summary>
    /// <param name="index">カード番号</param>
    public void setCardListOnPress(int index)
    {
        // index is the first card of the chosen page, which CardComponentPage computes as the
        // absolute page number times 10.
        _card_index = index;

        setReposition();
        reshowCardList();

        // Runs after the rebuild, for this list's object.
        CompositeManager.resetCameraPosition(gameObject);
    }
}
