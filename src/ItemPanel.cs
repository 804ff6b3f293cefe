/*
 * Drives the bag screen's detail area and action buttons on top of ItemManager's grid.
 * f_OpenItemPanel records a type filter and calls Update_List, which installs GetItemInfo as the
 * slot callback and asks the manager to load that filter. Clicking a slot stores a cloned
 * GoodsPoolDT in _GoodsPoolDT, fills the labels and unlocks the use and sell buttons the goods
 * allow. Using, selling and bag expansion each send a request through GameSocket, and their
 * callbacks update the labels or reload the list. UIValueCache.spCache holds the highlighted slot
 * background that is shared with other screens.
 */
using UnityEngine;
using ccU3DEngine;

public class ItemPanel : MonoBehaviour {

    public ItemManager m_ItemManager;
    public ItemMain m_ItemMain;
    public UILabel itemName;
    public UILabel itemDescription;
    public UILabel itemBagLimit;
    public UILabel itemPrice;
    public UILabel m_CoinLabel;
    public UILabel m_SelItemLabel;
    public GameObject m_BagGRP;
    public UISprite m_BtnUseGood;
    public UISprite m_BtnSellGood;
    public GameObject m_BtnEquip;
    public GameObject m_BtnDisembark;

    /// <summary>
    /// The type filter passed on each reload. A second type of 0 means that only the first type is
    /// shown.
    /// </summary>
    private int iItemType1;
    private int iItemType2;
    /// <summary>
    /// Read by ItemManager.Create_List. When true, every slot is hidden before the list is rebuilt.
    /// </summary>
    private bool _needRefresh;
    /// <summary>
    /// The currently selected goods, held as a clone. Null means nothing is selected, and use, sell
    /// and equip do nothing.
    /// </summary>
    private GoodsPoolDT _GoodsPoolDT;
    public bool NeedRefresh { get { return _needRefresh; } }

    public void f_OpenItemPanel(int iType1,int iType2 = 0){
        if(!this.gameObject.activeSelf) {
            this.gameObject.SetActive(true);
        }
        // Equip lists hide the bag group, and every other list type shows it.
        if(UIValueCache.m_eItemListType == ItemListType.ITEM_EQUIP) {
            m_BagGRP.SetActive(false);
        }else {
            m_BagGRP.SetActive(true);
        }
        iItemType1 = iType1;
        iItemType2 = iType2;
        _needRefresh = true;
        Update_List();
    }

    /// <summary>
    /// 装备模式(目前)
    /// </summary>
    public void f_EquipMode() {
        m_SelItemLabel.transform.parent.gameObject.SetActive(true);
        m_SelItemLabel.text = "选择装备";
        m_BagGRP.SetActive(false);
        m_BtnUseGood.gameObject.SetActive(false);
        m_BtnSellGood.gameObject.SetActive(false);
    }

    public void f_SelMode() {
        m_SelItemLabel.transform.parent.gameObject.SetActive(true);
        m_SelItemLabel.text = "选择道具";
        m_BagGRP.SetActive(false);
        m_BtnUseGood.gameObject.SetActive(false);
        m_BtnSellGood.gameObject.SetActive(false);
    }

    public void f_ListMode() {
        m_SelItemLabel.transform.parent.gameObject.SetActive(false);
        m_SelItemLabel.text = string.Empty;
        m_BagGRP.SetActive(true);
        m_BtnUseGood.gameObject.SetActive(false);
        m_BtnSellGood.gameObject.SetActive(false);
    }

    void Update_List() {
		// Installs the callback first, because the slots capture m_Callback while the load
		// rebuilds them.
		m_ItemManager.m_Callback = GetItemInfo;
        m_ItemManager.f_GetByClass2(iItemType1, iItemType2);
	}


