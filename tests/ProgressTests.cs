using System;
using System.Collections.Generic;
using StandInServer;
using UnityEngine;
using Xunit;
using static TestGame;

// 成长: 任务, 签名, 升级提示与解锁, 新手引导, 弱引导, 设置, 红点提示, 促销, 编年史 —— 经登陆界面登陆替身服务器, 像控制台一样点击和调用
public class ProgressTests : IDisposable
{
    /// <summary>
    /// First row of the task list scroll view.
    /// </summary>
    const string TASK = "SettingPanelMain/minglunMain/m_UIScrollView/0";
    /// <summary>
    /// Stage-map marks for race 1; WinFirstStage picks child 1 under it.
    /// </summary>
    const string MARK = "SettingPanelMain/m_UIOpenAppoinUI/m_ChoosePassMain/m_RootController/Page/Marks/1";
    const string INFO = "SettingPanelMain/m_PlayerInfo/m_PlayerInfoView";
    const string LEVELUP = "glo_Main/PlayerLevelUp/m_UIPanel";
    const string NOOB = "glo_Main/Noob_Manager";
    const string WEAK = "SettingPanelMain/m_WeakManager/m_UIPanel/m_WeakController";
    readonly TestGame m_Game = new TestGame();

    public ProgressTests()
    {
        UIValueCache.m_bFirstTimeTask = true;   // 程序新开时的值 (静态值留在测试进程里)
        // The soft-guide index and the 190013 lock cache are static too and get their startup
        // values here.
        UIValueCache.m_WeakIndex = 0;
        UIValueCache.m_lockButton_190013 = 0;
    }

    public void Dispose()
    {
        m_Game.Dispose();
    }

    /// <summary>
    /// Server-side account, looked up fresh on each call.
    /// </summary>
    Account Alice()
    {
        return m_Game.m_Server.m_World.f_GetAccount("alice");
    }

    // 任务页的日常页签 (首次打开先向服务器要任务表)
    static void OpenDailyTasks()
    {
        Call("MinglunMain f_Open");
        // Waits for the task list reply, which clears the first-time flag, before switching to the
        // daily tab.
        StepUntil(() => !UIValueCache.m_bFirstTimeTask);
        Call("MinglunMain f_OpenRichang SettingPanelMain/minglunMain/m_Richang");
    }

    // 选好第一关开打 (自动战斗), 打到胜利
    static void WinFirstStage(bool bSelectPage = true)
    {
        // Pass false when the stage map is already open, as after a task's go-to button.
        if (bSelectPage)
        {
            Run("click SettingPanelMain/m_MainPage/Btn_Pass");
            Call("ChoosePassMain f_PassPageOpenButton 1 " + MARK);
        }
        Call("ChoosePassMain f_SelectPartBehaviour " + MARK + "/1");
        Call("ChoosePassMain f_LoadingPageOpenButton");
        // Waits for both the battle scene and its map before switching to auto fight.
        StepUntil(() => Application.loadedLevelName == "BattleScene" && StaticValue.m_CurMapMain != null);
        Call("BattleUIMain f_ChangeFightMode");
        StepUntil(() => GameObject.Find("Child/BattleUIMain/ResultPage/Win_Panel") != null, 0.1f);
    }

    static void GoHome()
    {
        Call("BattleUIMain f_ExitBattleScene");
        // Waits until the main scene is loaded and its Map object exists.
        StepUntil(() => Application.loadedLevelName == "MianScene" && GameObject.Find("Map") != null);
    }

