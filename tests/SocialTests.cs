using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ccU3DEngine;
using StandInServer;
using UnityEngine;
using Xunit;
using static TestGame;

// 另一个在线的玩家: 引擎的 ccSoket 像客户端一样登陆替身服务器的游戏服与聊天服, 记下收到的包 (消息号, 包体)
class OtherPlayer : IDisposable
{
    /// <summary>
    /// Game-server connection; Send uses it unless bChat is set.
    /// </summary>
    readonly ccSoket m_Game = new ccSoket();
    readonly ccSoket m_Chat = new ccSoket();
    /// <summary>
    /// Every packet the shared router gets from either connection, as (iPackType, body) in arrival
    /// order; tests Clear it before an action so Got finds only the replies to that action.
    /// </summary>
    public readonly List<KeyValuePair<int, byte[]>> m_aRecv = new List<KeyValuePair<int, byte[]>>();
    /// <summary>
    /// The account object the server world returned; tests read its fields to check server-side
    /// state and set them under the world's lock.
    /// </summary>
    public readonly Account m_Account;

    public OtherPlayer(GameServer tServer, string strName, Action<Account> tChange = null)
    {
        // The account is created and edited under the world's lock, the same lock tests take
        // before changing server accounts.
        lock (tServer.m_World.m_Lock)
        {
            tServer.m_World.f_CreateAccount(strName, "pw");
            m_Account = tServer.m_World.f_GetAccount(strName);
            m_Account.m_strRoleName = strName;      // 改过名的角色
            // tChange runs before either connection opens, so edits such as a signature are
            // already there when the server handles the login.
            tChange?.Invoke(m_Account);
        }
        // One router serves both sockets, so game and chat packets land in one list and are told
        // apart only by message number.
        ccSocketRouter tRouter = (iResult, tHead, aBody, tNetHead, wNum) => m_aRecv.Add(new KeyValuePair<int, byte[]>(tHead.iPackType, aBody));
        m_Game.Connect("127.0.0.1", tServer.m_iGamePort, tRouter, true, null, 5000);
        Send(SocketCommand.CTG_AccountEnter, new CMsg_CTG_AccountEnter { m_strAccount = strName, m_strPassword = "pw" });
        // The chat login's user id and check string are read straight from the server-side account
        // rather than taken from a reply.
        m_Chat.Connect("127.0.0.1", tServer.m_iChatPort, tRouter, true, null, 5000);
        Send(SocketCommand.c2c_EnterChatSvr, new sLoginChatSvr { m_iUserId = m_Account.m_iUserId, m_strCheckString = m_Account.m_strChatCheck }, true);
        // Waits until the server has attached both a game session and a chat session, so callers
        // can send as bob right away.
        StepUntil(() => m_Account.m_Session != null && m_Account.m_ChatSession != null);
    }

    public int m_iUserId => m_Account.m_iUserId;

    // 一个请求 (结构或包体字节)
    public void Send(int iCmd, object tBody, bool bChat = false)
    {
        // Only the command is set in the head; a byte[] body (from Ints or a concatenation) is
        // sent as it is, any other object is serialized with f_StructToBytes.
        NetMsgHead tHead = new NetMsgHead { wAssistantCmd = (ushort)iCmd };
        (bChat ? m_Chat : m_Game).f_SendBuf(ref tHead, tBody as byte[] ?? CreateSocketBuf.f_StructToBytes(tBody));
    }

    /// <summary>
    /// Packs the ints in order through CreateSocketBuf, for requests whose body is a run of ints,
    /// e.g. Ints(bobId, 1, OT_GuildApply, 0, 0, 0) for a guild application.
    /// </summary>
    public static byte[] Ints(params int[] aValue)
    {
        CreateSocketBuf cBuf = new CreateSocketBuf();
        foreach (int i in aValue)
            cBuf.f_Add(i);
        return cBuf.f_GetBuf();
    }

    // 收到过的消息号 iCmd 的包体 (没有为 null)
    public byte[] Got(int iCmd)
    {
        // FindLast returns the newest matching body; with no match it returns a default pair whose
        // Value is null.
        return m_aRecv.FindLast(p => p.Key == iCmd).Value;
    }