    public void Deselect()
    {
        // Acts only when something is selected, so a page change with no selection leaves the
        // labels as they are.
        if(_GoodsPoolDT != null) {
            _GoodsPoolDT = null;
            UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
            UITools.BtnLockOrUnlock(m_BtnUseGood, true, 2);
            UITools.BtnLockOrUnlock(m_BtnSellGood, true, 2);
            m_BtnUseGood.gameObject.SetActive(false);
            m_BtnSellGood.gameObject.SetActive(false);
            itemPrice.text = string.Empty;
            itemName.text = string.Empty;
            itemDescription.text = string.Empty;
        }
    }

  

    public void f_UseGoods()
    {
        if(_GoodsPoolDT == null) {
            return;
        }

        // Only class 10 goods can be used from the bag, and any other goods do nothing. Type 4
        // within that class first backs up the hero pool through UITools.f_HeroPoolBackup.
        if (_GoodsPoolDT.m_GoodDT.Class == 10){
            if (_GoodsPoolDT.m_GoodDT.iType == 4){
                UITools.f_HeroPoolBackup();
            }
            SettingPanelMain.instance.f_ShowWaitHint();
            GameSocket.GetInstance().f_UseGoodsForPackage(_GoodsPoolDT.m_iKeyId, Callback_UseGoods, this);
        }
    }

    private void Callback_UseGoods(object data)
    {
        int iValue = (int)data;
        string message = string.Empty;
        SettingPanelMain.instance.f_CloseWaitHint();
        if (iValue == 0){
            // The name is read before the goods are fetched again, because the re-fetch below
            // returns null once the stack is used up.
            message = string.Format("{0}使用成功!", _GoodsPoolDT.m_GoodDT.ItemName);
            _GoodsPoolDT = StaticValue.m_GoodsPool.f_GetGoodPoolDT(_GoodsPoolDT.m_iKeyId);
            // If the goods are gone, the details are cleared and every slot is hidden while the
            // list reloads. If some remain, the reload keeps slots visible and the selection now
            // points to the fresh pool entry.
            if(_GoodsPoolDT == null) {
                UITools.SetOrCancleHighlight(UIValueCache.spCache,false);
                UITools.BtnLockOrUnlock(m_BtnUseGood, true, 2);
                UITools.BtnLockOrUnlock(m_BtnSellGood, true, 2);
                itemPrice.text = string.Empty;
                itemName.text = string.Empty;
                itemDescription.text = string.Empty;
                _needRefresh = true;
                Update_List();
            }else {
                _needRefresh = false;
                Update_List();
            }
        }
        else{
            message = string.Format("{0}使用失败!", _GoodsPoolDT.m_GoodDT.ItemName);
        }

        SettingPanelMain.instance.ShowTextAnim_ResultInfo(message);
    }

    /// <summary>
    /// 物品出售
    /// </summary>
    public void f_SellGoods()
    {
		if (_GoodsPoolDT == null || _GoodsPoolDT.m_GoodDT.Sold == 0)
            return;

        // SellPrice is split on ";" and element 1 is the unit price. The whole stack is offered,
        // so a unit price of 25 with 4 held gives 100.
        int[] iSellPrice = ccMath.f_String2ArrayInt(_GoodsPoolDT.m_GoodDT.SellPrice, ";");
        int iMoney = _GoodsPoolDT.m_iHaveNum * iSellPrice[1];

        string message = string.Format("出售{0}将获得[00FF00] {1} [-]金币", _GoodsPoolDT.m_GoodDT.ItemName, iMoney);
        SettingPanelMain.instance.f_Show2Confirm(message, ConfirmToSell);
    }

    private void ConfirmToSell(UnityEngine.GameObject obj)
    {
		// The labels are cleared and the coin sound plays as soon as the request is sent, before
		// the server answers.
		if (_GoodsPoolDT.m_GoodDT.Sold == 1)
		{
			// Sells m_iHaveNum, the full count held, in one request.
			GameSocket.GetInstance().f_ShopSale(_GoodsPoolDT.m_iKeyId, _GoodsPoolDT.m_iHaveNum, Callback_SellItemPanel, this);

            itemDescription.text = string.Empty;
            itemName.text = string.Empty;
            itemPrice.text = string.Empty;

            SoundPool.GetInstance().PlaySound("Coin");
		}
        else
        {
            SettingPanelMain.instance.f_CloseWaitHint();

            Debug.LogWarning("该物品不可出售!!!");
        }
    }