    [Fact]
    public void ATaskIsAcceptedMovedByTheWonStageItsGoToOpensAndClaimedOnce()
    {
        m_Game.LogIn();
        OpenDailyTasks();
        Assert.Equal("初战", Text(TASK + "/m_TitleNameLabel"));
        Assert.Equal("0/1", Text(TASK + "/m_TaskCountLabel"));
        // A fresh account's first daily task starts unaccepted with 0 of 1 done.
        Assert.Equal("未接受", Text(TASK + "/m_BtnNameLabel"));

        Run("click " + TASK + "/m_BtnEvent");
        StepUntil(() => Text(TASK + "/m_BtnNameLabel") == "前往");
        Assert.Equal("领取任务成功", Text("SettingPanelMain/m_ShowResultInfo/m_Label"));
        // The server account records the accept as well as the UI.
        Assert.Equal((int)eTaskState.sot_UNCOMPLETE, Alice().m_aTask[0].m_state);

        Run("click " + TASK + "/m_BtnEvent");      // 前往: 种族 1 的关卡图
        Assert.NotNull(GameObject.Find(MARK + "/1"));
        // The go-to already opened the stage map, so the helper skips page selection.
        WinFirstStage(false);
        GoHome();
        OpenDailyTasks();
        // On reopening, the won stage has moved the task to 1 of 1.
        Assert.Equal("1/1", Text(TASK + "/m_TaskCountLabel"));
        Assert.Equal("领取奖励", Text(TASK + "/m_BtnNameLabel"));

        Run("click " + TASK + "/m_BtnEvent");
        StepUntil(() => GameObject.Find("SettingPanelMain/m_ShowResultItemInfo") != null);
        // Reward counts are read from every label under the result list, in order.
        Assert.Equal(new[] { "x100", "x70", "x10" }, Array.ConvertAll(GameObject.Find("SettingPanelMain/m_ShowResultItemInfo/m_ObjsParentSV").GetComponentsInChildren<UILabel>(), p => p.text));
        // A claimed task leaves the list.
        Assert.Null(GameObject.Find(TASK));
        Assert.Equal(1200, StaticValue.m_PlayerDT.m_iMoneyGame);
        Assert.Equal(90, StaticValue.m_PlayerDT.m_iExp);
        // Claiming also records annal 1 in the client pool.
        Assert.NotNull(StaticValue.m_AnnalsPool.f_CheckIsHave(1));
        Assert.Equal(new[] { 1 }, Alice().m_aTaskDone);

        // 再领一次: 服务器不再给
        int iNum = -1;
        // Asks the server directly, bypassing the UI. The callback's second int is stored; -1
        // means no reply yet, and the server answers 0 for a task already claimed.
        GameSocket.GetInstance().f_TaskAward(1, (i1, i2, a) => iNum = i2);
        StepUntil(() => iNum >= 0);
        Assert.Equal(0, iNum);
        // Server money stays at the 1200 reached by the first claim.
        Assert.Equal(1200, Alice().m_iMoney);
    }

    [Fact]
    public void ASignatureIsKeptOnTheAccountAndShownAfterANewLogIn()
    {
        m_Game.LogIn();
        Call("PlayerInfo f_Open");
        Assert.Equal("等级：1", Text(INFO + "/m_Level"));
        Call("PlayerInfo f_EditSign");
        Run("input " + INFO + "/m_PlayerSignGRP/m_Input 今天也要加油");
        Call("PlayerInfo SubmitSign");
        // The wait covers the round trip to the server, which keeps the text on the account.
        StepUntil(() => Text(INFO + "/m_SignValue") == "今天也要加油");
        Assert.Equal("今天也要加油", Alice().m_strSignature);

        // A restart and fresh login show the signature comes back from the server account.
        m_Game.Restart();
        Enter("alice", "pw");
        Call("PlayerInfo f_Open");
        Assert.Equal("今天也要加油", Text(INFO + "/m_SignValue"));
    }

    // 屏蔽词 (例子的 Resources/屏蔽词.txt): 输入框里换成 *, 不发给服务器
    [Fact]
    public void ASignatureWithABlockedWordIsMaskedAndNotSent()
    {
        m_Game.LogIn();
        Call("PlayerInfo f_Open");
        Call("PlayerInfo f_EditSign");
        Run("input " + INFO + "/m_PlayerSignGRP/m_Input 你是笨蛋");
        Call("PlayerInfo SubmitSign");
        // Gives any send time to reach the server before checking that nothing arrived.
        Steps(10);
        // Only the blocked word is masked; the rest of the text stays in the input.
        Assert.Equal("你是**", GameObject.Find(INFO + "/m_PlayerSignGRP/m_Input").GetComponent<UIInput>().value);
        // The server never received the text.
        Assert.Equal("", Alice().m_strSignature);
    }

