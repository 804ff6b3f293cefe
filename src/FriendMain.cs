/*
 * Shows a player's name, level and signature, and offers add or delete depending on whether the
 * local friend pool already has them. Adding accepts a pending friend request from that player if
 * the mail pool holds one, and otherwise sends a new request. Letters go through the chat send
 * call, and deleting asks for confirmation, sends the request, then closes and refreshes
 * FriendPanel in the reply.
 */
using UnityEngine;

/// <summary>
/// 好友详情: 查看, 加为好友, 删除好友
/// </summary>
public class FriendMain : MonoBehaviour
{
    public FriendPanel m_FriendPanel;
    public UILabel m_NameLabel;
    public UILabel m_LvLabel;
    public UILabel m_SignLabel;
    public GameObject m_BtnAdd;
    public GameObject m_BtnDel;
    public UIInput m_Input;         //写给该玩家的信

    FriendDT m_FriendDT;

    /// <summary>
    /// 打开详情, bIsSearch 为查找到的玩家(可加为好友), 否则为好友(可删除)
    /// </summary>
    public void f_OpenFriendDetail(FriendDT tFriendDT, bool bIsSearch)
    {
        m_FriendDT = tFriendDT;
        gameObject.SetActive(true);
        m_NameLabel.text = tFriendDT.strName;
        m_LvLabel.text = "等级:" + tFriendDT.iLv;
        m_SignLabel.text = string.Empty;
        // The signature arrives later in Callback_Sign, so the label stays empty until then.
        GameSocket.GetInstance().f_LookFriendSign(tFriendDT.iUserId, Callback_Sign, this);
        bool bIsFriend = StaticValue.m_FriendPool.f_Get(tFriendDT.iUserId) != null;
        // A search result that is not yet a friend shows Add; an existing friend shows Delete
        // instead, whether or not it came from a search.
        m_BtnAdd.SetActive(bIsSearch && !bIsFriend);
        m_BtnDel.SetActive(bIsFriend);
    }

    void Callback_Sign(object data)
    {
        m_SignLabel.text = (string)data;
    }

    /// <summary>
    /// 对方发来过好友请求 (邮件里的 ep_RequestFriend) 时接受, 否则发出请求
    /// </summary>
    public void f_AddFriend()
    {
        // A friend-request mail from this player means the request is accepted instead of sent
        // again.
        if (StaticValue.m_MailPool.f_GetAll().Exists(p => p.iMsgType == (int)eNoticeType.ep_RequestFriend && p.m_iUserId == m_FriendDT.iUserId))
        {
            GameSocket.GetInstance().f_AccpetAddFriend(m_FriendDT.iUserId, null, this);
        }
        else
        {
            GameSocket.GetInstance().f_RequestAddFriend(m_FriendDT, null, this);
            SettingPanelMain.instance.f_ShowResult("添加好友请求已发送!", null, "确定", false);
        }
        // The detail closes right after sending, without waiting for a reply.
        f_Close();
    }

    /// <summary>
    /// 写信: 聊天服转到对方的邮件
    /// </summary>
    public void f_SendMsg()
    {
        // Empty input sends nothing and leaves the detail open.
        if (string.IsNullOrEmpty(m_Input.value))
        {
            return;
        }
        MsgDT tMsgDT = new MsgDT();
        tMsgDT.strName = StaticValue.m_PlayerDT.m_strName;
        tMsgDT.strMsg = m_Input.value;
        GameSocket.GetInstance().f_SendChatMsg(m_FriendDT.iUserId, tMsgDT, null, this);
        m_Input.value = string.Empty;
        SettingPanelMain.instance.ShowTextAnim_ResultInfo("邮件已发送", 35);
    }

    public void f_DelFriend()
    {
        // The delete request is sent only after the player confirms in the dialog.
        SettingPanelMain.instance.f_Show2Confirm("确定要删除该好友吗?", Confirm_DelFriend);
    }

    void Confirm_DelFriend(GameObject obj)
    {
        GameSocket.GetInstance().f_DelFriend(m_FriendDT.iUserId, Callback_DelFriend, this);
    }

    void Callback_DelFriend(object data)
    {
        f_Close();
        // The friend list is refreshed only after the server answers the delete.
        m_FriendPanel.f_UpdateList();
    }

    public void f_Close()
    {
        gameObject.SetActive(false);
    }
}
