/*
 * Main-menu button that toggles an AllPanelMain through events on SettingPanelMain. A click on a
 * closed panel broadcasts UI_WORLDBUTTON_SWITCH with that panel, and also GLO_UI_CHAT_CLOSE. Every
 * button registered in Start gets the switch event: each one whose panel is open closes it, and
 * the button whose panel name matches opens it. The button sprite switches between Button_MainSel
 * and Button_Main.
 */
using UnityEngine;

public class WorldUIButton : MonoBehaviour
{

    public AllPanelMain m_Panel;


    public void OnClick()
    {
        // Clicking a button whose panel is already open does nothing.
        if (m_Panel.isOpen) return;

        FLEventBase event1 = new FLEventBase(UIMessageDef.UI_WORLDBUTTON_SWITCH, m_Panel);
        SettingPanelMain.instance.DispatchEvent(event1);

        FLEventBase event2 = new FLEventBase(UIMessageDef.GLO_UI_CHAT_CLOSE, m_Panel);
        SettingPanelMain.instance.DispatchEvent(event2);
    }

    void SwitchPanel(FLEventBase e)
    {
        AllPanelMain allPanel = (AllPanelMain)e.oRetData;

        if (m_Panel.isOpen == true)
        {
            ClosePanel();
        }
        else
        {
            // Panels are matched by GameObject name, not by reference.
            if (allPanel.name == m_Panel.name)
            {
                OpenPanel();
            }
        }
    }

    void OpenPanel()
    {
        if (m_Panel != null)
        {
            m_Panel.f_OpenPanel();
            GetComponent<UISprite>().spriteName = "Button_MainSel";
        }
    }

    void ClosePanel()
    {
        if (m_Panel != null)
        {
            m_Panel.f_ClosePanel();
            GetComponent<UISprite>().spriteName = "Button_Main";
        }

    }

    void Start()
    {
        SettingPanelMain.instance.AddEventListener(UIMessageDef.UI_WORLDBUTTON_SWITCH, SwitchPanel);
    }

    void Destroy()
    {
        SettingPanelMain.instance.RemoveEventListener(UIMessageDef.UI_WORLDBUTTON_SWITCH, SwitchPanel);
    }

}