    public void Dispose()
    {
        m_Game.Close();
        m_Chat.Close();
    }
}

// 好友, 聊天服的消息, 公会: 客户端 (alice) 经登陆界面登陆替身服务器, 另一个玩家 (bob) 是 OtherPlayer
public class SocialTests : IDisposable
{
    /// <summary>
    /// Prefix of a guild page path; callers append the page index and "]", e.g. GONGHUI +
    /// "5]/m_DissolveBtn".
    /// </summary>
    const string GONGHUI = "SettingPanelMain/gonghuiMain/m_gonghuiPanelAll[";
    const string BUTTONS = "SettingPanelMain/gonghuiMain/m_BtnGRP[";
    readonly TestGame m_Game = new TestGame();
    /// <summary>
    /// Stays null until a test creates bob, hence the null-conditional in Dispose.
    /// </summary>
    OtherPlayer m_Bob;

    public SocialTests()
    {
        // 公会池是单例: 每个测试从没有公会开始
        typeof(UnionPool).GetField("_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // The cached own-guild data is static as well and is cleared with the pool, since xUnit
        // builds a new instance for each test.
        UIValueCache.myUnionDT = null;
    }

    public void Dispose()
    {
        // Bob's connections are closed before the game and its server are disposed.
        m_Bob?.Dispose();
        m_Game.Dispose();
        // 等级 20 的角色开放的功能 (活动关卡, 助战好友) 是静态的: 不留给别的测试
        UIValueCache.m_lockButton_190012 = UIValueCache.m_lockButton_190013 = 0;
    }

    /// <summary>
    /// Looks alice's server-side account up again on each use.
    /// </summary>
    Account Alice => m_Game.m_Server.m_World.f_GetAccount("alice");

    /// <summary>
    /// The settings panel's result label, where the client shows its messages and the server's
    /// refusals.
    /// </summary>
    static string Result()
    {
        return SettingPanelMain.instance.m_ShowResultInfo.m_Label.text;
    }

    // 老玩家 (--veteran) bob 建的公会 "Knights"
    void BobsGuild()
    {
        // Set before bob is created, so it is bob who is the veteran when he logs in and creates
        // the guild.
        m_Game.m_Server.m_World.m_strVeteran = "bob";
        m_Bob = new OtherPlayer(m_Game.m_Server, "bob");
        m_Bob.Send(SocketCommand.CTG_RequestCreateGuild, new stCreateGuild { m_name = "Knights" });
        // The tests that follow rely on this first guild having id 1, as in paths like List/1 and
        // the search for "1".
        StepUntil(() => m_Bob.m_Account.m_iGuildId == 1);
    }

    // 老玩家 alice 登陆时已是公会 "Knights" 的会长; bob 申请加入, 成为会员
    void GuildWithBob()
    {
        m_Game.m_Server.m_World.m_strVeteran = "alice";
        // The guild is created on the world directly inside tChange, so alice's login data already
        // shows her as its leader.
        m_Game.LogIn(tChange: a => m_Game.m_Server.m_World.f_CreateGuild(a, GameWorld.f_One(new stCreateGuild { m_name = "Knights" }), new List<Packet>()));
        m_Bob = new OtherPlayer(m_Game.m_Server, "bob");
        // Body: bob's id, guild id 1, the apply operation, then three zeros.
        m_Bob.Send(SocketCommand.CTG_RequestChangeGuild, OtherPlayer.Ints(m_Bob.m_iUserId, 1, (int)eMsgOperateType.OT_GuildApply, 0, 0, 0));
        StepUntil(() => m_Bob.m_Account.m_iGuildId == 1);
    }

    // 管理页里把 bob 的会阶改为 strSprite (m_AdminSp, m_CreaterSp) 那一个; 返回 bob 那一行的路径
    string SetBobsRank(string strSprite)
    {
        GuildWithBob();
        OpenGonghui("f_OpenPlayerControl");
        // Member rows are named by user id, so bob's row path is known before the list arrives.
        string strBob = "SettingPanelMain/gonghuiMain/List/" + m_Bob.m_iUserId;
        StepUntil(() => GameObject.Find(strBob) != null);
        Run("click " + strBob + "/m_Edit");
        // Picks the rank on the change-power part of page 5; the sprite path is passed to
        // f_ChangeSelPower as its argument.
        Call("GonghuiChangePower f_ChangeSelPower " + GONGHUI + "5]/m_GonghuiChangePower/" + strSprite);
        Call("GonghuiPlayerControl Real_EditPowerPlayer");
        return strBob;
    }

    static void OpenGonghui(string strPage)
    {
        // The guild main window is opened through its button first; the page method is then called
        // on it, followed by one 0.02 step.
        Run("click SettingPanelMain/m_MainPage/Btn_Gonghui");
        Call("GonghuiMain " + strPage);
        Host.Step(0.02f);
    }

    // 找到的玩家的详情 (签名来自服务器); 它发来过请求时 "加好友" 即接受, 两边都成为好友
    [Fact]
    public void AFoundPlayersRequestIsAcceptedFromItsDetailsAndBothGetTheFriend()
    {
        m_Game.LogIn();
        m_Bob = new OtherPlayer(m_Game.m_Server, "bob", b => b.m_strSignature = "hi");
        // Body: sender id, then receiver id.
        m_Bob.Send(SocketCommand.C2G_RequestAddFriend, OtherPlayer.Ints(m_Bob.m_iUserId, Alice.m_iUserId));
        // The request reaches alice as her only mail, which is what makes the later "add friend"
        // an acceptance.
        StepUntil(() => StaticValue.m_MailPool.f_GetAll().Count == 1);

        Call("FriendPanel f_Open");
        Call("FriendPanel f_SearchFriend");
        Run("input SettingPanelMain/m_FriendPanel/m_SearchPanel/m_Input " + m_Bob.m_iUserId);
        Call("FriendPanel f_ConfirmAddFriend");
        // The signature "hi" exists only on the server, so this label shows the details came back
        // from it.
        StepUntil(() => Text("SettingPanelMain/m_FriendMain/m_SignLabel") == "hi");
        Assert.Equal("bob", Text("SettingPanelMain/m_FriendMain/m_NameLabel"));
        // Cleared so the friend data awaited below must come from accepting.
        m_Bob.m_aRecv.Clear();
        Call("FriendMain f_AddFriend");
        StepUntil(() => StaticValue.m_FriendPool.f_Get(m_Bob.m_iUserId) != null);

        StepUntil(() => m_Bob.Got(SocketCommand.GTC_FriendData) != null);
        // The sFriendNode is read starting 4 bytes into the body.
        Assert.Equal(Alice.m_iUserId, GameWorld.f_Read<sFriendNode>(m_Bob.Got(SocketCommand.GTC_FriendData), 4).m_nRoleGUID);
        Assert.Equal(new[] { Alice.m_iUserId }, m_Bob.m_Account.m_aFriend);
        Call("FriendPanel f_Open");
        Assert.Equal("bob", Text("SettingPanelMain/m_FriendPanel/" + m_Bob.m_iUserId + "/m_FriendName"));
    }

    // 好友列表来自登陆数据; 过了缓存时间 (1000 秒) 的详情从服务器取; 删除后两边的列表都没有对方
    [Fact]
    public void AFriendsDetailsComeFromTheServerAndDeletingUpdatesBothLists()
    {
        // Bob is created first so his user id is known inside alice's tChange.
        m_Bob = new OtherPlayer(m_Game.m_Server, "bob");
        // The friendship is set on both server accounts before alice's login data is sent.
        m_Game.LogIn(tChange: a => { a.m_aFriend.Add(m_Bob.m_iUserId); m_Bob.m_Account.m_aFriend.Add(a.m_iUserId); });
        lock (m_Game.m_Server.m_World.m_Lock)
            m_Bob.m_Account.m_iLv = 3;
        Call("FriendPanel f_Open");
        // Backdating the update time by 1000 makes the cached details count as stale, forcing the
        // click below to ask the server.
        StaticValue.m_FriendPool.f_Get(m_Bob.m_iUserId).iUpdateTime = Time.time - 1000f;   // 好友的数据过了缓存时间

        Run("click SettingPanelMain/m_FriendPanel/" + m_Bob.m_iUserId);
        StepUntil(() => GameObject.Find("SettingPanelMain/m_FriendMain") != null);
        Assert.Equal("等级:3", Text("SettingPanelMain/m_FriendMain/m_LvLabel"));
        Call("FriendPanel f_Open");   // 重开好友列表: 行里是新的等级
        // The list row uses a full-width colon, unlike the detail label's "等级:3" above.
        Assert.Equal("等级：3", Text("SettingPanelMain/m_FriendPanel/" + m_Bob.m_iUserId + "/m_FriendLevel"));
        m_Bob.m_aRecv.Clear();
        Call("FriendMain f_DelFriend");
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");

        Assert.Empty(StaticValue.m_FriendPool.f_GetALL());
        // The count reads 0 over the cap of 50.
        Assert.Equal("0/50", Text("SettingPanelMain/m_FriendPanel/m_FriendCount"));
        StepUntil(() => m_Bob.Got(SocketCommand.GTC_FriendData) != null);
        // The node bob receives after the deletion carries type 3.
        Assert.Equal(3, GameWorld.f_Read<sFriendNode>(m_Bob.Got(SocketCommand.GTC_FriendData), 4).m_node_type);
        Assert.Empty(Alice.m_aFriend);
        Assert.Empty(m_Bob.m_Account.m_aFriend);
    }

    // 不在线时收到的消息在登陆聊天服时到达, 进邮件并有提示; 附件只领一次; 删除后服务器也不再留着
    [Fact]
    public void ANoticeKeptForAnOfflinePlayerArrivesWithAHintAndItsAttachmentIsGivenOnce()
    {
        m_Bob = new OtherPlayer(m_Game.m_Server, "bob");
        // '#'-separated fields: sender name, title, message, 99, and the attachment "1;0;100"
        // whose claim is expected below to add 100 money.
        byte[] aText = Encoding.UTF8.GetBytes("bob#礼物#给你#99#1;0;100");
        List<object> aHint = new List<object>();
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_MSGHINT_OPEN, aHint.Add);
        // alice 注册后还没登陆时 bob 发来 (服务器在世界的锁放开后处理)
        m_Game.LogIn(tChange: a => m_Bob.Send(SocketCommand.CHAT_Notice,
            OtherPlayer.Ints(0, m_Bob.m_iUserId, 0, (int)eNoticeType.ep_Private, 1, a.m_iUserId, 0, 2, 1).Concat(aText).ToArray(), true));

        // The notice was sent while alice had an account but no chat session, so it only arrives
        // with her chat login.
        StepUntil(() => StaticValue.m_MailPool.f_GetAll().Count == 1);
        MsgDT tMsg = StaticValue.m_MailPool.f_GetAll()[0];
        Assert.Equal("来自bob的邮件", tMsg.strTitle);
        Assert.Equal("1;0;100", tMsg.strMsgObj);
        Assert.Contains(aHint, p => ((GameGloHintDT)p).m_eHintType == UIHintMsgType.HintEmail);

        List<object> aResult = new List<object>();
        int iMoney = StaticValue.m_PlayerDT.m_iMoneyGame;
        // The first claim is expected to succeed and add 100 money.
        GameSocket.GetInstance().f_RequestChatAward((int)tMsg.Id, tMsg.m_iUserId, aResult.Add);
        StepUntil(() => aResult.Count == 1);
        // Claiming the same notice again must fail; the second callback value is the award-fail
        // result.
        GameSocket.GetInstance().f_RequestChatAward((int)tMsg.Id, tMsg.m_iUserId, aResult.Add);
        StepUntil(() => aResult.Count == 2);
        Assert.Equal(new object[] { 0, (int)eMsgOperateResult.OR_Error_RquestChatAwardFail }, aResult);
        Assert.Equal(iMoney + 100, StaticValue.m_PlayerDT.m_iMoneyGame);

        // Deleting through the client must also empty the notices the server keeps on alice's
        // account.
        GameSocket.GetInstance().f_DelMsg(tMsg.Id, null);
        StepUntil(() => Alice.m_aNotice.Count == 0);
        Assert.Empty(StaticValue.m_MailPool.f_GetAll());
    }