    private void Callback_SellItemPanel(object data)
    {
        int iValue = (int)data;

        // On success the selection is cleared and the list reloads without changing _needRefresh.
        // The coin label is then read again from the player data.
        if(iValue == 0)
        {
            SettingPanelMain.instance.f_CloseWaitHint();
            Deselect();
            Update_List();
            m_CoinLabel.text = string.Empty + StaticValue.m_PlayerDT.m_iMoneyGame;
        }
        else
        {
            string strContent = "售出物品失败！";
            SettingPanelMain.instance.f_ShowResult(strContent);
        }
    }
    /// <summary>
    /// 装备预览信息
    /// </summary>
    /// <param name="data"></param>
    public void PreviewEquipInfo(object data) {
        var temp = (ItemInfo)data;
        _GoodsPoolDT = temp.GoodsPoolDT.Clone();
        // Goods with m_iIsSet above zero show the disembark button instead of the equip button.
        if(_GoodsPoolDT.m_iIsSet > 0) {
            m_BtnDisembark.SetActive(true);
            m_BtnEquip.SetActive(false);
        }else {
            m_BtnDisembark.SetActive(false);
            m_BtnEquip.SetActive(true);
        }
        
        // Removes the highlight from the previously cached background, caches this slot's
        // background and highlights it, so only one slot is highlighted at a time.
        UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
        UIValueCache.spCache = temp.m_BG;
        UITools.SetOrCancleHighlight(temp.m_BG, true);
        itemPrice.text = string.Empty;
        itemName.text = _GoodsPoolDT.m_GoodDT.ItemName;
        itemDescription.text = _GoodsPoolDT.m_GoodDT.ItemDescribe;
    }

    /// <summary>
    /// 选择装备
    /// </summary>
    public void f_SelectItemEquip() {
        if(_GoodsPoolDT == null) {
            return;
        }
        // Both equip buttons are hidden, and the selection is passed to the info panel's
        // SetInfoEquip.
        m_BtnEquip.SetActive(false);
        m_BtnDisembark.SetActive(false);
        SettingPanelMain.instance.infoPanel.SetInfoEquip(_GoodsPoolDT);
    }
    
    public void GetItemInfo(object data)
    {
        ItemInfo tItemInfo = (ItemInfo)data;
        _GoodsPoolDT = tItemInfo.GoodsPoolDT.Clone();
        m_BtnUseGood.gameObject.SetActive(true);
        m_BtnSellGood.gameObject.SetActive(true);
        // Each button is locked first and then unlocked only when allowed: use for class 10 goods,
        // and sell when Sold is 1.
        UITools.BtnLockOrUnlock(m_BtnUseGood, true, 2);
        if (_GoodsPoolDT.m_GoodDT.Class == 10)
        {
            UITools.BtnLockOrUnlock(m_BtnUseGood, false, 2);
        }
        UITools.BtnLockOrUnlock(m_BtnSellGood, true, 2);
        if(_GoodsPoolDT.m_GoodDT.Sold == 1)
        {
            UITools.BtnLockOrUnlock(m_BtnSellGood, false, 2);
        }
        UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
        UIValueCache.spCache = tItemInfo.m_BG;
        UITools.SetOrCancleHighlight(tItemInfo.m_BG, true);
        
        itemPrice.text = GetItemPrice(_GoodsPoolDT);
        itemName.text = _GoodsPoolDT.m_GoodDT.ItemName;
        itemDescription.text = UITools.GetItemDes(_GoodsPoolDT.m_GoodDT,false);
    }
    
