/*
 * Drives the real client end to end through TestGame to test battle features against the
 * in-process server, checking both client state in StaticValue and server accounts in GameWorld.
 * Each test logs in, optionally changing the account before the client connects, and then clicks
 * or calls UI methods by object path. Helpers then run in a set order: StartStage or OpenActivity,
 * a confirm, StepToTheFight, and then auto fight and WaitForTheResult. The server writes every
 * handled command to m_aServerLog, so ServerGot can ask afterwards whether a request was sent.
 * Every read or write of a server account happens under World.m_Lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using StandInServer;
using UnityEngine;
using Xunit;
using static FightTests;
using static TestGame;

// 战斗的各项: 协助英雄, 点选控制, 坚持时间的胜负, 再次挑战与加协助者为好友, 活动关卡, 天梯, 剧情, 新玩家的第一场战斗;
// 登陆界面进主城, 控制台的 click / tap / call 走游戏的代码, 替身服务器在本进程里
public class BattleJobsTests : IDisposable
{
    /// <summary>
    /// Path of the activity stage panel under the stage page; OpenActivity and the challenge count
    /// label checks build on it.
    /// </summary>
    const string HUODONG = PASS + "/m_RootController/World/Btn_Huodong";
    /// <summary>
    /// Confirm button of the shared dialog, pressed after choosing a helper and after starting a
    /// ladder challenge.
    /// </summary>
    const string CONFIRM = "SettingPanelMain/m_ConfirmClass/m_BtnConfirm";
    readonly TestGame m_Game = new TestGame();
    /// <summary>
    /// Collects every line the server passes to m_Log; ServerGot scans it by prefix.
    /// </summary>
    readonly ConcurrentQueue<string> m_aServerLog = new ConcurrentQueue<string>();

    public BattleJobsTests()
    {
        // Hooked in the constructor, before any login, so the log covers every command of the
        // test.
        m_Game.m_Server.m_Log = m_aServerLog.Enqueue;
    }

    public void Dispose()
    {
        // xUnit builds a new instance for each test, so each test gets its own game and server,
        // and this tears them down.
        m_Game.Dispose();
    }

    GameWorld World
    {
        get { return m_Game.m_Server.m_World; }
    }

    // 服务器上先有别的玩家
    void Others(params string[] aName)
    {
        // Accounts are made before alice logs in, so they already exist when the client asks for
        // helpers, guild members or ladder opponents.
        lock (World.m_Lock)
            foreach (string strName in aName)
                World.f_CreateAccount(strName, "pw");
    }

    bool ServerGot(int iCmd)
    {
        // Server lines look like "game <- <cmd> (...". The trailing " (" keeps command 12 from
        // also matching a line for command 123.
        return m_aServerLog.Any(p => p.StartsWith("game <- " + iCmd + " ("));
    }

    // 开始战斗后, 出生完成, 当前英雄已选好
    static MonsterPoolDT StepToTheFight()
    {
        // Waits for three things: the battle scene is loaded, the current hero has a role control
        // (its spawn is done), and the battle is not paused. The hero is returned so callers can
        // find its control.
        StepUntil(() => Application.loadedLevelName == "BattleScene" && RoleTools.f_GetRoleControl(StaticValue.m_CurHitHero) != null
            && !BattleMain.GetInstance().IsPaused());
        return StaticValue.m_CurHitHero;
    }

    static void WaitForTheResult()
    {
        // Uses 0.1 second steps and stops on either panel; callers then check which one appeared.
        StepUntil(() => GameObject.Find(RESULT + "/Win_Panel") != null || GameObject.Find(RESULT + "/Lose_Panel") != null, 0.1f);
    }

    static void StepHome()
    {
        // The scene name is spelled "MianScene" as the game loads it; two more steps run after
        // GameMain appears before callers use the city UI.
        StepUntil(() => Application.loadedLevelName == "MianScene" && GameObject.Find("GameMain") != null);
        Steps(2);
    }

    // 关卡页的活动关卡按钮, 第一个活动分类, 它的关卡
    static void OpenActivity()
    {
        Run("click SettingPanelMain/m_MainPage/Btn_Pass");
        Call("PassHuodong f_OpenPassHuodong");
        // The category list is filled only after f_OpenPassHuodong, so the first entry must exist
        // before it can be clicked.
        StepUntil(() => GameObject.Find(HUODONG + "/m_BattleClssObjs[0]") != null);
        Run("click " + HUODONG + "/m_BattleClssObjs[0]");
        // Stage 200001 is the one later checked through m_StateDT.Id and m_aActivityCount.
        Run("click " + HUODONG + "/Difficul/List/200001");
    }

    // 3 级开放协助好友; 服务器上另有 1 个玩家: 进第一关时选这个陌生人的英雄协助, 返回它的玩家 Id
    int EnterWithAHelper()
    {
        Others("bob");
        // 300 experience is added on the server before login to bring alice to level 3, the level
        // at which helpers open.
        m_Game.LogIn("alice", "pw", a => World.f_AddRoleExp(a, 300, null));
        StartStage();
        StepUntil(() => GameObject.Find(PASS + "/m_HelpFriend") != null);
        // Helper rows are named by the helper's user id, which is why the name is parsed as an int
        // on return.
        string strHelper = GameObject.Find(PASS + "/m_HelpFriend").GetComponentInChildren<HelpFriendPrefCache>().name;
        // bob is not alice's friend, so the row must show the stranger relation.
        Assert.Equal("关系：[FF6464]陌生人", GameObject.Find(PASS + "/m_HelpFriend/" + strHelper + "/m_RelashipLabel").GetComponent<UILabel>().text);
        Run("click " + PASS + "/m_HelpFriend/" + strHelper);
        Run("click " + CONFIRM);
        return int.Parse(strHelper);
    }

    [Fact]
    public void AStrangersHeroChosenFromTheHelperListFightsOnOurSide()
    {
        int iHelper = EnterWithAHelper();
        StepToTheFight();
        // The helper's hero is found in our attack pool by its user id, and it must be the hero
        // from bob's account whose m_type is 2.
        MonsterPoolDT tHelper = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetAll().Find(p => p.m_iUserId == iHelper);
        Assert.Equal(World.f_GetAccount(iHelper).m_aNpc.Find(p => p.m_type == 2).m_id, tHelper.m_iId);
        Assert.Equal(iHelper, StaticValue.m_BattleDT.m_iBattleFriendUserId);

        // Switches to auto fight so our hero and the helper attack without taps.
        Call("BattleUIMain f_ChangeFightMode");
        bool bFought = false;
        StepUntil(() =>
        {
            // The state is sampled every step because the hero leaves its attack state again. The
            // |= keeps any frame at magicattacking1 or a later enum value.
            bFought |= tHelper.m_State >= PlayerState.magicattacking1;
            return GameObject.Find(RESULT + "/Win_Panel") != null;
        }, 0.1f);
        Assert.True(bFought);
    }

    [Fact]
    public void FromLevel3AStageIsEnteredWithoutAHelperWhenNoOtherPlayerIsOnTheServer()
    {
        // No other account exists, so the helper list the client asks for comes back empty; the
        // test shows the stage still starts.
        m_Game.LogIn("alice", "pw", a => World.f_AddRoleExp(a, 300, null));
        StartStage();
        StepToTheFight();
        Assert.True(ServerGot(SocketCommand.GTC_RequestFriendHeroData));   // 问过协助英雄, 空表也回到关卡
    }

    [Fact]
    public void TapsWalkTheHeroAimItsSkillAndABattleItemAtWhatTheyLandOn()
    {
        m_Game.LogIn();
        StartStage();
        MonsterPoolDT tHero = StepToTheFight();
        RoleControl tHeroControl = RoleTools.f_GetRoleControl(tHero);

        // The tap arguments are world x and z.
        Run("tap 12 13");       // 地图上一点: 英雄走过去
        Steps(40, 0.1f);
        // The hero's own y is used in the target, so only the horizontal distance is compared.
        Assert.InRange(Vector3.Distance(tHeroControl.transform.position, new Vector3(12, tHeroControl.transform.position.y, 13)), 0, 0.5f);

        MonsterPoolDT tEnemy = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetAll()[0];
        // Choosing a skill stores it in m_UIMagicDT; tapping a target casts it and clears the
        // field, as the next asserts show.
        Run("click SkillMain/m_SkillIcons[1]");     // 选技能 2 火球, 点中骷髅兵: 施放, 它受伤
        Assert.NotNull(StaticValue.m_UIMagicDT);
        Run("tap Model_Role(Clone)");
        Assert.Null(StaticValue.m_UIMagicDT);
        Steps(20, 0.1f);
        Assert.True(tEnemy.m_iHp < 150);

        // Hp is lowered first so the potion's heal shows as a rise above 100.
        tHero.m_iHp = 100;      // 道具栏 1 的回复药水, 点中英雄: 治愈, 服务器上少一瓶
        Run("click Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_1");
        Run("tap " + tHeroControl.transform.position.x + " " + tHeroControl.transform.position.z);
        // Waits both for the heal on the client and for the client goods count of item 1101 to
        // drop to 4.
        StepUntil(() => tHero.m_iHp > 100 && StaticValue.m_GoodsPool.f_GetHaveNum(1101) == 4, 0.1f);
        lock (World.m_Lock)
            Assert.Equal(4, World.f_GetAccount("alice").m_aItem.Find(p => p.m_template_id == 1101).m_num);
    }

    [Fact]
    public void PausingStopsTheBattleClockAndTheSoundSwitchesAreSaved()
    {
        m_Game.LogIn();
        StartStage();
        StepToTheFight();
        UILabel tClock = GameObject.Find("Child/BattleUIMain/InFightUI_GRP/BattleBaseInfoView/m_BattleTimeLabel").GetComponent<UILabel>();
        // While paused, 20 steps (2 simulated seconds) must leave the clock label unchanged.
        Call("BattleUIMain f_PauseGame");
        string strTime = tClock.text;
        Steps(20, 0.1f);
        Assert.Equal(strTime, tClock.text);
        Assert.Equal("胜利条件：胜利", GameObject.Find("Child/BattleUIMain/m_WinConditionLabel").GetComponent<UILabel>().text);

        // Turning music off is saved as "0" under PlayerPrefs key "PlayMusic"; the sound toggle
        // changes the label.
        Call("BattleUIMain f_ChangeState_Music");
        Call("BattleUIMain f_ChangeState_Sound");
        Assert.Equal("0", PlayerPrefs.GetString("PlayMusic"));
        Assert.Equal("音效：关", GameObject.Find("Child/BattleUIMain/m_SoundLabel").GetComponent<UILabel>().text);
        // After resuming, the same 2 seconds must move the clock.
        Call("BattleUIMain f_ResumeGame");
        Steps(20, 0.1f);
        Assert.NotEqual(strTime, tClock.text);
    }

    [Fact]
    public void SurvivingTheStagesTimeAfterItsStoryWinsItAndTheStoryIsNotToldAgain()
    {
        // Tollgate 111002 with state 1 on map 1 is added before login, so the second flag of race
        // 1's map can be chosen.
        m_Game.LogIn("alice", "pw", a => a.m_aTollgate.Add(new sTollgate { m_template_id = 111002, m_state = 1, m_map_id = 1 }));
        Run("click SettingPanelMain/m_MainPage/Btn_Pass");
        Call("ChoosePassMain f_PassPageOpenButton 1 " + PASS + "/m_RootController/Page/Marks/1");
        Call("ChoosePassMain f_SelectPartBehaviour " + PASS + "/m_RootController/Page/Marks/1/2");
        Call("ChoosePassMain f_LoadingPageOpenButton");
        UILabel tStory = null;
        // The assignment inside the lambda keeps the label once the story has started and shows
        // text.
        StepUntil(() => (tStory = MovieMsg.GetInstance()?.m_MsgLabel) != null && tStory.text != "");
        Assert.Equal("魔王大人, 人类的勇者来了!", tStory.text);
        // 25 steps of 0.1 s (2.5 s) bring the next story line.
        Steps(25, 0.1f);
        Assert.Equal("守住二十秒就是胜利!", tStory.text);
        Call("MovieMain f_EndMovie");       // 跳过

        object oResult = null;
        // Records the BATTLEOVER payload; true means a win, false a loss.
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.BATTLEOVER, o => oResult = o);
        StepToTheFight();
        // 150 steps is 15 s with no result; 60 more steps makes 21 s, past the 20 s the stage asks
        // the player to hold.
        Steps(150, 0.1f);       // 敌人在视野外, 手动模式下英雄不动: 15 秒还没有结果, 过了 20 秒胜利
        Assert.Null(oResult);
        Steps(60, 0.1f);
        Assert.Equal(true, oResult);
        // After the win an ending line of the story is shown before the result panel appears.
        StepUntil(() => tStory.text == "勇者撤退了.");
        WaitForTheResult();
        Assert.NotNull(GameObject.Find(RESULT + "/Win_Panel"));

        Call("BattleUIMain f_ChalengeAgain");       // 再次挑战: 回主城后打开这一关的详情, 再进去时不再讲剧情
        StepHome();
        Assert.Equal("坚守", GameObject.Find(PASS + "/m_StateDetailUI/m_NameLabel").GetComponent<UILabel>().text);
        Call("ChoosePassMain f_LoadingPageOpenButton");
        StepToTheFight();
        // An empty story label on the second entry shows the story was not played again.
        Assert.Equal("", MovieMsg.GetInstance().m_MsgLabel.text);
        Assert.Equal(111002, StaticValue.m_BattleDT.m_StateDT.Id);
    }

    [Fact]
    public void AfterABattleWithAStrangersHelperTheResultPageOffersToAddItAsAFriend()
    {
        // The helper's server account is looked up from the user id EnterWithAHelper returns.
        Account tHelper = World.f_GetAccount(EnterWithAHelper());
        StepToTheFight();
        Call("BattleUIMain f_ChangeFightMode");
        WaitForTheResult();
        // Leaving the result page shows the add-friend panel, and the client first asks the server
        // for the helper (CTG_FindPlayer).
        Call("BattleUIMain f_ExitBattleScene");
        Assert.NotNull(GameObject.Find("Child/BattleUIMain/HelpFriendAdd"));
        StepUntil(() => ServerGot(SocketCommand.CTG_FindPlayer));
        Call("BattleUIMain f_AddFriend");
        StepHome();
        // The friend request is sent after returning home; it must land as the only notice on
        // bob's account.
        StepUntil(() => ServerGot(SocketCommand.C2G_RequestAddFriend));
        lock (World.m_Lock)
            Assert.Equal((int)eNoticeType.ep_RequestFriend, tHelper.m_aNotice.Single().m_Head.type);     // 请求留给了它
    }

    [Fact]
    public void AnActivityStageOpenTodayIsEnteredAndTheDaysCountIsSpent()
    {
        m_Game.LogIn("alice", "pw", a => World.f_AddRoleExp(a, 100, null));    // 2 级开放活动关卡
        OpenActivity();
        // The label reads remaining/total challenges for today.
        Assert.Equal("1/1", GameObject.Find(HUODONG + "/m_ChallengeCountLabel").GetComponent<UILabel>().text);
        Assert.Equal("金币活动", GameObject.Find(PASS + "/m_StateDetailUI/m_NameLabel").GetComponent<UILabel>().text);
        Call("ChoosePassMain f_LoadingPageOpenButton");
        StepToTheFight();
        Assert.Equal(200001, StaticValue.m_BattleDT.m_StateDT.Id);
        lock (World.m_Lock)
            Assert.Equal(1, World.f_GetAccount("alice").m_aActivityCount[200001]);
        Call("BattleUIMain f_ChangeFightMode");
        WaitForTheResult();
        Assert.Equal("经验 x10\n金币 x100\n经验石 x10\n", GameObject.Find(RESULT + "/m_AwardLabel").GetComponent<UILabel>().text);

        Call("BattleUIMain f_ExitBattleScene");     // 今天的次数用完: 客户端的提示, 不进关卡
        StepHome();
        OpenActivity();
        Assert.Equal("0/1", GameObject.Find(HUODONG + "/m_ChallengeCountLabel").GetComponent<UILabel>().text);
        Call("ChoosePassMain f_LoadingPageOpenButton");
        // With the count at 0 the client refuses by itself with a floating message and does not
        // load the stage.
        Assert.Contains(GameObject.Find("SettingPanelMain").GetComponentsInChildren<ShowTextAnim>(), p => p.m_ShowLabel.text == "今日的可挑战次数已用完");
        Steps(10);
        Assert.Equal("MianScene", Application.loadedLevelName);
    }

    // bob 的公会里有自己 (服务器上建好, 登陆前): 登陆
    void LogInInBobsGuild(Action<Account> tChange)
    {
        // carol is only needed as a ladder opponent; bob founds the guild.
        Others("bob", "carol");
        m_Game.LogIn("alice", "pw", a =>
        {
            Account tBob = World.f_GetAccount("bob");
            // bob gets the level and diamonds that f_CreateGuild requires.
            tBob.m_iLv = GameWorld.GUILD_LV;
            tBob.m_iDiamond = GameWorld.GUILD_DIAMOND;
            World.f_CreateGuild(tBob, GameWorld.f_One(new stCreateGuild { m_name = "Knights" }), new List<Packet>());
            // alice joins bob's guild through an OT_GuildApply change, so bob is listed among her
            // guild members.
            World.f_ChangeGuild(a, OtherPlayer.Ints(a.m_iUserId, tBob.m_iGuildId, (int)eMsgOperateType.OT_GuildApply, 0, 0, 0), new List<Packet>());
            // The caller's change to alice's account runs last, after the guild is in place.
            tChange(a);
        });
    }

    // 公会成员列表里该玩家那一行 (以玩家 Id 命名) 的挑战按钮
    static void Challenge(int iUserId)
    {
        Run("click SettingPanelMain/m_MainPage/Btn_Gonghui");
        Call("GonghuiMain f_OpenPlayerList");
        // The member row is named by user id and exists only after the list is opened.
        StepUntil(() => GameObject.Find("SettingPanelMain/gonghuiMain/List/" + iUserId) != null);
        Run("click SettingPanelMain/gonghuiMain/List/" + iUserId + "/m_Battle");
    }

    [Fact]
    public void ALadderTicketChallengesAnotherPlayersBaseAndWinningBringsTheLadderAward()
    {
        // Two ladder tickets are given; starting the challenge spends one, leaving 1 in the
        // client's goods.
        LogInInBobsGuild(a => World.f_GiveGoods(a, GameWorld.LADDER_TICKET, 2, eMsgOperateType.OT_Drop, null));
        Account tBob = World.f_GetAccount("bob");
        // bob's first build is replaced by template 2001 at map build 1, level 1.
        lock (World.m_Lock)
            tBob.m_aBuild[0] = new sBuild { m_id = tBob.m_aBuild[0].m_id, m_owner_id = tBob.m_iUserId, m_template_id = 2001, m_iMapBuildId = 1, m_build_lv = 1 };   // 魔王城的位置上只有史莱姆巢穴
        Challenge(tBob.m_iUserId);
        Run("click " + CONFIRM);
        StepToTheFight();
        Assert.Equal((int)EM_State_Type.LadderBattle, StaticValue.m_BattleDT.m_StateDT.m_iStateType);
        // Every build bob owns is expected among the defend builds of the battle.
        Assert.Equal(tBob.m_aBuild.Count, StaticValue.m_BattleDT.m_DefendBuildPool.f_GetAll().FindAll(p => p.m_iUserId == tBob.m_iUserId).Count);
        Assert.Equal(1, StaticValue.m_GoodsPool.f_GetHaveNum(GameWorld.LADDER_TICKET));

        Call("BattleUIMain f_ChangeFightMode");     // 打掉对方建筑位 1 上的建筑
        WaitForTheResult();
        Assert.NotNull(GameObject.Find(RESULT + "/Win_Panel"));
        Assert.Equal("经验 x10\n金币 x100\n经验石 x10\n", GameObject.Find(RESULT + "/m_AwardLabel").GetComponent<UILabel>().text);
        // The server's money for alice must reach 1100 once the award is applied.
        lock (World.m_Lock)
            Assert.Equal(1100, World.f_GetAccount("alice").m_iMoney);

        // 天梯的对手表 (客户端没有调用处): 8 个位置, 别的玩家在前, 等级近的 (carol; 建公会的 bob 是 20 级) 先
        bool bListed = false;
        // The request is called directly, and its callback sets the flag the next line waits for.
        GameSocket.GetInstance().f_GetLadderList(o => bListed = true);
        StepUntil(() => bListed);
        Assert.Equal(new[] { World.f_GetAccount("carol").m_iUserId, tBob.m_iUserId }, StaticValue.m_LadderPool.f_GetALL().ConvertAll(p => ((FriendDT)p).iUserId));
    }

    [Fact]
    public void ANewPlayerGoesFromTheLogInToTheFirstBattleAndThenHome()
    {
        // The fourth LogIn argument is true here, and the first battle, stage 111000, opens
        // straight from login with its story.
        m_Game.LogIn("alice", "pw", null, true);
        StepUntil(() => MovieMsg.GetInstance() != null && MovieMsg.GetInstance().m_MsgLabel.text == "醒来吧, 魔王! 骷髅兵闯进来了.");
        Assert.Equal(111000, StaticValue.m_BattleDT.m_StateDT.Id);
        // The client's player name begins with the generated prefix "魔王新人".
        Assert.StartsWith("魔王新人", StaticValue.m_PlayerDT.m_strName);
        StepToTheFight();
        Call("BattleUIMain f_ChangeFightMode");
        WaitForTheResult();
        Assert.Equal("经验 x100\n金币 x200\n天梯券 x2\n", GameObject.Find(RESULT + "/m_AwardLabel").GetComponent<UILabel>().text);
        Call("BattleUIMain f_ExitBattleScene");
        StepHome();
        Steps(20);
        Assert.Equal("MianScene", Application.loadedLevelName);
        lock (World.m_Lock)
            Assert.Equal(100, World.f_GetAccount("alice").m_iClientCache2);      // 再登陆时不再进第一场战斗
    }

    [Fact]
    public void WithoutALadderTicketOrWithTheDaysActivitiesSpentTheClientsMessageIsShown()
    {
        // No ladder ticket is given, only the experience that opens activity stages.
        LogInInBobsGuild(a => World.f_AddRoleExp(a, 100, null));
        Challenge(World.f_GetAccount("bob").m_iUserId);
        Assert.Equal("没有天梯券", GameObject.Find("SettingPanelMain/m_ShowResultInfo/m_Label").GetComponent<UILabel>().text);

        OpenActivity();         // 还有 1 次, 同时在别处用掉了: 服务器拒绝
        // The client still shows 1 left, but the server count is now 1, so the request is sent and
        // the server rejects it.
        lock (World.m_Lock)
            World.f_GetAccount("alice").m_aActivityCount[200001] = 1;
        Call("ChoosePassMain f_LoadingPageOpenButton");
        UILabel tMsg = GameObject.Find("LoadingPage").GetComponent<LoadingPage>().m_MsgLabel;
        // The loading page shows the localized refusal, and the client stays in the main scene.
        StepUntil(() => tMsg.text == LanguageManager.GetKey("OR_Error_TollgateNumLimite"));
        Steps(10);
        Assert.Equal("MianScene", Application.loadedLevelName);
    }
}