    // 发给在线玩家的聊天消息由聊天服转到它的聊天连接
    [Fact]
    public void AChatMessageIsRelayedToTheReceiversChatConnection()
    {
        m_Game.LogIn();
        m_Bob = new OtherPlayer(m_Game.m_Server, "bob");
        // Sending waits for alice's chat session on the server, since the message goes through the
        // chat server.
        StepUntil(() => Alice.m_ChatSession != null);

        GameSocket.GetInstance().f_SendChatMsg(m_Bob.m_iUserId, new MsgDT { strName = "alice", strTitle = "你好", strMsg = "一起玩吧" }, null);
        StepUntil(() => m_Bob.Got(SocketCommand.CHAT_Notice) != null);

        byte[] aBody = m_Bob.Got(SocketCommand.CHAT_Notice);
        Assert.Equal(Alice.m_iUserId, GameWorld.f_Read<sMSG_CChatMsg>(aBody).sender_id);
        // After the fixed part read by f_Read, the body holds from byte 40 on the UTF-8 text
        // "name#title#message".
        Assert.Equal("alice#你好#一起玩吧", Encoding.UTF8.GetString(aBody, 40, aBody.Length - 40));
    }

    // 公会列表, 按 Id 查找, 申请加入 (替身服务器当即收为会员)
    [Fact]
    public void AGuildIsListedFoundAndJoined()
    {
        BobsGuild();
        m_Game.LogIn();
        OpenGonghui("f_OpenGonghuiList");
        StepUntil(() => GameObject.Find("SettingPanelMain/gonghuiMain/List/1") != null);
        Assert.Equal("Knights", Text("SettingPanelMain/gonghuiMain/List/1/m_1_Name"));
        // Kept so the search result below is detected by the list reference changing.
        List<UnionDT> aList = UIValueCache.unionDTList;
        Run("input " + GONGHUI + "0]/m_Input 1");
        Call("GonghuiList f_Confirm_FindUnion");
        StepUntil(() => UIValueCache.unionDTList != aList);
        Assert.Equal("Knights", UIValueCache.unionDTList.Single().strName);

        Run("click SettingPanelMain/gonghuiMain/List/1/m_Add");
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        // The prompt speaks of review, yet the test then expects alice to become a plain member.
        Assert.Equal("加入公会申请已发送，等待管理人员审核!", Result());
        StepUntil(() => UnionPool.GetInstance().m_MyUnionDT != null);
        Assert.Equal("Knights", UnionPool.GetInstance().m_MyUnionDT.strName);
        Assert.Equal((int)eUnionMemberType.eUser, StaticValue.m_PlayerDT.m_nGuildType);
        Assert.Equal(1, Alice.m_iGuildId);
    }

