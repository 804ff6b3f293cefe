/*
 * Jumps to a named screen for "go to" buttons and task links. Full-page panels are switched by
 * dispatching UI_WORLDBUTTON_SWITCH through SettingPanelMain.instance, and small panels are opened
 * directly. Stage jumps first switch to the stage-select panel, then open a race's page through
 * its map marker.
 */
using UnityEngine;

/// <summary>
/// 打开指定界面 (结果框的"前往", 任务的跳转)
/// </summary>
public class UIOpenAppoinUI : MonoBehaviour
{
    public PayPanel m_PayPanel;
    public LianjinPanel m_LianjinPanel;
    public HuolihuPanel m_HuolihuPanel;
    public ChoosePassMain m_ChoosePassMain;
    public ChoujiangMain m_ChoujiangMain;
    public PassHuodong m_PassHuodong;

    /// <summary>
    /// 切到主界面底部按钮对应的整页面板 (同 WorldUIButton)
    /// </summary>
    void Go2Panel(AllPanelMain tPanel)
    {
        // An already open panel is left as is, so no second switch event is sent.
        if (tPanel.isOpen)
        {
            return;
        }
        SettingPanelMain.instance.DispatchEvent(new FLEventBase(UIMessageDef.UI_WORLDBUTTON_SWITCH, tPanel));
    }

    /// <summary>
    /// 打开世界地图上某个种族的关卡页 (地图标记为 m_mapMarkParent 下以种族命名的子物体)
    /// </summary>
    void Go2PassPage(int iRace)
    {
        Go2Panel(m_ChoosePassMain);
        // The marker is found by the race number as text, e.g. race 3 uses the child named "3";
        // the panel switch comes first so the page opens on the stage-select screen.
        m_ChoosePassMain.f_PassPageOpenButton(iRace, m_ChoosePassMain.m_mapMarkParent.FindChild(iRace.ToString()).gameObject);
    }

    public void f_Go2Pay(object oData)
    {
        m_PayPanel.f_OpenPanel();
    }

    public void f_Go2Lianjin()
    {
        m_LianjinPanel.f_Open();
    }

    public void f_Go2LianJin(object oData)
    {
        f_Go2Lianjin();
    }

    public void f_Go2Qidao()
    {
        m_HuolihuPanel.f_Open();
    }

    public void f_Go2Bag()
    {
        SettingPanelMain.instance.m_ItemMain.f_OpenPanel();
    }

    #region 任务跳转
    public void f_MinglunGo2Pass(int iRace)
    {
        Go2PassPage(iRace);
    }

    public void f_MinglunGo2MapNormal()
    {
        // The last unlocked stage value from the state pool is used directly as the race for the
        // page lookup.
        Go2PassPage(StaticValue.m_StatePool.f_GetLastUnlockState());
    }

    public void f_MinglunGo2MapHard()
    {
        Go2PassPage(StaticValue.m_StatePool.f_GetLastUnlockState());
        // Hard difficulty is set only after the page has been opened.
        m_ChoosePassMain.f_HardDifficult();
    }

    public void f_MinglunGo2Huodong()
    {
        Go2Panel(m_ChoosePassMain);
        m_PassHuodong.f_OpenPassHuodong();
    }

    public void f_MinglunGo2Choujiang()
    {
        Go2Panel(m_ChoujiangMain);
    }

    public void f_MinglunGo2Lianjin()
    {
        f_Go2Lianjin();
    }

    public void f_MinglunGo2Qidao()
    {
        f_Go2Qidao();
    }
    #endregion
}
