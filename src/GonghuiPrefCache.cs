using UnityEngine;

/// <summary>
/// 公会列表/成员列表的一行
/// </summary>
public class GonghuiPrefCache : MonoBehaviour
{
    public UISprite m_HeadIcon;
    public UILabel m_1_Name;
    public UILabel m_2_Att;
    public UILabel m_3_Level;
    public UILabel m_4_Label;

    public UISprite m_Add;      //加入公会/加好友
    public UISprite m_Battle;   //挑战
    public UISprite m_Kick;     //踢出
    public UISprite m_Edit;     //改会阶

    void ShowButtons(bool bAdd, bool bBattle, bool bKick, bool bEdit)
    {
        m_Add.gameObject.SetActive(bAdd);
        m_Battle.gameObject.SetActive(bBattle);
        m_Kick.gameObject.SetActive(bKick);
        m_Edit.gameObject.SetActive(bEdit);
    }

    /// <summary>
    /// 公会列表: 只能申请加入
    /// </summary>
    public void IsGonghui()
    {
        ShowButtons(true, false, false, false);
    }

    /// <summary>
    /// 成员已是好友: 可挑战
    /// </summary>
    public void IsFriend()
    {
        ShowButtons(false, true, false, false);
    }

    /// <summary>
    /// 成员不是好友: 可加好友, 可挑战
    /// </summary>
    public void IsNotBoth()
    {
        ShowButtons(true, true, false, false);
    }

    /// <summary>
    /// 自己: 没有按钮
    /// </summary>
    public void IsSelf()
    {
        ShowButtons(false, false, false, false);
    }

    /// <summary>
    /// 管理员看会员: 可踢出
    /// </summary>
    public void IsAdmin()
    {
        ShowButtons(false, false, true, false);
    }

    /// <summary>
    /// 会长: 可踢出, 可改会阶
    /// </summary>
    public void IsCreater()
    {
        ShowButtons(false, false, true, true);
    }

    public void AllClose()
    {
        ShowButtons(false, false, false, false);
    }
}
