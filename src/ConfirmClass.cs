/*
 * Shows a confirm dialog with title, text and cost, and runs the given callback only when the
 * player confirms. Both buttons close the dialog first.
 */
using UnityEngine;

/// <summary>
/// 确认/取消对话框 (SettingPanelMain.f_Show2Confirm)
/// </summary>
public class ConfirmClass : MonoBehaviour
{
    public UILabel m_TitleLabel;
    public UILabel m_Label;
    public UILabel m_CostLabel;
    public GameObject m_BtnConfirm;
    public GameObject m_BtnCancel;

    UIEventListener.VoidDelegate m_Confirm;

    public void f_Show(string strTitle, string strDes, string strCost, UIEventListener.VoidDelegate confirm)
    {
        gameObject.SetActive(true);
        m_TitleLabel.text = strTitle;
        // A literal backslash-n in the text becomes a real line break.
        m_Label.text = strDes.Replace("\\n", "\n");
        m_CostLabel.text = strCost;
        m_Confirm = confirm;
        // Assigning onClick replaces the earlier handler, so reopening binds only the newest
        // callback.
        UIEventListener.Get(m_BtnConfirm).onClick = OnConfirm;
        UIEventListener.Get(m_BtnCancel).onClick = OnCancel;
    }

    void OnConfirm(GameObject obj)
    {
        // Closing before the callback means a callback that calls f_Show again leaves the dialog
        // open.
        f_Close();
        m_Confirm(obj);
    }

    void OnCancel(GameObject obj)
    {
        f_Close();
    }

    public void f_Close()
    {
        gameObject.SetActive(false);
    }
}
