/*
 * Runs the shop window, with an item tab showing diamonds and an honor tab showing exploit points.
 * Clicking an item stores it as the pending purchase and opens a confirm dialog. Confirming calls
 * BuyItem, which checks bag space and the balance in the item's currency before sending the
 * purchase. CallBack_ShopDT_SuccessOrDefeat reports the reply using the stored item. OnDisable
 * clears the pending item and hides both balance labels.
 */
using UnityEngine;

public class ShopMain : MonoBehaviour {

    public UILabel      m_diamond;
    public UILabel      m_honor;

    public ShopPanel m_ShopPanel;
    public GameObject m_BGGRP;
    public GameObject m_ShopItemGRP;
    public GameObject m_ShopHonorGRP;

    ShopDT _ShopDT;

    public void f_OpenItemShop()
    {

        // The balance labels' parents are toggled so that only the current tab's currency shows.
        m_diamond.transform.parent.gameObject.SetActive(true);
        m_honor.transform.parent.gameObject.SetActive(false);

        Update_Money();

        m_ShopPanel.f_OpenItemShop();
        m_ShopItemGRP.SetActive(true);
        m_ShopHonorGRP.SetActive(false);
    }

    public void f_OpenHonorExchange()
    {
		// The honor tab does nothing further when this button lock check fails.
		if( !UITools.f_CheckButtonLock(190016) )
			return;
		
        m_diamond.transform.parent.gameObject.SetActive(false);
        m_honor.transform.parent.gameObject.SetActive(true);

        Update_Money();

        m_ShopPanel.f_OpenHonorShop();
        m_ShopItemGRP.SetActive(false);
        m_ShopHonorGRP.SetActive(true);
    }
    public void Update_Money()
    {
        m_diamond.text = StaticValue.m_PlayerDT.m_iMoneyDiamond.ToString();
        m_honor.text = StaticValue.m_PlayerDT.m_iExploit.ToString();
    }

    public void CallBack_ShopDT_SuccessOrDefeat(object data)
    {
        int result = (int)data;

        if (result == (int)eMsgOperateResult.OR_Succeed)
        {
            // The pending item is null if the window was disabled before the reply arrived, and
            // the failure text is then shown.
            if (_ShopDT != null)
            {
                Update_Money();
                string str = string.Format("购买{0}个{1}成功！", _ShopDT.BuyNum, _ShopDT.m_GoodDT.ItemName);
                SettingPanelMain.instance.ShowTextAnim_ResultInfo(str, 35);
            }
            else
                SettingPanelMain.instance.ShowTextAnim_ResultInfo("购买物品失败!", 35);
        }
        else
        {
            SettingPanelMain.instance.ShowTextAnim_ResultInfo("购买物品失败!", 35);
        }
    }

    public void CallBack_PushShopDT_SuccessOrDefeat(object data)
    {

    }

    public void f_Click2ByItem(ShopDT temp)
    {
        if (temp == null)
            return;

        UITools.f_HeroPoolBackup();
        _ShopDT = temp;
		
		UIValueCache.m_userEffect = temp.m_GoodDT.UseEffect;
		
        string coinTxt = string.Empty;

        // BuyType 1, 2 and 9 name gold, diamonds and exploit; any other type leaves the currency
        // text empty.
        switch (_ShopDT.BuyType)
        {
            case 1:
                coinTxt += "金币";
                break;
            case 2:
                coinTxt += "钻石";
                break;
            case 9:
                coinTxt += "功勋";
                break;
        }

        System.String str1 = _ShopDT.BuyNum.ToString();
        System.String str2 = _ShopDT.m_GoodDT.ItemName;

        string describe = UITools.GetItemDes(_ShopDT.m_GoodDT , false);

        // The shown price treats Discount as a percentage: BuyPrice 200 with Discount 80 reads
        // 160. The bracketed hex codes are NGUI color tags, and [-] ends a color.
        string coinNum = string.Format("[D6AA5B]花费[00FF00] {0} [-]{1}购买[00FF00] {2} [-]个{3}", _ShopDT.BuyPrice * _ShopDT.Discount * 0.01f, coinTxt, str1, str2);

        SettingPanelMain.instance.f_Show2Confirm(_ShopDT.m_GoodDT.ItemName, describe, coinNum, BuyItem);
    }

    void BuyItem(Object obj)
    {
        // Bag space is checked first. When the items will not fit, f_Close is cached as a callback
        // and go-to-panel prompt 3 is shown.
        if (!StaticValue.m_GoodsPool.f_CheckCanInPack(_ShopDT.m_GoodDT.Id, _ShopDT.BuyNum))
        {


            UIValueCache.m_shCallback = f_Close;
            SettingPanelMain.instance.f_ShowResultGo2Panel(3, string.Empty);
            return;
        }

        //金币不足,进行跳转
        if (_ShopDT.BuyType == 1 && StaticValue.m_PlayerDT.m_iMoneyGame < _ShopDT.BuyPrice)
        {
            SettingPanelMain.instance.f_ShowResultGo2Panel(1, string.Empty);
            return;
        }
        //钻石不足弹出确认对话框
        else if (_ShopDT.BuyType == 2 && StaticValue.m_PlayerDT.m_iMoneyDiamond < _ShopDT.BuyPrice)
        {
            SettingPanelMain.instance.f_ShowResult("钻石币不足!", null, "确定", false);
            return;
        }
        else if (_ShopDT.BuyType == 9 && StaticValue.m_PlayerDT.m_iExploit < _ShopDT.BuyPrice)
        {
            SettingPanelMain.instance.f_ShowResult("功勋总值不足!", null, "确定", false);
            return;
        }

        GameSocket.GetInstance().f_ShopBuy(_ShopDT, CallBack_ShopDT_SuccessOrDefeat, this);
    }

    public void f_Open()
    {
        gameObject.SetActive(true);
        m_BGGRP.SetActive(true);
        f_OpenItemShop();
        SettingPanelMain.instance.f_CloseMainPage();
        m_ShopPanel.m_UIScrollView.gameObject.SetActive(true);
    }

    public void f_Close()
    {
        m_ShopPanel.f_Close();
        m_ShopItemGRP.SetActive(false);
        m_ShopHonorGRP.SetActive(false);
        gameObject.SetActive(false);
        m_BGGRP.SetActive(false);
        SettingPanelMain.instance.f_OpenMainPage();
        m_ShopPanel.m_UIScrollView.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        _ShopDT = null;
        m_diamond.transform.parent.gameObject.SetActive(false);
        m_honor.transform.parent.gameObject.SetActive(false);
    }
}
