/*
 * Runs the lottery panel. Three entry points check the player's balance and bag space, set a draw
 * type (1, 2 or 3) in iChoujiangType and send one request through GameSocket. The reply callback
 * refreshes the shown balances and passes the returned list to m_ChoujiangResultShow. The held
 * count of item GloData.glo_LotteryId also controls a hint on m_DianquanButtonSp: five or more
 * opens it, and fewer closes it.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 抽奖界面
/// </summary>
public class ChoujiangMain : AllPanelMain
{
    public UILabel m_choujiangquan;
    public UILabel m_diamond;
    public UISprite m_DianquanButtonSp;
    /// <summary>
    /// 抽奖展示界面
    /// </summary>
    public ChoujiangResultShow m_ChoujiangResultShow;
    /// <summary>
    /// Draw type of the latest request (1, 2 or 3). The reply callback reads it, so each entry
    /// point sets it just before calling Send2Srv.
    /// </summary>
    int iChoujiangType;//1,点券  2,钻石
    /// <summary>
    /// Cached count of item GloData.glo_LotteryId, refreshed only in Update_Money.
    /// </summary>
    int iHaveChoujiangquan;
    public void DianquanLottery()
    {
        // A cached count of 4 or less stops here with a message, and nothing is sent.
        if (iHaveChoujiangquan < 5)
        {
            SettingPanelMain.instance.f_ShowResult("幸运符不足，无法进行寻宝！", null, "确定");
            return;
        }
        // The bag counts as full once held goods reach the limit, e.g. 100 of 100. The panel close
        // is stored as the prompt's callback.
        if (StaticValue.m_PlayerDT.m_iItemBagLimit <= StaticValue.m_GoodsPool.f_GetAllGoodsNum())
        {
            UIValueCache.m_shCallback = f_ClosePanel;
            SettingPanelMain.instance.f_ShowResultGo2Panel(3);
            return;
        }
        iChoujiangType = 1;
        Send2Srv(iChoujiangType);
    }
    public void Lottery()
    {
        if (StaticValue.m_PlayerDT.m_iMoneyDiamond < 50)
        {
            string msg = "钻石币不足，无法进行寻宝！";
            SettingPanelMain.instance.f_ShowResult(msg, SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Pay, "前往充值", true);
            return;
        }
        if (StaticValue.m_PlayerDT.m_iItemBagLimit <= StaticValue.m_GoodsPool.f_GetAllGoodsNum())
        {
            UIValueCache.m_shCallback = f_ClosePanel;
            SettingPanelMain.instance.f_ShowResultGo2Panel(3);
            return;
        }
        iChoujiangType = 2;
        Send2Srv(iChoujiangType);
    }
	public void Lottery10()
	{
		// Same checks as Lottery, but with a 450 diamond threshold.
		if (StaticValue.m_PlayerDT.m_iMoneyDiamond < 450)
		{
			string msg = "钻石币不足，无法进行寻宝！";
			SettingPanelMain.instance.f_ShowResult(msg, SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Pay, "前往充值", true);
			return;
		}
		if (StaticValue.m_PlayerDT.m_iItemBagLimit <= StaticValue.m_GoodsPool.f_GetAllGoodsNum())
		{
			UIValueCache.m_shCallback = f_ClosePanel;
			SettingPanelMain.instance.f_ShowResultGo2Panel(3);
			return;
		}
		iChoujiangType = 3;
		Send2Srv(iChoujiangType);
	}
    void Send2Srv(int type)
    {
        // The wait hint shown here is closed first thing in the reply callback.
        UITools.f_HeroPoolBackup();
        SettingPanelMain.instance.f_ShowWaitHint();
        GameSocket.GetInstance().f_Lottery(type, CallBack_LotteryDT_SuccessOrDefeat, this);
    }
    void CallBack_LotteryDT_SuccessOrDefeat(int iNum, int iNum2, System.Collections.ArrayList aList)
    {
        SettingPanelMain.instance.f_CloseWaitHint();
        // A null or empty list means failure, and the balances and hint stay untouched.
        if (aList == null ||(aList != null && aList.Count == 0))
        {
            SettingPanelMain.instance.f_ShowResult("抽奖失败!", null, "确定");
            return;
        }

        // In the reply, only a type 1 draw rechecks the hint. CheckChoujiang reads the goods pool,
        // not the cached count.
        if (iChoujiangType == 1)
        {
            CheckChoujiang();
        }
        Update_Money();

        m_ChoujiangResultShow.f_ShowResulteItem(iChoujiangType, aList);
    }
    void Update_Money()
    {
        iHaveChoujiangquan = StaticValue.m_GoodsPool.f_GetHaveNum(GloData.glo_LotteryId);   
        m_choujiangquan.text = "" + iHaveChoujiangquan;
        m_diamond.text = StaticValue.m_PlayerDT.m_iMoneyDiamond.ToString();
    }
    public override void f_OpenPanel()
    {
        isOpen = true;
        gameObject.SetActive(true);
        Update_Money();
        base.f_OpenPanel();
        CheckChoujiang();
    }

    public override void f_ClosePanel()
    {
        isOpen = false;
        UIEventListener.Get(SettingPanelMain.instance.m_ConfirmClass.m_BtnConfirm).onClick = null;
        gameObject.SetActive(false);
        base.f_ClosePanel();
        // Below five held items, the HintLottery hint is closed on exit.
        int num = StaticValue.m_GoodsPool.f_GetHaveNum(GloData.glo_LotteryId);
        if (num < 5)
        {
            GameGloHintDT tGameGloHintDT2 = new GameGloHintDT(UIHintMsgType.HintLottery, null);
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, tGameGloHintDT2);
        }
    }
    void CheckChoujiang()
    {
        int num = StaticValue.m_GoodsPool.f_GetHaveNum(GloData.glo_LotteryId);
        // Five or more opens the sub-hint at offset (-68, 20) on m_DianquanButtonSp, and fewer
        // closes that same hint.
        if (num >= 5)
        {
            GameGloHintDT tGameGloHintDT = new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(-68, 20), m_DianquanButtonSp);
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_OPEN, tGameGloHintDT);
        }
        else
        {
            GameGloHintDT tGameGloHintDT = new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(-68, 20), m_DianquanButtonSp);
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, tGameGloHintDT);
        }
    }
}