    [Fact]
    public void AWonStageCrossingTheNextLevelShowsTheLevelUpAndOpensWhatItLocked()
    {
        // Exp 90 puts alice one won stage away from level 2.
        m_Game.LogIn(tChange: a => a.m_iExp = 90);
        Call("PassHuodong f_OpenPassHuodong");     // 活动关卡 2 级开放: 按钮变灰, 什么也不做
        // At level 1 state 190013 is locked: the click grays the button and shows no result box.
        Assert.False(UITools.f_CheckButtonLock(190013));
        Assert.Equal(Color.gray, SettingPanelMain.instance.m_UIOpenAppoinUI.m_PassHuodong.GetComponent<UISprite>().color);
        Assert.Null(GameObject.Find("SettingPanelMain/m_ShowResultInfo"));

        WinFirstStage();
        StepUntil(() => GameObject.Find(LEVELUP) != null);
        Assert.Equal("1", Text(LEVELUP + "/m_OldLevelLabel"));
        Assert.Equal("2", Text(LEVELUP + "/m_CurLevelLabel"));
        Assert.Equal("活动关卡", Text(LEVELUP + "/m_NewStateLabel"));
        Assert.Equal("建筑数量  3", Text(LEVELUP + "/Up2/Old"));
        Assert.Equal(2, Alice().m_iLv);
        // 10 exp is left over after crossing into level 2.
        Assert.Equal(10, StaticValue.m_PlayerDT.m_iExp);
        Call("PlayerLevelUp f_Close");

        GoHome();
        // Back home the state is unlocked, and opening the stage now asks the server, shown by the
        // loading indicator.
        Assert.True(UITools.f_CheckButtonLock(190013));
        Call("PassHuodong f_OpenPassHuodong");     // 开放了: 向服务器要活动关卡
        Assert.NotNull(GameObject.Find("SettingPanelMain/m_ShowResultInfo/m_Loding"));
    }

    [Fact]
    public void ANewPlayerWalksTheTutorialWhichIsSavedAndNotShownAgain()
    {
        m_Game.LogIn(tChange: a => a.m_iStudyStep = 0);     // 打过第一场战斗, 改了名的新玩家
        Assert.Equal("欢迎来到魔王城! 这是金币: 造建筑和升级都要用", Text(NOOB + "/NoobController/m_NoobMsg/m_msg"));
        Run("click " + NOOB + "/Coin");         // 高亮的金币被移到引导层上
        Assert.Equal("这是体力: 打关卡要用", Text(NOOB + "/NoobController/m_NoobMsg/m_msg"));
        // Leaving the coin step puts the highlighted coin back under WorldMain.
        Assert.NotNull(GameObject.Find("SettingPanelMain/WorldMain/Coin"));
        Run("click " + NOOB + "/Energy");
        // After two steps the server holds step 2.
        StepUntil(() => Alice().m_iStudyStep == 2);

        m_Game.Restart();
        Enter("alice", "pw");
        // After a restart the tutorial resumes at the saved step.
        Assert.Equal("这是钻石. 去打第一关吧!", Text(NOOB + "/NoobController/m_NoobMsg/m_msg"));
        Run("click " + NOOB + "/Diamond");
        // The last click saves step -99 on the server and removes the guide.
        StepUntil(() => Alice().m_iStudyStep == -99);
        Assert.Null(GameObject.Find(NOOB));

        m_Game.Restart();
        Enter("alice", "pw");
        // A few frames give the guide a chance to reappear before checking that it does not.
        Steps(5);
        Assert.Null(GameObject.Find(NOOB));
        // The diamond highlighted in the last step is back under WorldMain.
        Assert.NotNull(GameObject.Find("SettingPanelMain/WorldMain/Diamond"));
    }

