/*
 * Pages through the mail pool six rows at a time through the UIDragMainV2 base, which calls
 * Update_List to rebuild rows and arrows. Opening a row marks it read, shows its sender and text
 * in m_MsgGRP, and rebuilds the list. When no row has iIsRead 2, the mail hint dot is closed.
 * Award and delete requests act on the last shown message, and the delete reply hides the detail
 * and reloads the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 邮件与聊天: MailPool 收到的消息 (EmailPrefCache 行); 点开看内容并标为已读, 领附件, 删除.
/// SHOWCHATMSG 的消息也显示在这里; 切换主界面页签 (GLO_UI_CHAT_CLOSE) 时关闭
/// </summary>
public class EmailPanel : UIDragMainV2
{
    public GameObject m_MsgGRP;     //消息内容
    public UILabel m_NameLabel;
    public UILabel m_MsgLabel;
    public GameObject m_BtnAward;   //领附件

    List<MsgDT> _MsgDTList;
    MsgDT m_MsgDT;

    protected override int iPageNum
    {
        get
        {
            return 6;
        }
    }

    protected override float XPos
    {
        get
        {
            return 197.5f;
        }
    }

    protected override void Create_List()
    {
        // On page 1 this fills indices 6 to 11 into row caches 0 to 5, and stops early at the end
        // of the list.
        for (int i = iPage * iPageNum; i < _MsgDTList.Count && i < (iPage + 1) * iPageNum; i++)
        {
            m_PrefCaches[i - iPage * iPageNum].f_Init(_MsgDTList[i], new UIEventListener.VoidDelegate(OpenMsg), OnDragToChangePage);
        }
        m_shAnimCallBackParam(m_PrefCaches, true, XPos);
    }

    protected override void Update_List()
    {
        _MsgDTList = StaticValue.m_MailPool.f_GetAll();
        f_ResetPrefCaches();
        // Rounds up: 13 messages give 3 pages, and none gives 0.
        iPageMax = (_MsgDTList.Count + iPageNum - 1) / iPageNum;
        f_CheckArrowState();
        Create_List();
        //没有未读的消息了: 关掉邮件按钮的红点
        if (!_MsgDTList.Exists(p => p.iIsRead == 2))
        {
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, new GameGloHintDT(UIHintMsgType.HintEmail));
        }
    }

    /// <summary>
    /// 点一行: 看内容, 标为已读
    /// </summary>
    void OpenMsg(GameObject obj)
    {
        // Rows are named by message Id, so the clicked object's name finds its message.
        MsgDT tMsgDT = _MsgDTList.Find(p => p.Id.ToString() == obj.name);
        StaticValue.m_MailPool.f_SetRead(tMsgDT.Id);
        ShowMsg(tMsgDT);
        // The list is rebuilt so the read state and the hint-dot check take effect at once.
        Update_List();
    }

    void ShowMsg(object data)
    {
        m_MsgDT = (MsgDT)data;
        m_MsgGRP.SetActive(true);
        m_NameLabel.text = m_MsgDT.strName;
        m_MsgLabel.text = m_MsgDT.strMsg;
        // The award button shows only when the message has attachment data.
        m_BtnAward.SetActive(!string.IsNullOrEmpty(m_MsgDT.strMsgObj));
    }

    /// <summary>
    /// 领附件 (服务器只给一次)
    /// </summary>
    public void f_GetAward()
    {
        // Acts on m_MsgDT, the last message shown, so a message has to be opened first.
        GameSocket.GetInstance().f_RequestChatAward((int)m_MsgDT.Id, m_MsgDT.m_iUserId, Callback_Award, this);
    }

    void Callback_Award(object data)
    {
        SettingPanelMain.instance.f_ShowResult(LanguageManager.GetKey(((eMsgOperateResult)(int)data).ToString()));
    }

    public void f_DelMsg()
    {
        GameSocket.GetInstance().f_DelMsg(m_MsgDT.Id, Callback_DelMsg, this);
    }

    void Callback_DelMsg(object data)
    {
        m_MsgGRP.SetActive(false);
        Update_List();
    }

    public void f_Open()
    {
        InitBehaviour();
        Update_List();
    }

    public void f_Close()
    {
        // Closing resets to the first page, so the next open starts there.
        iPage = 0;
        m_MsgGRP.SetActive(false);
        f_ResetPrefCaches();
        ReleaseBehaviour();
    }

    void Awake()
    {
        m_shAnimCallBackParam = SettingPanelMain.instance.m_UIAnimationTools.f_Anim_Two;
        // Chat messages from SHOWCHATMSG go straight into the detail view with a MsgDT as data.
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.SHOWCHATMSG, ShowMsg, this);
        SettingPanelMain.instance.AddEventListener(UIMessageDef.GLO_UI_CHAT_CLOSE, e => f_Close());
    }
}
