/*
 * Shows the goods from StaticValue.m_GoodsPool as a paged grid of item slots. Each loader
 * (f_GetByType, f_GetByClass2, GetEquipItemInfo, GetSkillItemInfo, GetLevelUpItemInfo) fills
 * m_GoodsPoolDTList, works out iPageMax and calls Update_List. The rebuild then lands in
 * Create_List, which fills the slots for iPage and hands m_Callback to each one. Horizontal drags
 * on the drag area or on a slot change iPage with wrap-around and rebuild the list. The callback
 * is set from outside, as ItemPanel does before each load, and is cleared in f_Close.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemManager : UIDragMain {
	
	
    /// <summary>
    /// Passed to every filled slot's ItemInfo.f_Init. It is null after f_Close until a caller sets
    /// it again.
    /// </summary>
    public ShCallback.shCallbackParam m_Callback;
    
    public UIPanel m_UIPanel;
    public GameObject m_DragDomain;
    public ItemPanel m_ItemPanel;
    public UILabel m_PageCount;

    public UISprite[] m_ItemSps;
    private List<GoodsPoolDT> m_GoodsPoolDTList = null;
    /// <summary>
    /// Page size used in every iPageMax calculation and in the slot loop.
    /// </summary>
    private int iPageNum = 50;//每页itemsprite数量
    public List<GoodsPoolDT> GoodsPoolDTList { get { return m_GoodsPoolDTList; } }

    protected override void Create_List() {
        if(m_ItemPanel != null) {
            m_ItemPanel.itemBagLimit.text = StaticValue.m_GoodsPool.f_GetAllGoodsNum() + " / " + StaticValue.m_PlayerDT.m_iItemBagLimit;
            m_ItemPanel.m_CoinLabel.text = string.Empty + StaticValue.m_PlayerDT.m_iMoneyGame;
        }
        // When the panel asks for a refresh, all slots are hidden first. Otherwise they stay
        // visible, and the loop below only hides the slots that are past the end of the list.
        if(!m_ItemPanel.NeedRefresh) {
            UpdateDestory_List();
        }else {
            Destory_List();
        }
        if(m_GoodsPoolDTList.Count == 0) {
            return;
        }

        // Slot i shows list entry iPage*50+i. On page 1 of a 120-item list, slots show entries 50
        // to 99. On page 2, slots 0 to 19 show entries 100 to 119 and the rest are hidden.
        int index = iPage * iPageNum;
        for( int i=0; i<m_ItemSps.Length; i++ ) {
            
            if( index >= iPage*iPageNum && index < (iPage+1)*iPageNum) {
                if(index < m_GoodsPoolDTList.Count) {
                    m_ItemSps[i].gameObject.SetActive(true);
                    
                    // The slot is named by its slot position, not by its index in the list.
                    m_ItemSps[i].gameObject.name = i.ToString();

                    ItemInfo ii_temp = m_ItemSps[i].GetComponent<ItemInfo>();
                    // ItemIcon is parsed as an int to choose the atlas and is also used as the
                    // sprite name, so it must be a numeric string or int.Parse throws.
                    ii_temp.m_Icon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(m_GoodsPoolDTList[index].m_GoodDT.ItemIcon));
                    ii_temp.m_Icon.spriteName = m_GoodsPoolDTList[index].m_GoodDT.ItemIcon;

                    ii_temp.f_Init(m_GoodsPoolDTList[index],m_Callback);
                    // Slots use the same press and drag handlers as the drag area, so a swipe that
                    // starts on an item also turns the page.
                    UIEventListener.Get(ii_temp.gameObject).onPress = OnDragToChangePage;
                    UIEventListener.Get(ii_temp.gameObject).onDrag = OnDragMoveAnim;
                    index++;
                }else {
                    m_ItemSps[i].gameObject.SetActive(false);
                }
            }

        }
        m_UIGrid.repositionNow = true;
    }

    /// <summary>
    /// 选择背包物品类型
    /// </summary>
    /// <param name="iType"></param>
    public override void f_GetByType(int iType) {

        if(iType == 0) {
           m_GoodsPoolDTList = StaticValue.m_GoodsPool.f_GetList();
        }else {
           m_GoodsPoolDTList = StaticValue.m_GoodsPool.f_GetListForType(iType);
        }
        
        // Rounds up: 120 goods at 50 per page gives 2 with a remainder of 20, so there are 3
        // pages. An empty list gives 0 pages.
        iPageMax = m_GoodsPoolDTList.Count / iPageNum;
        if(m_GoodsPoolDTList.Count % iPageNum != 0) {
           iPageMax = iPageMax + 1;
        }
		Update_List();
    }
    /// <summary>
    /// 背包列表针对双类别物品过滤/兼容单类别物品(赋予itemtype2  = 0)
    /// </summary>
    /// <param name="itemType1"></param>
    /// <param name="itemType2"></param>
    public void f_GetByClass2(int itemType1, int itemType2) {
		// The page and its label are reset before the type checks, so they are reset even when the
		// combination is rejected below.
		iPage = 0;
        m_PageCount.text = string.Empty;
        if (itemType1 != 0 && itemType2 == 0){
            m_GoodsPoolDTList = StaticValue.m_GoodsPool.f_GetListForType(itemType1);
        }
        else if(itemType1 != 0 && itemType2 != 0) {
            // The second type's goods are appended to the list returned for the first type, so
            // both types share one list in that order.
            m_GoodsPoolDTList = StaticValue.m_GoodsPool.f_GetListForType(itemType1);
            m_GoodsPoolDTList.AddRange(StaticValue.m_GoodsPool.f_GetListForType(itemType2));
        }
        else if(itemType1 == 0 && itemType2 == 0) {
            m_GoodsPoolDTList = StaticValue.m_GoodsPool.f_GetList();
        }
        else {
            // A zero first type with a non-zero second type leaves the current list and iPageMax
            // unchanged and skips the rebuild.
            return;
        }



        iPageMax = m_GoodsPoolDTList.Count / iPageNum;
        if (m_GoodsPoolDTList.Count % iPageNum != 0){
            iPageMax = iPageMax + 1;
        }
        Update_List();
    }

    protected virtual void OnDragToChangePage(GameObject obj, bool isPressed){
        // With at most one page, a release is handed to OnDragEnd without changing the page.
        if (iPageMax <= 1){
            OnDragEnd();
            return;
        }
        if (isPressed){
            StopCoroutine("DragEndAnim");
            dragX = Input.mousePosition.x;
        }
        else{
            // dragX is the pointer x when the press began. A leftward move wider than
            // m_dragPercent of the screen width goes to the next page, and the last page wraps to
            // the first.
            if (dragX - Input.mousePosition.x > Screen.width * UIValueCache.m_dragPercent) {
                if (iPage < iPageMax - 1) {
                    iPage++;
                }
                else {
                    iPage = 0;
                }
                // The grid is placed at local x 780 before DragEndAnim starts, and at -780 for a
                // backward swipe below.
                m_UIGrid.transform.localPosition = new Vector3(780, m_UIGrid.transform.localPosition.y, m_UIGrid.transform.localPosition.z);
            }
            else if (dragX - Input.mousePosition.x < -Screen.width * UIValueCache.m_dragPercent) {
                if (iPage > 0) {
                    iPage--;
                }
                else {
                    iPage = iPageMax - 1;
                }
                m_UIGrid.transform.localPosition = new Vector3(-780, m_UIGrid.transform.localPosition.y, m_UIGrid.transform.localPosition.z);
            }
            else {
                OnDragEnd();
                return;
            }

            // The panel's selection is cleared before the new page is built, because the selected
            // slot may not be on the new page.
            m_ItemPanel.Deselect();

            Update_List();
            StartCoroutine("DragEndAnim");
        }
    }
    
    public void GetEquipItemInfo( int iNpcKeyId)
    {
        m_GoodsPoolDTList = StaticValue.m_GoodsPool.f_GetRoleBelongEquipment(iNpcKeyId);
        iPageMax = m_GoodsPoolDTList.Count / iPageNum;
        if (m_GoodsPoolDTList.Count % iPageNum != 0)
        {
            iPageMax = iPageMax + 1;
        }
        Update_List();
    }
    
    public void GetSkillItemInfo()
    {
        if(m_GoodsPoolDTList == null) {
            m_GoodsPoolDTList = new List<GoodsPoolDT>();
        }
        m_GoodsPoolDTList.Clear();
        // Replaces the list with the goods of class 6, so the cleared list above is not the one
        // that gets shown.
        m_GoodsPoolDTList = StaticValue.m_GoodsPool.f_GetListForClass(6);
        iPageMax = m_GoodsPoolDTList.Count / iPageNum;
        if (m_GoodsPoolDTList.Count % iPageNum != 0) iPageMax = iPageMax + 1;
        Update_List();
    }

    public void GetLevelUpItemInfo(string itemString) {
        // itemString holds goods ids separated by "#". For example, "3#7" keeps only the class 8
        // goods whose m_iId is 3 or 7.
        int[] ids = ccMath.f_String2ArrayInt(itemString, "#");
        List<GoodsPoolDT> temList = StaticValue.m_GoodsPool.f_GetListForClass(8);
        m_GoodsPoolDTList = temList.FindAll(p => {
            foreach(int id in ids) {
                if(p.m_iId== id) {
                    return true;
                }
            }
            return false;
        });

        iPageMax = m_GoodsPoolDTList.Count / iPageNum;
        if (m_GoodsPoolDTList.Count % iPageNum != 0) iPageMax = iPageMax + 1;
        Update_List();
    }

    protected override void f_CheckArrowState() {
        if(iPageMax > 1) {
            // Shows the page as 1-based, for example "2/3". With zero or one page it shows "n/1".
            m_PageCount.text = (iPage + 1) + "/" + iPageMax;
        }else {
            m_PageCount.text = (iPage + 1) + "/1";
        }
    }
    #region 功能函数
    protected override void f_InitBehaviour()     //初始化当前页行为
    {
        isRelease = false;
    }
    protected override void f_ReleaseBehaviour()     //释放当前页行为
    {
        // Also hides the shared arrow group and returns to the first page.
        isRelease = true;
        SettingPanelMain.instance.m_ArrowGRP.SetActive(false);
        iPage = 0;
    }

    /// <summary>
    /// Clears the press and drag handlers on each slot's icon while leaving the slot visible.
    /// </summary>
    void UpdateDestory_List() {
        foreach(UISprite go in m_ItemSps) {
            var ii_temp = go.GetComponent<ItemInfo>();
            UIEventListener.Get(ii_temp.m_Icon.gameObject).onPress = null;
            UIEventListener.Get(ii_temp.m_Icon.gameObject).onDrag = null;
        }
    }

    /// <summary>
    /// Hides every slot and clears the same icon handlers.
    /// </summary>
    void Destory_List() {
        foreach (UISprite go in m_ItemSps) {
            go.gameObject.SetActive(false);
            var ii_temp = go.GetComponent<ItemInfo>();
            UIEventListener.Get(ii_temp.m_Icon.gameObject).onPress = null;
            UIEventListener.Get(ii_temp.m_Icon.gameObject).onDrag = null;
        }
    }
    public void f_Open() {
        // Chooses the panel's mode from the list type set in UIValueCache. The level-up and battle
        // types both use selection mode, and any other value leaves the panel's mode unchanged.
        switch(UIValueCache.m_eItemListType) {
            case ItemListType.ITEM_LIST:
                m_ItemPanel.f_ListMode();
                break;
            case ItemListType.ITEM_EQUIP:
                m_ItemPanel.f_EquipMode();
                break;
            case ItemListType.ITEM_LEVELUP:
                m_ItemPanel.f_SelMode();
                break;
            case ItemListType.ITEM_BATTLE:
                m_ItemPanel.f_SelMode();
                break;
        }
        this.gameObject.SetActive(true);
    }
    public void f_Close()
    {
        // Hides the slots before the callback is dropped. f_ReleaseBehaviour then marks the page
        // as released and hides the arrows.
        Destory_List();
        iPage = 0;
        m_Callback = null;
        f_ReleaseBehaviour();
        this.gameObject.SetActive(false);
        m_PageCount.gameObject.SetActive(false);
    }
    #endregion
    // Use this for initialization
    void Start() {
        // The background drag area turns pages even where no slot is under the pointer. OnDestroy
        // removes these handlers.
        UIEventListener.Get(m_DragDomain).onPress = OnDragToChangePage;
        UIEventListener.Get(m_DragDomain).onDrag = OnDragMoveAnim;
    }

    void OnDestroy() {
        UIEventListener.Get(m_DragDomain).onPress = null;
        UIEventListener.Get(m_DragDomain).onDrag = null;
    }
}
