/*
 * Paged shop list built on UIDragMainV2. f_OpenItemShop and f_OpenHonorShop set the mode and reset
 * to page 0. They request goods, the item shop through f_Load and the honor shop through
 * f_GetListForBuyType9(0), and highlight the matching tab. On the first open they also enable the
 * shared drag area and call InitBehaviour. CallBack_GetGoodsList filters and sorts the reply,
 * recounts the pages, fills the cached prefab slots for the current page and then plays the panel
 * animation. f_Close undoes the open-time setup. While the honor shop is shown, Update writes a
 * countdown to the end of the server day.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;
using System;

public class ShopPanel : UIDragMainV2
{
    public UIScrollView m_UIScrollView;

    public UISprite m_BtnItemShop;
    public UISprite m_BtnHonorShop;

    public UILabel m_TimeCount;

    List<ShopDT> _ShopDT;

    /// <summary>
    /// Makes sure the drag area and InitBehaviour are set up once per open, until f_Close clears
    /// this again.
    /// </summary>
    private bool _bIsOpen = false;
    private bool isItemShop = false;

    protected override float XPos
    {
        get
        {
            return 180f;
        }
    }

    public ShopPanel()
    {
    }

    public void f_BtnRefreshShop()
    {
        // After confirmation, RefreshShop requests the list through f_GetListForBuyType9 with 1,
        // and the reply comes back through CallBack_GetGoodsList.
        string strConfirm = "本次刷新需要消耗 5 钻石";

        SettingPanelMain.instance.f_Show2Confirm(strConfirm, RefreshShop);
    }

    void RefreshShop(GameObject obj)
    {
        glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_GetListForBuyType9(1, CallBack_GetGoodsList, this);
    }

    protected void CallBack_GetGoodsList(object oData)
    {
        SettingPanelMain.instance.f_CloseWaitHint();

        List<ShopDT> tempShopDT = (List<ShopDT>)oData;


        if (isItemShop)
        {

            // An empty or null reply in item mode is replaced by the local lists for buy types 1
            // and 2 joined together.
            if (tempShopDT == null || tempShopDT.Count == 0)
            {
                tempShopDT = glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_GetListForBuyType(1);
                tempShopDT.AddRange(glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_GetListForBuyType(2));
            }
 

        }


        // One list is kept and refilled on each reply, so the click lookup always searches the
        // latest goods.
        if (_ShopDT == null)
            _ShopDT = new List<ShopDT>();

        _ShopDT.Clear();


        if (tempShopDT != null)
        {
            for (int i = 0; i < tempShopDT.Count; i++)
            {
                // Entries with iDisplay 1 are left out of the list.
                if (tempShopDT[i].iDisplay == 1) continue;  //是否显示道具商店并是否开起
                _ShopDT.Add(tempShopDT[i]);
            }

            // Sorts by iSortId ascending; List.Sort is not stable, so items with equal keys may
            // appear in any order.
            _ShopDT.Sort((ShopDT p, ShopDT t) =>
            {
                if (p.iSortId < t.iSortId)
                {
                    return -1;
                }
                else if (p.iSortId > t.iSortId)
                {
                    return 1;
                }

                return 0;
            });
        }

        Update_List();


        // Plays the entry animation over the slots only after they have been filled.
        m_shAnimCallBackParam(m_PrefCaches, true, XPos);
    }

    protected override void Create_List()
    {
        f_ResetPrefCaches();
        int tiIndex = 0;
        // Fills slots for one page. With iPageNum 6 and iPage 2, indices 12 to 17 go to slots 0 to
        // 5; with only 14 items, just slots 0 and 1 are filled.
        for (int i = iPage * iPageNum; i < _ShopDT.Count; i++)
        {
            if (i >= iPage * iPageNum && i < (iPage + 1) * iPageNum)
            {
                m_PrefCaches[tiIndex].f_Init(_ShopDT[i], UITools.ShowItemInfo, f_Click2ByItem, OnDragToChangePage);
                tiIndex++;
            }
        }
    }

    protected override void Update_List()
    {
        // Rounds up: 14 items at 6 per page gives 2, plus 1 for the remainder, so 3 pages. An
        // empty list gives 0.
        iPageMax = _ShopDT.Count / iPageNum;
        if (_ShopDT.Count % iPageNum != 0)
        {
            iPageMax = iPageMax + 1;
        }

        f_CheckArrowState();

        Create_List();
    }

    public void f_ResetPrefCaches()
    {
        int tiIndex = 0;

        foreach (PrefCacheBase o in m_PrefCaches)
        {
            // Every slot is renamed to its index and hidden before a page is filled.
            o.name = tiIndex.ToString();
            o.gameObject.SetActive(false);
            tiIndex++;
        }
    }

    protected void f_Click2ByItem(GameObject obj)
    {
        // The clicked object's name is expected as "Id#BuyNum"; both parts must match the same
        // entry, so the same Id at different BuyNum values is kept apart.
        int[] id = ccMath.f_String2ArrayInt(obj.name, "#");

        ShopDT tShopDT = _ShopDT.Find(p => (p.Id == id[0] && p.BuyNum == id[1]));

        SettingPanelMain.instance.shopMain.f_Click2ByItem(tShopDT);
    }

    public void f_OpenItemShop()
    {
        isItemShop = true;
        iPage = 0;
        SettingPanelMain.instance.f_ShowWaitHint();
        m_TimeCount.text = string.Empty;
        glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_Load(CallBack_GetGoodsList, this);

        UITools.SetOrCancleHighlight(m_BtnHonorShop, false);
        UITools.SetOrCancleHighlight(m_BtnItemShop, true);

        if (_bIsOpen == false)
        {
            _bIsOpen = true;
            SettingPanelMain.instance.m_DragDomain.SetActive(true);

            // A press on the shared drag area is routed to the page-change handler.
            UIEventListener.Get(SettingPanelMain.instance.m_DragDomain).onPress = OnDragToChangePage;

            InitBehaviour();
        }
    }

    public void f_OpenHonorShop()
    {
        isItemShop = false;
        iPage = 0;
        SettingPanelMain.instance.f_ShowWaitHint();
        glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_GetListForBuyType9(0, CallBack_GetGoodsList, this);

        UITools.SetOrCancleHighlight(m_BtnItemShop, false);
        UITools.SetOrCancleHighlight(m_BtnHonorShop, true);
        if (_bIsOpen == false)
        {
            _bIsOpen = true;
            SettingPanelMain.instance.m_DragDomain.SetActive(true);

            UIEventListener.Get(SettingPanelMain.instance.m_DragDomain).onPress = OnDragToChangePage;

            InitBehaviour();
        }
    }

    /// <summary>
    /// Reverses the first-open setup: clears the flag, hides the slots, the drag area, the arrows
    /// and the page count, and unhooks the press handler and the scroll view.
    /// </summary>
    public void f_Close()
    {
        _bIsOpen = false;
        ReleaseBehaviour();
        f_ResetPrefCaches();

        SettingPanelMain.instance.m_DragDomain.SetActive(false);
        UIEventListener.Get(SettingPanelMain.instance.m_DragDomain).onPress = null;
        SettingPanelMain.instance.m_DragDomain.GetComponent<UIDragScrollView>().scrollView = null;
        SettingPanelMain.instance.m_ArrowGRP.SetActive(false);
        SettingPanelMain.instance.m_PageCount.gameObject.SetActive(false);
    }


    void Awake()
    {
        // Binds the entry-animation delegate that CallBack_GetGoodsList calls.
        m_shAnimCallBackParam = new shAnimCallBackParam(SettingPanelMain.instance.m_UIAnimationTools.f_Anim_Two);
    }

    void Update()
    {
        if (!isItemShop)
        {

            DateTime dt = new DateTime();
            dt = ccMath.time_t2DateTime(GameSocket.GetInstance().f_GetServerTime());

            // Time left until 23:59:59 server time: at 21:15:30 this gives 02:44:29.
            int hour = 23 - dt.Hour;
            int minute = 59 - dt.Minute;
            int second = 59 - dt.Second;

            m_TimeCount.text = string.Format("{0}:{1}:{2}", hour.ToString("D2"), minute.ToString("D2"), second.ToString("D2"));
        }
    }


}
