/*
 * Switches the summon screen between the summon panel and the monster level-up panel, and shows or
 * hides the main menu. Opening level-up hides m_UIPanel and hands the record on; closing it brings
 * the summon list back. Closing the whole screen resets m_SummonMonster.Index to 0.
 */
using UnityEngine;

/// <summary>
/// 召唤界面
/// </summary>
public class SummonMain : MonoBehaviour
{

    public MonsterLevelUp m_MonsterLevelUp;
    public SummonMonster m_SummonMonster;

    /// <summary>
    /// 背景
    /// </summary>
    public GameObject m_BGGRP;
    public UIPanel m_UIPanel;



    void f_OpenSummonPanel()
    {
        m_SummonMonster.f_Open();
    }

    public void f_CloseMonsterLevelUp()
    {
        m_UIPanel.gameObject.SetActive(true);
        m_MonsterLevelUp.gameObject.SetActive(false);
        m_SummonMonster.f_Open();
    }

    public void f_OpenMonsterLevelUp(MonsterPoolDT tMonsterPoolDT)
    {
        m_UIPanel.gameObject.SetActive(false);
        // Activated before f_GoToOpen so that, on first use, Awake has registered the view
        // listener before the update event is sent.
        m_MonsterLevelUp.gameObject.SetActive(true);
        m_MonsterLevelUp.f_GoToOpen(tMonsterPoolDT);
    }


    public void f_OpenSummonMain()
    {
        gameObject.SetActive(true);
        m_BGGRP.SetActive(true);
        f_OpenSummonPanel();

        //关闭主界面菜单按钮
        SettingPanelMain.instance.f_CloseMainPage();
    }

    public void f_CloseSummonMain()
    {
        m_SummonMonster.Index = 0;
        gameObject.SetActive(false);
        m_BGGRP.SetActive(false);
        //打开主界面菜单按钮
        SettingPanelMain.instance.f_OpenMainPage();
    }

}