    // 老玩家 (--veteran) 建公会扣钻石, 建的人是会长 (角色数据里的公会与会阶); 公会页面先只有没有公会的按钮, 之后有管理
    [Fact]
    public void AVeteransGuildCostsItsDiamondsAndMakesItTheLeader()
    {
        m_Game.m_Server.m_World.m_strVeteran = "alice";
        m_Game.LogIn();
        OpenGonghui("f_OpenCreate");
        // Before a guild exists the page has no buttons group at index 1.
        Assert.Null(GameObject.Find(BUTTONS + "1]"));
        CreateGuild("Knights");
        StepUntil(() => Result() == "创建公会成功!");

        Assert.NotNull(GameObject.Find(BUTTONS + "1]/m_BtnPlayerControl"));
        // Creating the guild takes all of the veteran's diamonds, leaving 0.
        Assert.Equal(0, StaticValue.m_PlayerDT.m_iMoneyDiamond);
        Assert.Equal("Knights", Text(GONGHUI + "2]/m_GonghuiName"));
        Assert.Equal(Alice.m_iGuildId, StaticValue.m_PlayerDT.m_nGuildId);
        Assert.Equal((int)eUnionMemberType.eCreate, StaticValue.m_PlayerDT.m_nGuildType);
        // The client pool also records alice as the guild's creator.
        Assert.True(UnionPool.GetInstance().f_CheckIsCreate(StaticValue.m_PlayerDT.m_iUserId));
    }

