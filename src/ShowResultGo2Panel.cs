/*
 * Shortage dialog with a go-to button. For types 1 to 3, f_ShowResult picks the button label, the
 * click handler and a default message used when str is empty. Each handler opens its target screen
 * and hides the dialog. OnDisable clears the texts, the click handler and
 * UIValueCache.m_shCallback, so nothing carries over to the next use.
 */
using UnityEngine;

public class ShowResultGo2Panel : MonoBehaviour
{
    public UILabel m_Label;

    public GameObject m_BtnGoTo;

    public UILabel m_BtnGoToLabel;



    public void f_ShowResult(int iGo2Type, string str = "")
    {
        gameObject.SetActive(true);

        // Any other type leaves the button label and handler as they were.
        switch (iGo2Type)
        {
            case 1:
                m_BtnGoToLabel.text = "前往炼金";
                UIEventListener.Get(m_BtnGoTo).onClick = Go2Lianjin;
                if (str == string.Empty)
                {
                    str = "金币不足!";
                }
                break;
            case 2:
                m_BtnGoToLabel.text = "前往祈祷";
                UIEventListener.Get(m_BtnGoTo).onClick = Go2Qidao;
                if (str == string.Empty)
                {
                    str = "活力不足!";
                }

                break;
            case 3:
                m_BtnGoToLabel.text = "前往整理";
                UIEventListener.Get(m_BtnGoTo).onClick = Go2Bag;
                if (str == string.Empty)
                {
                    str = "背包空间不足!";
                }
                break;


        }

        // Turns each literal backslash-n pair in the text into a real line break.
        m_Label.text = str.Replace("\\n", "\n");
    }

    public void f_Close()
    {
        gameObject.SetActive(false);
    }

    void Go2Lianjin(GameObject obj)
    {
        SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Lianjin();

        gameObject.SetActive(false);
    }

    void Go2Qidao(GameObject obj)
    {
        SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Qidao();
        gameObject.SetActive(false);
    }

    void Go2Bag(GameObject obj)
    {
        // Runs the pending bag callback, if one was set, before opening the bag screen.
        if (UIValueCache.m_shCallback != null)
        {
            UIValueCache.m_shCallback();
        }
        SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2Bag();
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        m_Label.text = string.Empty;
        m_BtnGoToLabel.text = string.Empty;
        UIEventListener.Get(m_BtnGoTo).onClick = null;

        UIValueCache.m_shCallback = null;
    }
}