    [Fact]
    public void AfterALevelUpTheSoftGuideWaitsForABuildingTapThenWalksItsSteps()
    {
        m_Game.LogIn(tChange: a => a.m_iExp = 90);
        WinFirstStage();
        GoHome();
        UIPanel tPanel = GameObject.Find("SettingPanelMain/m_WeakManager/m_UIPanel").GetComponent<UIPanel>();
        Assert.Equal(0f, tPanel.alpha);             // 等点建筑
        Run("click Map/1");
        Assert.Equal("升到2级, 活动关卡开放了: 点关卡去看看", Text(WEAK + "/m_NoobMsg/m_msg"));
        // The arrow is parented to Btn_Pass, pointing at the stage button.
        Assert.Equal("Btn_Pass", GameObject.Find(WEAK).GetComponent<WeakController>().m_WeakArrow.transform.parent.name);

        Run("click SettingPanelMain/m_MainPage/Btn_Pass");
        // 15 steps of 0.1 give 1.5 seconds, enough for the second step's 1-second wait.
        Steps(15, 0.1f);                            // 第二步等 1 秒
        Assert.Equal("活动关卡在这里", Text(WEAK + "/m_NoobMsg/m_msg"));
        Assert.Equal("Btn_Huodong", GameObject.Find(WEAK).GetComponent<WeakController>().m_WeakHighLight.transform.parent.name);
        Run("click SettingPanelMain/m_UIOpenAppoinUI/m_ChoosePassMain/m_RootController/World/Btn_Huodong");
        // Clicking the highlighted stage button ends the guide: panel hidden and weak mode off.
        Assert.Equal(0f, tPanel.alpha);
        Assert.False(UIValueCache.m_bIsWeakMode);
    }

    // 建筑第一次进阶时的弱引导 (WeakSC 的 999 段): 开始时经 GameSet 存为已看过, 再进阶不再出现
    [Fact]
    public void TheBuildingEvolveGuideIsSavedThroughGameSetAndShownOnce()
    {
        m_Game.LogIn();
        // Taps the first building, opens its develop panel and sends an evolve for building 0.
        Run("click Map/1");
        Call("GameMain f_BtnOpenBuildMain");
        Call("BuildMain f_OpenBuildDevlopPanel SettingPanelMain/m_BuildMain/m_UIOnClick");
        Call("BuildDevelop f_SelectDevelopBuild SettingPanelMain/m_BuildMain/m_BuildDevelop/m_BuildDevelopView/Build/0");
        Call("BuildDevelop f_SendDevelopBuildMessage");
        Assert.Equal("建筑进阶后能召唤更强的怪物: 点建筑看看", Text(WEAK + "/m_NoobMsg/m_msg"));
        // Read back at once, while the guide is still showing.
        Assert.Equal(1, GameSet.f_ReadWeakMonsterModeSign());
        Run("click Map/1");
        UIPanel tPanel = GameObject.Find("SettingPanelMain/m_WeakManager/m_UIPanel").GetComponent<UIPanel>();
        // Tapping the building closes the guide panel.
        Assert.Equal(0f, tPanel.alpha);

        Call("BuildDevelop f_SendDevelopBuildMessage");
        // A second evolve finds the sign and shows no guide.
        Assert.Equal(0f, tPanel.alpha);
    }

    [Fact]
    public void TheSettingsSwitchesAreSavedAndReadAtTheNextStart()
    {
        m_Game.LogIn();
        Call("SystemSettingController f_Open");
        SystemSettingController tSet = GameObject.Find("SettingPanelMain/m_SystemSetting").GetComponent<SystemSettingController>();
        // All switches start on; full alpha marks music as on.
        Assert.Equal(1f, tSet.musicSprite.alpha);
        Call("SystemSettingController f_MusicControlFunc");
        Call("SystemSettingController f_SoundControlFunc");
        Call("SystemSettingController f_EffectontrolFunc");
        // Each call toggles one switch. The music sprite fades and playback stops.
        Assert.Equal(0f, tSet.musicSprite.alpha);
        Assert.False(SoundPool.GetInstance().m_MusicAudio.isPlaying);
        Call("SystemSettingController f_OpenGonglue");
        Assert.StartsWith("攻略", Text("SettingPanelMain/m_SystemSetting/m_TextGRP/Label"));
        Call("SystemSettingController f_Invitation");
        // The invitation button only floats a not-open notice.
        Assert.NotNull(Array.Find(GameObject.Find("SettingPanelMain").GetComponentsInChildren<ShowTextAnim>(), p => p.GetComponent<UILabel>().text == "此功能暂未开放"));

        // 新开的程序: 开关的初值都开着, 登陆后读回存下的设置
        m_Game.Restart();
        StaticValue.m_isPlayMusic = StaticValue.m_isPlaySound = StaticValue.m_isPlayEffect = true;
        Enter("alice", "pw");
        Assert.False(StaticValue.m_isPlayMusic || StaticValue.m_isPlaySound || StaticValue.m_isPlayEffect);
        Call("SystemSettingController f_Open");
        Assert.Equal(0f, GameObject.Find("SettingPanelMain/m_SystemSetting").GetComponent<SystemSettingController>().effectSprite.alpha);
        // Sets the statics back to on so later tests in the process start from startup values.
        StaticValue.m_isPlayMusic = StaticValue.m_isPlaySound = StaticValue.m_isPlayEffect = true;
    }