    // 会长改公告, 公会的其他成员收到新的公会数据
    [Fact]
    public void ANewNoticeIsShownAndSentToTheOtherMembers()
    {
        GuildWithBob();
        OpenGonghui("f_OpenMainPage");
        Call("GonghuiInfoPage f_EditNotice");
        Run("input " + GONGHUI + "2]/m_InputGRP/m_Input Welcome");
        Call("GonghuiInfoPage f_SubmitNotice");
        StepUntil(() => Text(GONGHUI + "2]/m_GonghuiNotice") == "Welcome");

        // Bob's newest guild data packet must carry the new announcement.
        StepUntil(() => GameWorld.f_Read<sGuild>(m_Bob.Got(SocketCommand.GTC_GuildData)).m_announcement == "Welcome");
    }

    // 成员列表与会阶; 从列表加成员为好友, 对方收到好友请求
    [Fact]
    public void TheMemberListShowsRanksAndAddsAMemberAsAFriend()
    {
        GuildWithBob();
        OpenGonghui("f_OpenPlayerList");
        string strBob = "SettingPanelMain/gonghuiMain/List/" + m_Bob.m_iUserId;
        StepUntil(() => GameObject.Find(strBob) != null);
        // Alice, the creator, shows as leader and bob as member.
        Assert.Equal("会阶:会长", Text("SettingPanelMain/gonghuiMain/List/" + Alice.m_iUserId + "/m_4_Label"));
        Assert.Equal("会阶:成员", Text(strBob + "/m_4_Label"));

        Run("click " + strBob + "/m_Add");
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        StepUntil(() => m_Bob.Got(SocketCommand.CHAT_Notice) != null);
        // The request from the member list reaches bob over the chat server as a friend-request
        // notice.
        Assert.Equal((int)eNoticeType.ep_RequestFriend, GameWorld.f_Read<sMSG_CChatMsg>(m_Bob.Got(SocketCommand.CHAT_Notice)).type);
    }

