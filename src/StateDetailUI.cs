/*
 * Shows a stage's name, intro text and energy cost on a detail page, and keeps the opened stage
 * object so callers can read it back through State. f_Open accepts either a pool entry or a bare
 * stage record, and it shows the page even when neither gives stage data. f_Close forgets the
 * stage and hides the whole object, while f_HidePage and f_ShowPage toggle only the inner page.
 */
using UnityEngine;

/// <summary>
/// 关卡详情 (开始按钮接 ChoosePassMain.f_LoadingPageOpenButton)
/// </summary>
public class StateDetailUI : MonoBehaviour
{
    public GameObject m_Page;
    public UILabel m_NameLabel;
    public UILabel m_ReadmeLabel;
    public UILabel m_EnergyLabel;

    object m_State;

    /// <summary>
    /// 打开的关卡: StatePoolDT (调试时 StateDT)
    /// </summary>
    public object State
    {
        get { return m_State; }
    }

    public void f_Open(object stateDT)
    {
        m_State = stateDT;
        StateDT tStateDT = stateDT as StateDT;
        if (stateDT is StatePoolDT)
        {
            tStateDT = ((StatePoolDT)stateDT).m_StateDT;
        }
        gameObject.SetActive(true);
        m_Page.SetActive(true);
        if (tStateDT == null)
        {
            return;
        }
        m_NameLabel.text = tStateDT.strStateName;
        m_ReadmeLabel.text = tStateDT.LoadReadme;
        m_EnergyLabel.text = tStateDT.EnargyPoint.ToString();
    }

    public void f_Close()
    {
        m_State = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 选协助好友时藏起详情
    /// </summary>
    public void f_HidePage()
    {
        m_Page.SetActive(false);
    }

    public void f_ShowPage()
    {
        m_Page.SetActive(true);
    }
}
