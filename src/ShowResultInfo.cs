/*
 * Message box that shows either a result with an OK button or a wait state with a loading
 * indicator, using the same label. f_ShowResult stores the handler, and SureBtnClick calls it with
 * null before closing. f_ShowWait hides OK, and OnDisable clears the label and OK again, so each
 * call sets its own state.
 */
using UnityEngine;
using System;
using ccU3DEngine;
using SimpleFramework;

/// <summary>
/// 结果显示面板
/// </summary>
public class ShowResultInfo : MonoBehaviour
{

    /// <summary>
    /// 结果内容
    /// </summary>
    public UILabel m_Label;

    /// <summary>
    /// 按钮
    /// </summary>
    public GameObject m_BtnOK;

    public UILabel m_BtnName;

    public GameObject m_BtnClose;

    public GameObject m_Loding;


    UIEventListener.VoidDelegate callBack;
    ccCallback m_CallBack;

    public void f_ShowResult(string str, ccCallback handler, string btnStr, bool btnCloseOpen)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        m_Loding.SetActive(false);
        m_BtnOK.SetActive(true);

        // Literal backslash-n pairs in the text become real line breaks.
        m_Label.text = str.Replace("\\n", "\n");
        // Either way the handler is replaced on each call, so a handler from an earlier message
        // cannot fire for a later one.
        if (handler != null)
        {
            m_CallBack = handler;
        }
        else
        {
            m_CallBack = null;
        }

        m_BtnName.text = btnStr;
        // The close button is shown only when the caller asks for it.
        m_BtnClose.SetActive(btnCloseOpen);
    }

    public void f_ShowWait()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        m_Loding.SetActive(true);
        m_BtnOK.SetActive(false);

        string str = "请稍候...";
        m_Label.text = str;

    }
    public void SureBtnClick()
    {
        if (m_CallBack != null)
        {
            // The handler runs before the panel closes.
            m_CallBack(null);
        }

        f_Close();
    }


    /// <summary>
    /// 关闭面板
    /// </summary>
    public void f_Close()
    {
        if (callBack != null)
        {
            UIEventListener.Get(m_BtnOK).onClick -= callBack;

            callBack = null;
        }

        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        m_Label.text = string.Empty;
        m_BtnOK.SetActive(false);
    }

}
