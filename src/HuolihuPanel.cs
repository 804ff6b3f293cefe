/*
 * Handles the paid energy purchase ("prayer"). It checks the diamond cost and the VIP daily limit,
 * then sends a shop purchase for the entry loaded in Start. After the reply it dispatches
 * UI_UPDATE_VIEW so HuolihuView recomputes its labels. f_Open sets the global open-panel flag,
 * which f_Close clears.
 */
using UnityEngine;

public class HuolihuPanel : FLEventDispatcherMono
{
    public HuolihuView m_Huolihu;

    private ShopDT _ShopDT;

    public void f_Qidao()
    {
        //如果钻石数不够购买则弹出提示，并进行选择是否充值                
		int need=5+5*((StaticValue.m_PlayerDT.m_iEnergyTimes+1)/3);
        string temp = string.Empty;
        if (StaticValue.m_PlayerDT.m_iMoneyDiamond < need)
        {
            temp = "钻石不足!";
            SettingPanelMain.instance.f_ShowResult(temp, SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Pay, "前往充值", true);
            return;
        }
        else if (StaticValue.m_PlayerDT.m_iEnergyTimes >= StaticValue.m_PlayerDT.m_VipLvDT.BuyEnargyPointLimit)
        {
            temp = "祈祷次数已达当前VIP等级上限!";
            SettingPanelMain.instance.f_ShowResult(temp, SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Pay, "提升VIP等级", true);
            return;

        }
        GameSocket.GetInstance().f_ShopBuy(_ShopDT, CallBack_ShopDT_SuccessOrDefeat, this);
    }



    void CallBack_ShopDT_SuccessOrDefeat(object data)
    {
        int result = (int)data;
        // The view is redrawn before the result is inspected, so it refreshes for both outcomes.
        f_Update_View();
        string temp = string.Empty;
        if (result == (int)eMsgOperateResult.OR_Succeed)
        {
            temp = "活力 + 100";
            SettingPanelMain.instance.ShowTextAnim_ResultInfo(temp, 35);
        }
        else
        {
            // A failure code becomes display text by using its enum member name as a language key.
            SettingPanelMain.instance.f_ShowResult(LanguageManager.GetKey(((eMsgOperateResult)((int)data)).ToString()), null, "确定", false);
        }
    }

    #region event

    //***********************事件***********************
    public void f_Update_View()
    {
        FLEventBase evt = new FLEventBase(UIMessageDef.UI_UPDATE_VIEW, null);

        DispatchEvent(evt);
    }
    //***********************事件***********************

    #endregion

	public void f_Open()
	{
        StaticValue.m_isOpenUIPanel = true;
		m_Huolihu.f_Open();

		f_Update_View();
	}
	
	public void f_Close()
	{
        StaticValue.m_isOpenUIPanel = false;
        m_Huolihu.f_Close();
	}

    void Start()
    {
        // Every purchase from this panel uses shop entry 12, fetched once here.
        _ShopDT = glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_Get(12);
        AddEventListener(UIMessageDef.UI_UPDATE_VIEW, m_Huolihu.f_MsgUpdate);
    }

    void OnDestroy()
    {
        RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_Huolihu.f_MsgUpdate);
    }
}
