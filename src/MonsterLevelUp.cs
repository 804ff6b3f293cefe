/*
 * Runs the monster level-up screen. f_GoToOpen stores the monster record and fires UI_UPDATE_VIEW,
 * which Awake routes to the view's f_MsgUpdate; that redraw also writes the gold cost back into
 * NeedCoin. f_SendBattleLevelUpMessage checks gold, final level, the building cap and upgrade
 * data. It then locks the button, picks experience-item stacks to spend and sends the request over
 * GameSocket. Callback_LevelUp receives either an updated MonsterPoolDT or a result code, and on
 * success starts the level-up animation with f_Update_View as its callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 怪物升级
/// </summary>
public class MonsterLevelUp : FLEventDispatcherMono
{

    public MonsterLevelUpView m_MonsterLevelUpView;

    MonsterPoolDT m_MonsterPoolDT;

    public MonsterPoolDT MonsterPoolDT
    {
        get
        {
            return m_MonsterPoolDT;
        }
    }
    /// <summary>
    /// Gold cost of the next upgrade; MonsterLevelUpView sets it from iGoldCost on every redraw, so
    /// the gold check relies on a redraw having run first.
    /// </summary>
    int _NeedCoin = 0;
    public int NeedCoin
    {
        get
        {
            return _NeedCoin;
        }
        set
        {
            _NeedCoin = value;
        }
    }



    public void f_GoToOpen(MonsterPoolDT tMonsterPoolDT)
    {
        m_MonsterPoolDT = tMonsterPoolDT;

        f_Update_View();



    }


    public void f_Close()
    {

        SettingPanelMain.instance.m_SummonMain.f_CloseMonsterLevelUp();
        GameMain.GetInstance().OpenBuildCmd();
    }


    public void f_SendBattleLevelUpMessage()
    {
        if (StaticValue.m_PlayerDT.m_iMoneyGame < _NeedCoin)
        {
            SettingPanelMain.instance.f_ShowResultGo2Panel(1);
            return;
        }

        // A record whose Id equals the chain's EndLvIndex is the last level, so nothing is sent.
        if (m_MonsterPoolDT.m_GameNpcDT.Id == m_MonsterPoolDT.m_NpcIndexDT.EndLvIndex)
        {
            SettingPanelMain.instance.f_ShowResult("怪物已升级到顶级!", null, "确定", false);
            return;
        }


        // The building caps the monster at five times its own level: with a level 3 building, a
        // monster at basicLV 15 is refused.
        if (m_MonsterPoolDT.m_GameNpcDT.basicLV >= StaticValue.m_CurHitBuild.f_GetBuildInfor().m_iBuildLv * 5)
        {
            SettingPanelMain.instance.f_ShowResult("怪物等级已达建筑限制上限!", null, "确定", false);
            return;
        }

        // A level that is not the last but has no iUpLvID and AdvancedStone "0" has no upgrade
        // target, so it raises an assert and stops.
        if (m_MonsterPoolDT.m_GameNpcDT.iUpLvID == 0 && m_MonsterPoolDT.m_GameNpcDT.Id != m_MonsterPoolDT.m_NpcIndexDT.EndLvIndex && m_MonsterPoolDT.m_GameNpcDT.AdvancedStone == "0")
        {
            MessageBox.ASSERT("iUpLvID == 0,非法! ID ==" + m_MonsterPoolDT.m_GameNpcDT.Id);
            return;
        }

        // Locked before the asynchronous request; the view's next redraw unlocks it again only if
        // there are enough experience items.
        UITools.BtnLockOrUnlock(m_MonsterLevelUpView.m_BtnEvent, true, 2);

        List<stUseGood> tstUseGood = new List<stUseGood>();

        List<GoodsPoolDT> goodsPool = StaticValue.m_GoodsPool.f_GetList(GloData.glo_ExpItemId);



        // Experience still to be covered, reduced as each stack is used.
        int needExp = m_MonsterPoolDT.m_GameNpcDT.iUpLvExp;

        //验证经验道具消耗


        for (int i = 0; i < goodsPool.Count; i++)
        {
            // Stacks are spent in list order until one covers the rest. With needExp 100 and
            // stacks of 30 and 200, the first adds 30 and leaves 70, the second adds 70 and the
            // loop breaks, giving [30, 70].
            if (goodsPool[i].m_iHaveNum >= needExp)
            {
                stUseGood tempUseGood;
                tempUseGood = new stUseGood();
                tempUseGood.iKeyId = goodsPool[i].m_iKeyId;
                tempUseGood.iNum = needExp;
                tstUseGood.Add(tempUseGood);
                break;
            }
            else
            {
                stUseGood tempUseGood;
                tempUseGood = new stUseGood();
                tempUseGood.iKeyId = goodsPool[i].m_iKeyId;
                tempUseGood.iNum = goodsPool[i].m_iHaveNum;
                needExp -= goodsPool[i].m_iHaveNum;
                tstUseGood.Add(tempUseGood);
            }

        }

        SettingPanelMain.instance.f_ShowWaitHint();
        // The reply arrives in Callback_LevelUp, which first closes the wait hint opened above.
        GameSocket.GetInstance().f_MonsterLevelUp(m_MonsterPoolDT, tstUseGood, Callback_LevelUp, this);
    }
    public void f_Update_View()
    {
        FLEventBase tFLEventBase = new FLEventBase(UIMessageDef.UI_UPDATE_VIEW, null);
        DispatchEvent(tFLEventBase);
    }

    private void Callback_LevelUp(object data)
    {
        SettingPanelMain.instance.f_CloseWaitHint();

        // On success the data is the updated record. On failure the cast throws, and the catch
        // reads the data as an integer result code, turns its eMsgOperateResult name into a
        // localized key and shows that text.
        try
        {
            m_MonsterPoolDT = (MonsterPoolDT)data;



        }
        catch (Exception)
        {


            string str = LanguageManager.GetKey(((eMsgOperateResult)(int)data).ToString());



            SettingPanelMain.instance.ShowTextAnim_ResultInfo(str, 35);

            return;
        }

        SettingPanelMain.instance.m_LevelUpAnimMain.f_Init("升级成功", m_MonsterPoolDT, f_Update_View);

    }


    void OnDisable()
    {
    }

    void Awake()
    {
        // Paired with the removal in OnDestroy using the same view delegate.
        AddEventListener(UIMessageDef.UI_UPDATE_VIEW, m_MonsterLevelUpView.f_MsgUpdate);

    }

     void OnDestroy()
    {
         RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_MonsterLevelUpView.f_MsgUpdate);

    }
}