    // 红点提示 (SettingPanelMain 听它们画红点): 日常页签有可领奖的任务时打开提示, 领完关任务页时关掉任务提示
    [Fact]
    public void TheTaskHintsAreBroadcastForAClaimableTaskAndClosedWhenNoneIsLeft()
    {
        // A completed check on task 1 makes the daily tab offer a reward.
        sCheck tCheck = new sCheck { m_enCheckPoint = 4, m_nID = 111001, m_nValue = 1, m_nState = eTaskState.sot_COMPLETE };
        m_Game.LogIn(tChange: a => a.m_aTask.Add(new sTask { m_id = 1, m_template_id = 1, m_state = 5, m_check_num = 1, m_check1 = tCheck }));
        List<string> aHint = new List<string>();
        // The listeners record each broadcast as its hint type and button sprite name.
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_MSGHINT_OPEN, o => aHint.Add("open " + Hint(o)));
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_MSGHINT_CLOSE, o => aHint.Add("close " + Hint(o)));

        OpenDailyTasks();
        // Opening the daily tasks opens the m_Richang hint and closes those of the other two tabs.
        Assert.Equal(new[] { "open HintSub m_Richang", "close HintSub m_Huodong", "close HintSub m_Shiming" }, aHint);
        aHint.Clear();
        Run("click " + TASK + "/m_BtnEvent");
        StepUntil(() => StaticValue.m_TaskPool.f_GetAllTask().Count == 0);
        Call("ShowResultItemInfo f_Close");
        Call("MinglunMain f_Close");
        // The last broadcast, after claiming the only task and closing the task page, closes
        // HintTask, which carries no sprite.
        Assert.Equal("close HintTask -", aHint[aHint.Count - 1]);
    }

    static string Hint(object o)
    {
        GameGloHintDT tHint = (GameGloHintDT)o;
        // Example: type HintSub on sprite m_Richang becomes "HintSub m_Richang"; a null sprite
        // gives "-".
        return tHint.m_eHintType + " " + (tHint.m_BtnSprite == null ? "-" : tHint.m_BtnSprite.name);
    }

    // 促销没有界面调它: 直接调; 在线时 f_RMBChange 什么也不做 (不回调, 钻石不变)
    [Fact]
    public void PromotionPacksLoadFromTheScriptServerAndRmbChangeDoesNothingOnline()
    {
        m_Game.LogIn();
        List<PushShopDT> aPack = null;
        // The callback hands back a List<PushShopDT> once the script server answers.
        glo_Main.GetInstance().m_SC_Pool.m_PushShop.f_Load(o => aPack = (List<PushShopDT>)o);
        StepUntil(() => aPack != null);
        Assert.Equal("促销: 10个经验石", aPack[0].readme);
        Assert.Equal(30, aPack[0].BuyPrice);

        bool bCalled = false;
        // The call reports true, yet nothing answers within 10 frames and diamonds stay at the new
        // account's 100.
        Assert.True(GameSocket.GetInstance().f_RMBChange(aPack[0], o => bCalled = true));
        Steps(10);
        Assert.False(bCalled);
        Assert.Equal(100, StaticValue.m_PlayerDT.m_iMoneyDiamond);
    }

    [Fact]
    public void TheAccountsAnnalsFillTheAnnalsPoolAtLogIn()
    {
        m_Game.LogIn(tChange: a => a.m_aAnnals.Add(1));
        // The account's annal id 1 reaches the client pool during login.
        Assert.Equal(new[] { 1 }, StaticValue.m_AnnalsPool.f_GetAll().ConvertAll(p => p.iAnnalId));
    }
}
