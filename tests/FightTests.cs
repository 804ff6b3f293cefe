/*
 * Tests a full stage run for a logged-in player. The constructor logs in, and StartStage calls the
 * same UI methods that a player's clicks trigger to enter stage 111001 from the stage page. The
 * tests then step time and check the result page, the player data back in the main city, and what
 * happens when the server refuses. PASS, RESULT and StartStage are internal so that
 * BattleJobsTests reuses them through its using static.
 */
using System;
using UnityEngine;
using Xunit;
using static TestGame;

// 打关卡: 登陆界面进主城, 照界面的路线 (关卡页 → 种族 1 的关卡图 → 第一关详情 → 开始) 进关卡 111001,
// 例子程序的场景表, 替身服务器在本进程里
public class FightTests : IDisposable
{
    /// <summary>
    /// Root of the stage selection UI under SettingPanelMain.
    /// </summary>
    internal const string PASS = "SettingPanelMain/m_UIOpenAppoinUI/m_ChoosePassMain";
    const string MARK = PASS + "/m_RootController/Page/Marks/1";
    /// <summary>
    /// Result page of the battle UI, holding Win_Panel, Lose_Panel and m_AwardLabel.
    /// </summary>
    internal const string RESULT = "Child/BattleUIMain/ResultPage";
    readonly TestGame m_Game = new TestGame();

    public FightTests()
    {
        // Logging in here means each test starts in the main city with a fresh game.
        m_Game.LogIn();
    }

    public void Dispose()
    {
        m_Game.Dispose();
    }

    // 关卡页, 种族 1 的关卡图, 第一关的旗, 详情页的开始按钮 (界面按钮绑定的方法)
    internal static void StartStage()
    {
        Run("click SettingPanelMain/m_MainPage/Btn_Pass");
        // Opens race 1's stage map, passing the mark object that holds its flags.
        Call("ChoosePassMain f_PassPageOpenButton 1 " + MARK);
        Call("ChoosePassMain f_SelectPartBehaviour " + MARK + "/1");
        // Checks that the detail page shows the first stage before starting it.
        Assert.Equal("第一关", GameObject.Find(PASS + "/m_StateDetailUI/m_NameLabel").GetComponent<UILabel>().text);
        Call("ChoosePassMain f_LoadingPageOpenButton");
    }

    // 战斗场景已建好地图和双方
    static void StepIntoTheBattle()
    {
        // A weaker wait than in BattleJobsTests: only the map must exist, not the current hero.
        StepUntil(() => Application.loadedLevelName == "BattleScene" && StaticValue.m_CurMapMain != null);
    }

    [Fact]
    public void WinningTheFirstStageBringsItsAwardHomeAndCompletesIt()
    {
        StartStage();
        StepIntoTheBattle();
        object oResult = null;
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.BATTLEOVER, o => oResult = o);
        // 1 s of battle with every defender alive must not end it.
        Steps(10, 0.1f);        // 守方都还活着: 战斗没有结束
        Assert.Null(oResult);

        Call("BattleUIMain f_ChangeFightMode");     // 自动战斗, 打到守方全灭
        StepUntil(() => GameObject.Find(RESULT + "/Win_Panel") != null || GameObject.Find(RESULT + "/Lose_Panel") != null, 0.1f);
        Assert.Equal(true, oResult);
        Assert.NotNull(GameObject.Find(RESULT + "/Win_Panel"));
        Assert.Equal("经验 x20\n金币 x100\n经验石 x10\n", GameObject.Find(RESULT + "/m_AwardLabel").GetComponent<UILabel>().text);

        Call("BattleUIMain f_ExitBattleScene");
        StepUntil(() => Application.loadedLevelName == "MianScene" && GameObject.Find("GameMain") != null);
        PlayerDT tPlayer = StaticValue.m_PlayerDT;
        // Entering cost the same energy in both tests (25 afterwards), while item 1049 ends at 60
        // here against 50 after giving up.
        Assert.Equal(20, tPlayer.m_iExp);
        Assert.Equal(1100, tPlayer.m_iMoneyGame);
        Assert.Equal(25, tPlayer.m_iEnergy);
        Assert.Equal(60, StaticValue.m_GoodsPool.f_GetHaveNum(1049));
        Assert.Equal(2, StaticValue.m_StatePool.f_GetStateInfor(1, 111001).iComplete);
    }

    [Fact]
    public void GivingUpGoesHomeWithTheEnergySpentAndNoAward()
    {
        int iComplete = StaticValue.m_StatePool.f_GetStateInfor(1, 111001).iComplete;
        StartStage();
        StepIntoTheBattle();
        Call("BattleUIMain f_ConfirmExitBattle");
        StepUntil(() => Application.loadedLevelName == "MianScene" && GameObject.Find("GameMain") != null);
        // Extra steps give any late award time to arrive before checking that none did.
        Steps(20);
        Assert.Equal(25, StaticValue.m_PlayerDT.m_iEnergy);
        Assert.Equal(0, StaticValue.m_PlayerDT.m_iExp);
        Assert.Equal(50, StaticValue.m_GoodsPool.f_GetHaveNum(1049));
        Assert.Equal(iComplete, StaticValue.m_StatePool.f_GetStateInfor(1, 111001).iComplete);
    }

    [Fact]
    public void AStageTheServerRefusesShowsTheReasonAndStaysHome()
    {
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            m_Game.m_Server.m_World.f_GetAccount("alice").m_iEnergy = 2;    // 体力在别处用掉了, 客户端还以为是 30
        }
        StartStage();
        UILabel tMsg = GameObject.Find("LoadingPage").GetComponent<LoadingPage>().m_MsgLabel;
        // The server refuses for lack of energy and the loading page shows the localized reason.
        StepUntil(() => tMsg.text == LanguageManager.GetKey("OR_Error_TollgateNoEnergy"));
        Steps(10);
        Assert.Equal("MianScene", Application.loadedLevelName);
    }
}
