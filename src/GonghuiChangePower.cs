/*
 * Shows which of three ranks is selected, with one sprite per rank for ids 1, 2 and 3. A new
 * choice is reported through the callback given to f_InitPower.
 */
using UnityEngine;

public class GonghuiChangePower : MonoBehaviour
{

    public UISprite m_CreaterSp;
    public UISprite m_AdminSp;
    public UISprite m_MemberSp;

    /// <summary>
    /// 当前权限ID
    /// </summary>
    [HideInInspector]
    public int curPowerID;

    /// <summary>
    /// 回调
    /// </summary>
    ShCallback.shCallbackParam m_Callback;

    /// <summary>
    /// 开始界面权限配置
    /// </summary>
    /// <param name="iPowerID"></param>
    /// <param name="handler"></param>
    public void f_InitPower(int iPowerID, ShCallback.shCallbackParam handler)
    {
        curPowerID = iPowerID;
        gameObject.SetActive(true);
        // The callback is replaced on each init and used later by f_ChangeSelPower.
        m_Callback = handler;
        // Ids other than 1, 2 or 3 leave the sprites as they were.
        if (iPowerID == 1)
        {
            m_CreaterSp.gameObject.SetActive(true);
            m_AdminSp.gameObject.SetActive(false);
            m_MemberSp.gameObject.SetActive(false);
        }
        else if (iPowerID == 2)
        {
            m_CreaterSp.gameObject.SetActive(false);
            m_AdminSp.gameObject.SetActive(true);
            m_MemberSp.gameObject.SetActive(false);
        }
        else if (iPowerID == 3)
        {
            m_CreaterSp.gameObject.SetActive(false);
            m_AdminSp.gameObject.SetActive(false);
            m_MemberSp.gameObject.SetActive(true);
        }
    }
    public void f_ClosePower()
    {
        curPowerID = 0;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 改变权限
    /// </summary>
    /// <param name="obj"></param>
    public void f_ChangeSelPower(GameObject obj)
    {
        // Acts only when the clicked object is one of the three sprites and that sprite is
        // inactive. The callback gets the new id before the sprites switch. curPowerID is not
        // changed here.
        if (!m_CreaterSp.gameObject.activeSelf && obj == m_CreaterSp.gameObject)
        {
            m_Callback(1);
            m_CreaterSp.gameObject.SetActive(true);
            m_MemberSp.gameObject.SetActive(false);
            m_AdminSp.gameObject.SetActive(false);
        }
        else if (!m_AdminSp.gameObject.activeSelf && obj == m_AdminSp.gameObject)
        {
            m_Callback(2);
            m_CreaterSp.gameObject.SetActive(false);
            m_AdminSp.gameObject.SetActive(true);
            m_MemberSp.gameObject.SetActive(false);
        }
        else if (!m_MemberSp.gameObject.activeSelf && obj == m_MemberSp.gameObject)
        {
            m_Callback(3);
            m_CreaterSp.gameObject.SetActive(false);
            m_AdminSp.gameObject.SetActive(false);
            m_MemberSp.gameObject.SetActive(true);
        }
    }
}
