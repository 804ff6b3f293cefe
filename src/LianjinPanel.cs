/*
 * Alchemy panel that buys gold with diamonds through shop item 13, loaded in Start. f_Lianjin
 * checks the diamond cost and the use count against the VIP limit before sending the purchase. The
 * callback shows the gold gained or a localized error, then dispatches UI_UPDATE_VIEW, which Start
 * routed to LianjinView.f_MsgUpdate.
 */
using UnityEngine;

public class LianjinPanel : FLEventDispatcherMono 
{
	public LianjinView m_LianjinView;
	
	private ShopDT _ShopDT;
	
	public void f_Lianjin()
	{
		// The cost rises by 5 every five uses. With 0 to 3 uses it is 5. With 4 to 8 uses it is
		// 10, because (4 + 1) / 5 = 1.
		int needDiamond = 5+5*((StaticValue.m_PlayerDT.m_iGoldTimes+1)/5);
		string content = string.Empty;
		if(StaticValue.m_PlayerDT.m_iMoneyDiamond < needDiamond )
		{
			content = "钻石不足!";
			SettingPanelMain.instance.f_ShowResult(content,new ccU3DEngine.ccCallback(SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Pay),"前往充值",true);
			return;	
		}
		if(StaticValue.m_PlayerDT.m_iGoldTimes >= StaticValue.m_PlayerDT.m_VipLvDT.BuyColdLimit)
		{
			content = "炼金次数已达当前VIP等级上限!";
			SettingPanelMain.instance.f_ShowResult(content,new ccU3DEngine.ccCallback(SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Pay),"提升VIP等级",true);
			return;
		}
		GameSocket.GetInstance().f_ShopBuy(_ShopDT,CallBack_ShopDT_SuccessOrDefeat,this);	
	}
	
	private void CallBack_ShopDT_SuccessOrDefeat(object data)
	{
		// The data is a result code, where 0 means success. Any other code is turned into its
		// eMsgOperateResult name and used as a localization key.
		int result = (int)data;
		string content = string.Empty;
		if(result == 0)
		{
			// AddCoin is the amount the view showed before this purchase, read before the refresh
			// below changes it.
			content = "金币 + "+m_LianjinView.AddCoin;
			SettingPanelMain.instance.ShowTextAnim_ResultInfo(content,35);
		}
		else
		{
			SettingPanelMain.instance.f_ShowResult(LanguageManager.GetKey(((eMsgOperateResult)result).ToString()),null,"确定",false);
		}
		
		// The view is refreshed after both success and failure, so the cost and count follow the
		// server state.
		f_Update_View();
	}
	public void f_Update_View() {
        FLEventBase flEvent = new FLEventBase(UIMessageDef.UI_UPDATE_VIEW);
        DispatchEvent(flEvent);
    }
	public void f_Open()
	{
		m_LianjinView.f_Open();
		f_Update_View();
	}
	
	public void f_Close()
	{
	    m_LianjinView.f_Close();
	}
	
	
	void Start()
	{
	    _ShopDT = glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_Get(13);
		AddEventListener(UIMessageDef.UI_UPDATE_VIEW, m_LianjinView.f_MsgUpdate);
	}
	
	void OnDestroy() {
        RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_LianjinView.f_MsgUpdate);
    }
}