    // 会长把成员设为管理, 踢出它, 再解散公会
    [Fact]
    public void TheLeaderSetsARankKicksAMemberAndDissolvesTheGuild()
    {
        string strBob = SetBobsRank("m_AdminSp");
        // The row relabelled as admin shows the change came back from the server, which also
        // stores admin rank on bob's account.
        StepUntil(() => Text(strBob + "/m_4_Label") == "会阶:管理");
        Assert.Equal((int)eUnionMemberType.eAdmin, m_Bob.m_Account.m_iGuildPower);

        Run("click " + strBob + "/m_Kick");
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        // The kicked row disappears and the server clears bob's guild id.
        StepUntil(() => GameObject.Find(strBob) == null);
        Assert.Equal(0, m_Bob.m_Account.m_iGuildId);

        Run("click " + GONGHUI + "5]/m_DissolveBtn");
        // Dissolving asks for confirmation twice.
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        StepUntil(() => UnionPool.GetInstance().m_MyUnionDT == null);
        Assert.Equal(0, StaticValue.m_PlayerDT.m_nGuildId);
        Assert.Equal(0, Alice.m_iGuildId);
        Assert.Null(GameObject.Find(BUTTONS + "1]"));       // 开着的公会页面换成没有公会的按钮
    }

    // 让位: 两人会阶对调; 之后 alice 是会员, 踢人被拒 (没有权限)
    [Fact]
    public void HandingOverSwapsTheRanksAndAMemberMayNotKick()
    {
        string strBob = SetBobsRank("m_CreaterSp");
        // Handing over the lead needs one more confirmation.
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        StepUntil(() => UnionPool.GetInstance().f_CheckIsCreate(m_Bob.m_iUserId));
        Assert.True(UnionPool.GetInstance().f_CheckIsMember(Alice.m_iUserId));
        Assert.Equal((int)eUnionMemberType.eCreate, m_Bob.m_Account.m_iGuildPower);
        Assert.Equal((int)eUnionMemberType.eUser, Alice.m_iGuildPower);

        // The kick is called directly on bob's row; the server must refuse it because alice is now
        // a member.
        Call("GonghuiPlayerControl KickPlayer " + strBob + "/m_Kick");
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        StepUntil(() => Result() == "没有权限");
        Assert.Equal(1, m_Bob.m_Account.m_iGuildId);
    }

