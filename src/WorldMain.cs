/*
 * Shows the world panel from Start through f_OpenPanel, which also clears
 * StaticValue.m_isOpenUIPanel; f_ClosePanel only hides it by alpha.
 */
using UnityEngine;

public class WorldMain : AllPanelMain
{
    public UIPanel m_UIPanel;

    void Start()
    {
        f_OpenPanel();
    }

    public override void f_OpenPanel()
    {
        isOpen = true;

        m_UIPanel.alpha = 1;
        StaticValue.m_isOpenUIPanel = false;
    }

    public override void f_ClosePanel()
    {
        isOpen = false;

        m_UIPanel.alpha = 0;
    }
}
