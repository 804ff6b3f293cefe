using System;
using System.Linq;
using System.Text;
using StandInServer;
using UnityEngine;
using Xunit;
using static TestGame;

// 邮件与聊天的界面 (EmailPanel), 红点提示, 功能按钮解锁后的样子: alice 经登陆界面登陆, bob 是 OtherPlayer
public class MailTests : IDisposable
{
    const string MAIL = "SettingPanelMain/m_EmailPanel";
    const string DOT = "SettingPanelMain/m_MainPage/Btn_Email/Hint";
    readonly TestGame m_Game = new TestGame();
    OtherPlayer m_Bob;

    /// <summary>
    /// Reads the server-side account, not the client copy, so asserts can check what the server
    /// stored.
    /// </summary>
    Account Alice => m_Game.m_Server.m_World.f_GetAccount("alice");

    public void Dispose()
    {
        // m_Bob stays null in tests that never create bob, such as the level-up test.
        m_Bob?.Dispose();
        m_Game.Dispose();
    }

    // alice 登陆后 bob 写来 strText ("名字#标题#内容[#99#附件]"); 返回它在邮件列表里那一行的路径
    string BobWrites(string strText)
    {
        m_Game.LogIn();
        m_Bob = new OtherPlayer(m_Game.m_Server, "bob");
        // alice's client user id is the recipient, so she must be logged in first. The
        // second-to-last int is 2 when the text carries the "#99#" attachment marker and 1
        // otherwise. The UTF-8 text follows the ints.
        m_Bob.Send(SocketCommand.CHAT_Notice, OtherPlayer.Ints(0, m_Bob.m_iUserId, 0, (int)eNoticeType.ep_Private, 1, StaticValue.m_PlayerDT.m_iUserId, 0,
            strText.Contains("#99#") ? 2 : 1, 1).Concat(Encoding.UTF8.GetBytes(strText)).ToArray(), true);
        // Waits for exactly one mail, so the pool must be empty beforehand. The row path is built
        // from that mail's Id.
        StepUntil(() => StaticValue.m_MailPool.f_GetAll().Count == 1);
        return MAIL + "/" + StaticValue.m_MailPool.f_GetAll()[0].Id;
    }

    // 邮件按钮打开列表, 点一行看内容 (未读标记消失); 附件领一次, 再领被拒; 重新开始后还在; 删除
    [Fact]
    public void AMailIsReadItsAttachmentClaimedOnceAndDeleted()
    {
        string strRow = BobWrites("bob#礼物#给你#99#1;0;100");
        // Money before claiming. The checks after both claims expect exactly one +100 from the
        // attachment.
        int iMoney = StaticValue.m_PlayerDT.m_iMoneyGame;
        Run("click SettingPanelMain/m_MainPage/Btn_Email");
        Assert.Equal("来自bob的邮件", Text(strRow + "/m_EmailName"));
        Assert.NotNull(GameObject.Find(strRow + "/m_ReadMark"));
        Run("click " + strRow);
        Assert.Null(GameObject.Find(strRow + "/m_ReadMark"));
        Assert.Equal("给你", Text(MAIL + "/m_MsgGRP/m_MsgLabel"));

        Run("click " + MAIL + "/m_MsgGRP/m_BtnAward");
        StepUntil(() => Text("SettingPanelMain/m_ShowResultInfo/m_Label") == "操作成功");
        Run("click " + MAIL + "/m_MsgGRP/m_BtnAward");
        StepUntil(() => Text("SettingPanelMain/m_ShowResultInfo/m_Label") == "领取失败");
        // The refused second claim leaves only the first +100.
        Assert.Equal(iMoney + 100, StaticValue.m_PlayerDT.m_iMoneyGame);

        // 读过的信留在本机: 重新开始后还在, 仍是已读
        m_Game.Restart();
        Enter("alice", "pw");
        Run("click SettingPanelMain/m_MainPage/Btn_Email");
        Assert.NotNull(GameObject.Find(strRow));
        // Read state survives the restart, so the unread mark stays gone.
        Assert.Null(GameObject.Find(strRow + "/m_ReadMark"));
        Run("click " + strRow);
        Assert.Equal("给你", Text(MAIL + "/m_MsgGRP/m_MsgLabel"));
        Run("click " + MAIL + "/m_MsgGRP/m_BtnDel");
        Assert.Null(GameObject.Find(strRow));
        // Deleting on the client also clears alice's notices on the server, which the test waits
        // for rather than asserting at once.
        StepUntil(() => Alice.m_aNotice.Count == 0);
    }