    // 客户端的提示: 找不到的玩家与公会; 条件不够的不能建公会: 客户端先查等级与钻石, 服务器查名字与 (别处花掉后的) 钻石
    [Fact]
    public void UnknownPlayersAndGuildsAndRefusedGuildsShowTheClientsMessage()
    {
        BobsGuild();
        // Exactly the diamonds a guild costs, so the client's diamond check passes and only the
        // level check fails.
        m_Game.LogIn(tChange: a => a.m_iDiamond = GameWorld.GUILD_DIAMOND);
        Call("FriendPanel f_Open");
        Call("FriendPanel f_SearchFriend");
        // No player has this id.
        Run("input SettingPanelMain/m_FriendPanel/m_SearchPanel/m_Input 99999");
        Call("FriendPanel f_ConfirmAddFriend");
        StepUntil(() => Result() == "无法查找此ID");

        OpenGonghui("f_OpenGonghuiList");
        // No guild has id 99.
        Run("input " + GONGHUI + "0]/m_Input 99");
        Call("GonghuiList f_Confirm_FindUnion");
        StepUntil(() => Result() == "获取数据列表失败！");

        Call("GonghuiMain f_OpenCreate");
        Call("GonghuiCreate f_CreateUnion");
        // Alice's level is still below GUILD_LV, so the client refuses before anything is sent.
        Assert.StartsWith("创建公会条件不足!", Result());
        // Raised on both sides so the client check passes and the server sees the same level.
        StaticValue.m_PlayerDT.m_iLv = GameWorld.GUILD_LV;
        lock (m_Game.m_Server.m_World.m_Lock)
            Alice.m_iLv = GameWorld.GUILD_LV;
        CreateGuild("Knights");
        // "Knights" already belongs to bob's guild.
        StepUntil(() => Result() == "名字已被使用");
        lock (m_Game.m_Server.m_World.m_Lock)
            Alice.m_iDiamond = 100;
        CreateGuild("Dragons");
        StepUntil(() => Result() == "金币不足");
        // Neither refused attempt may leave alice in a guild.
        Assert.Equal(0, Alice.m_iGuildId);
    }

    /// <summary>
    /// Opens the create form on page 1, types the name, then confirms.
    /// </summary>
    static void CreateGuild(string strName)
    {
        Call("GonghuiCreate f_CreateUnion");
        Run("input " + GONGHUI + "1]/m_CreateInputGRP/m_Input " + strName);
        Call("GonghuiCreate f_ConfirmCreateUnion");
    }

    // 公会战的画面播放当前队伍的第一个英雄, 它走进场
    [Fact]
    public void TheGuildBattleScreenShowsTheTeamsFirstHero()
    {
        m_Game.LogIn();
        OpenGonghui("f_OpenGonghuiBattle");
        // The first hero of the player's current battle team.
        MonsterPoolDT tHero = StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId).m_MonsterPoolDT1;
        GameObject tRole = GameObject.Find(GONGHUI + "4]/m_RoleccSprite");
        // The role sprite's name ends with that hero's iActId.
        Assert.EndsWith(tHero.m_GameNpcDT.iActId.ToString(), tRole.GetComponent<UI2DSprite>().sprite2D.name);

        Vector3 vFrom = tRole.transform.localPosition;
        // After 20 steps of 0.1, the role must have moved right from where it started.
        Steps(20, 0.1f);
        Assert.True(tRole.transform.localPosition.x > vFrom.x);
    }
}