    private string GetItemPrice(GoodsPoolDT tGoodsPoolDT)
    {
        string strTitle = "[FF6464]不可售出";
        // Goods with Sold 0 or an empty SellPrice show the red "not sellable" text. Otherwise
        // element 1 of the ";"-separated SellPrice follows the gold-coloured unit-price title.
        if (tGoodsPoolDT.m_GoodDT.Sold == 0 || tGoodsPoolDT.m_GoodDT.SellPrice == string.Empty)
            return strTitle;
        string[] iSellPrice = ccMath.f_String2ArrayString(tGoodsPoolDT.m_GoodDT.SellPrice, ";");
        strTitle = "[FFD864]单价:";
        return strTitle + iSellPrice[1];
    }

    public void f_Reset_View()
    {
        UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
        itemPrice.text = string.Empty;
        itemName.text = string.Empty;
        itemDescription.text = string.Empty;
        UITools.BtnLockOrUnlock(m_BtnUseGood, true, 2);
        UITools.BtnLockOrUnlock(m_BtnSellGood, true, 2);
        m_BtnEquip.SetActive(false);
        m_BtnDisembark.SetActive(false);
    }

    public void f_BuyBagLimit()
    {
        string message = string.Empty;
        // Stops once the number of expansions reaches the VIP level's ItemBagLimit.
        if (StaticValue.m_PlayerDT.m_iBagExpandTimes >= StaticValue.m_PlayerDT.m_VipLvDT.ItemBagLimit)
        {
            message = "背包扩展次数已达当前VIP等级上限!";
            SettingPanelMain.instance.f_ShowResult(message);
            return;
        }

        ShopDT tShopDT = glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_Get(14); // 找到扩展背包的道具
        // The price rises by 30 every four expansions, using integer division. For example, 0 to 3
        // expansions cost 10, 4 to 7 cost 40, and 9 costs 70.
        int iNeedMoney = 10 + 30 * (StaticValue.m_PlayerDT.m_iBagExpandTimes / 4);
        message = "是否花费 [00FF00]{0}[-] 钻石扩展10个背包格?";
        SettingPanelMain.instance.f_Show2Confirm(string.Format(message, iNeedMoney), BuyBagLimit);
    }

    private void BuyBagLimit(UnityEngine.Object obj)
    {
        ShopDT tShopDT = glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_Get(14); // 找到扩展背包的道具
        // The price is worked out again at confirm time, and the diamonds are checked locally
        // before any request is sent.
        int iNeedMoney = 10 + 30 * (StaticValue.m_PlayerDT.m_iBagExpandTimes / 4);
        if (StaticValue.m_PlayerDT.m_iMoneyDiamond < iNeedMoney)
        {//钻石不足
            string message = "钻石不足!";
            SettingPanelMain.instance.f_ShowResult(message, SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Pay,"前往充值",true);
            return;
        }
        GameSocket.GetInstance().f_ShopBuy(tShopDT, CallBack_BagExpand_SuccessOrDefeat, this);
    }

    void CallBack_BagExpand_SuccessOrDefeat(object data)
    {
        int iValue = (int)data;
        string strContent = string.Empty;
        // A code of 1 offers the top-up button and 0 refreshes the bag count label. Any other code
        // shows nothing.
        if (iValue == 1)//钻石不足
        {
            strContent = "钻石币不足!";
            SettingPanelMain.instance.f_ShowResult(strContent, SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Pay, "前往充值", true);
        }
        else if (iValue == 0)
        {
            strContent = "背包扩展成功!";
            SettingPanelMain.instance.ShowTextAnim_ResultInfo(strContent);
            itemBagLimit.text = StaticValue.m_GoodsPool.f_GetAllGoodsNum() + " / " + StaticValue.m_PlayerDT.m_iItemBagLimit;
        }
    }

    void OnDisable() {
        // Whenever the panel is hidden, the labels and highlight are cleared and the use and sell
        // buttons are hidden.
        f_Reset_View();
        m_BtnUseGood.gameObject.SetActive(false);
        m_BtnSellGood.gameObject.SetActive(false);
    }
}