    // 好友详情里写的信经聊天服到了对方
    [Fact]
    public void AMailWrittenInAFriendsDetailsReachesTheFriend()
    {
        // bob exists before login because the login-time account change needs his user id.
        // Friendship is added on both accounts.
        m_Bob = new OtherPlayer(m_Game.m_Server, "bob");
        m_Game.LogIn(tChange: a => { a.m_aFriend.Add(m_Bob.m_iUserId); m_Bob.m_Account.m_aFriend.Add(a.m_iUserId); });
        // The letter goes through the chat session, so it must exist before writing.
        StepUntil(() => Alice.m_ChatSession != null);
        Call("FriendPanel f_Open");
        Run("click SettingPanelMain/m_FriendPanel/" + m_Bob.m_iUserId);
        Run("input SettingPanelMain/m_FriendMain/m_Input 一起玩吧");
        Run("click SettingPanelMain/m_FriendMain/m_BtnSend");

        StepUntil(() => m_Bob.Got(SocketCommand.CHAT_Notice) != null);
        byte[] aBody = m_Bob.Got(SocketCommand.CHAT_Notice);
        // The text after the 40 leading bytes follows the name#title#text form with an empty
        // title.
        Assert.Equal("alice##一起玩吧", Encoding.UTF8.GetString(aBody, 40, aBody.Length - 40));
    }

    // 新邮件的红点在主界面的邮件按钮上, 读过后消失
    [Fact]
    public void TheMailButtonsRedDotShowsForANewMailAndGoesWhenItIsRead()
    {
        string strRow = BobWrites("bob#你好#在吗");
        Assert.NotNull(GameObject.Find(DOT));
        Run("click SettingPanelMain/m_MainPage/Btn_Email");
        // Opening the list alone does not clear the dot; reading the mail does.
        Assert.NotNull(GameObject.Find(DOT));
        Run("click " + strRow);
        Assert.Null(GameObject.Find(DOT));
    }

    // 1 级时点过而变灰的活动关卡按钮: 领任务奖励升到 2 级, 它解锁 (LOCK_BUTTON_STATE) 时恢复
    [Fact]
    public void AGrayedFeatureButtonTurnsBackWhenALevelUpUnlocksIt()
    {
        // Forces the first-open path that asks the server for the task list, which the wait on
        // m_bFirstTimeTask relies on.
        UIValueCache.m_bFirstTimeTask = true;
        sCheck tCheck = new sCheck { m_enCheckPoint = 4, m_nID = 111001, m_nValue = 1, m_nState = eTaskState.sot_COMPLETE };
        // Exp 90 plus a completed task means claiming its reward crosses into level 2.
        m_Game.LogIn(tChange: a => { a.m_iExp = 90; a.m_aTask.Add(new sTask { m_id = 1, m_template_id = 1, m_state = 5, m_check_num = 1, m_check1 = tCheck }); });
        UISprite tBtn = SettingPanelMain.instance.m_UIOpenAppoinUI.m_PassHuodong.GetComponent<UISprite>();
        Call("PassHuodong f_OpenPassHuodong");
        // At level 1 the button is locked, so the click only grays it.
        Assert.Equal(Color.gray, tBtn.color);

        Call("MinglunMain f_Open");
        StepUntil(() => !UIValueCache.m_bFirstTimeTask);
        Call("MinglunMain f_OpenRichang SettingPanelMain/minglunMain/m_Richang");
        Run("click SettingPanelMain/minglunMain/m_UIScrollView/0/m_BtnEvent");
        StepUntil(() => StaticValue.m_PlayerDT.m_iLv == 2);
        // tBtn is the sprite fetched before the level-up, so white means the unlock recolored it
        // in place.
        Assert.Equal(Color.white, tBtn.color);
    }
}
