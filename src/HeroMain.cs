/*
 * Switches between the hero list and the level-up and evolution sub-panels inside this panel. The
 * index of the active one is kept in curPanel, so a repeat request for the panel already open does
 * nothing. Every switch closes the shared scroll list first. Closing the panel also clears the
 * red-dot hint for creature growth when no hero can level up or evolve.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroMain : AllPanelMain
{
    public UIPanel m_UIPanel;
    public HeroManager m_HeroManager;
    public GameObject[] m_AllPanel;
    public BattleLevelUp m_BattleLevelUp;
    public BattleEvolution m_BattleEvolution;
    private int curPanel = -1;
    public void f_OpenHeroPanel()//打开英雄
    {
        if (curPanel == 0) { return; }
        ChangePanel(0);
        UIValueCache.m_eHeroListType = HeroListType.HERO_LIST;
        m_HeroManager.m_Callback = SettingPanelMain.instance.infoPanel.f_OpenInfomation;
        m_HeroManager.f_GetByType(2);//第二个表示是第二个排序 阵营排序
        base.f_OpenPanel();
    }
    public void f_OpenLevelUp()//异常体升级
    {
        if (curPanel == 1) { return; }
        ChangePanel(1);
    }
    public void f_OpenEvolution()//异常体进化
    {
        if (curPanel == 2) { return; }
        ChangePanel(2);
    }
    /// <summary>
    /// Unlike f_OpenLevelUp, this has no curPanel guard, so the chosen creature is always handed to
    /// m_BattleLevelUp.
    /// </summary>
    public void f_Go2LevelUp(MonsterPoolDT tMonsterPoolDT)
    {
        ChangePanel(1);
        m_BattleLevelUp.f_GoToOpen(tMonsterPoolDT);
    }
    public void f_Go2Evolution(MonsterPoolDT tMonsterPoolDT)
    {
        ChangePanel(2);
        m_BattleEvolution.f_GoToOpen(tMonsterPoolDT);
    }
    /// <summary>
    /// An index outside m_AllPanel, such as -1, leaves every sub-panel hidden and curPanel
    /// unchanged.
    /// </summary>
    private void ChangePanel(int iIndex)
    {
        //关闭滚动条
        m_HeroManager.f_Close();
        for (int i = 0; i < m_AllPanel.Length; i++)
        {
            m_AllPanel[i].SetActive(false);
            if (iIndex == i)
            {
                curPanel = i;
                m_AllPanel[i].SetActive(true);
            }
        }
    }
    public override void  f_OpenPanel()
    {
        isOpen = true;
        gameObject.SetActive(true);
        f_OpenHeroPanel();
        base.f_OpenPanel();
    }
    public override void f_ClosePanel()
    {
        isOpen = false;
        curPanel = -1;
        gameObject.SetActive(false);
        ChangePanel(-1);
        m_HeroManager.f_Close();
        base.f_ClosePanel();
        //判断状态栏进化
        bool isFalse = true;
        List<MonsterPoolDT> tList = StaticValue.m_HeroPool.f_GetAll();
        // Stops at the first hero that can level up or evolve. The hint is closed only when none
        // can.
        foreach (var tMonster in tList)
        {
            if (UITools.f_CheckCanHeroLevelUp(tMonster.m_GameNpcDT) || UITools.f_CheckCanHeroEvo(tMonster.m_GameNpcDT, true))
            {
                isFalse = false;
                break;
            }
        }
        if (isFalse)
        {
            GameGloHintDT tDT = new GameGloHintDT(UIHintMsgType.HintHeroEvo, (UISprite)null);
            //隐藏小红点
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, tDT);
        }
    }
}
