using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using StandInServer;
using UnityEngine;
using Xunit;

// 打关卡: 登陆界面进主城, 照界面的路线 (关卡页 → 种族 1 的关卡图 → 第一关详情 → 开始) 进关卡 111001,
// 例子程序的场景表, 替身服务器在本进程里
public class FightTests : IDisposable
{
    const string PASS = "SettingPanelMain/m_UIOpenAppoinUI/m_ChoosePassMain";
    const string MARK = PASS + "/m_RootController/Page/Marks/1";
    const string RESULT = "Child/BattleUIMain/ResultPage";
    readonly GameServer m_Server = new GameServer();

    public FightTests()
    {
        Host.Reset();
        TestProcess.f_New();
        StaticValue.m_iAutoAI = 0;
        m_Server.Start(0, 0, 0);
        Environment.SetEnvironmentVariable("GLO_SVR_IP", "127.0.0.1:" + m_Server.m_iGamePort);
        Environment.SetEnvironmentVariable("GLO_HTTP_SERVER_IP", "127.0.0.1:" + m_Server.m_iHttpPort);
        // 数据目录: 新的临时目录, 带上例子程序带的空白资源
        Application.dataPath = Path.Combine(Path.GetTempPath(), "FightTests" + Environment.ProcessId + "_" + Guid.NewGuid().ToString("N"));
        string strRes = Path.Combine(AppContext.BaseDirectory, "Data");
        foreach (string strFile in Directory.GetFiles(strRes, "*", SearchOption.AllDirectories))
        {
            string strTo = Path.Combine(Application.dataPath, Path.GetRelativePath(strRes, strFile));
            Directory.CreateDirectory(Path.GetDirectoryName(strTo));
            File.Copy(strFile, strTo);
        }
        Scenes.f_Register();
        Application.LoadLevel(Scenes.FIRST_SCENE);
        Host.Step(0.02f);
        StepUntil(() => GameObject.Find("LoginPanel") != null);

        Host.Command("input LoginPanel/m_NameInput alice");
        Host.Command("input LoginPanel/m_PwdInput pw");
        Host.Command("click LoginPanel/m_BtnReg");
        StepUntil(() => GameObject.Find("LoginPanel/m_ResultLabel")?.GetComponent<UILabel>().text == LanguageManager.GetKey("OR_Succeed"));
        Host.Command("click LoginPanel/m_BtnLogin");
        StepUntil(() => Application.loadedLevelName == "MianScene");
        Host.Step(0.02f);
    }

    public void Dispose()
    {
        m_Server.Stop();
        Host.Reset();
        Directory.Delete(Application.dataPath, true);
    }

    static void StepUntil(Func<bool> tDone, float fStep = 0.02f)
    {
        Stopwatch tClock = Stopwatch.StartNew();
        while (!tDone())
        {
            Assert.True(tClock.Elapsed.TotalSeconds < 20, "timed out");
            Host.Step(fStep);
            Thread.Sleep(1);
        }
    }

    static void Call(string strLine)
    {
        Assert.Equal("ok", Host.Command("call " + strLine));
    }

    // 关卡页, 种族 1 的关卡图, 第一关的旗, 详情页的开始按钮 (界面按钮绑定的方法)
    static void StartStage()
    {
        Host.Command("click SettingPanelMain/m_MainPage/Btn_Pass");
        Call("ChoosePassMain f_PassPageOpenButton 1 " + MARK);
        Call("ChoosePassMain f_SelectPartBehaviour " + MARK + "/1");
        Assert.Equal("第一关", GameObject.Find(PASS + "/m_StateDetailUI/m_NameLabel").GetComponent<UILabel>().text);
        Call("ChoosePassMain f_LoadingPageOpenButton");
    }

    // 战斗场景已建好地图和双方
    static void StepIntoTheBattle()
    {
        StepUntil(() => Application.loadedLevelName == "BattleScene" && StaticValue.m_CurMapMain != null);
    }

    static void FightUntilTheResult()
    {
        StartStage();
        StepIntoTheBattle();
        Call("BattleUIMain f_ChangeFightMode");     // 自动战斗
        StepUntil(() => GameObject.Find(RESULT + "/Win_Panel") != null || GameObject.Find(RESULT + "/Lose_Panel") != null, 0.1f);
    }

    [Fact]
    public void WinningTheFirstStageBringsItsAwardHomeAndCompletesIt()
    {
        FightUntilTheResult();
        Assert.NotNull(GameObject.Find(RESULT + "/Win_Panel"));
        Assert.Equal("经验 x20\n金币 x100\n经验石 x10\n", GameObject.Find(RESULT + "/m_AwardLabel").GetComponent<UILabel>().text);

        Call("BattleUIMain f_ExitBattleScene");
        StepUntil(() => Application.loadedLevelName == "MianScene" && GameObject.Find("GameMain") != null);
        PlayerDT tPlayer = StaticValue.m_PlayerDT;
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
        for (int i = 0; i < 20; i++)
        {
            Host.Step(0.02f);
            Thread.Sleep(2);
        }
        Assert.Equal(25, StaticValue.m_PlayerDT.m_iEnergy);
        Assert.Equal(0, StaticValue.m_PlayerDT.m_iExp);
        Assert.Equal(50, StaticValue.m_GoodsPool.f_GetHaveNum(1049));
        Assert.Equal(iComplete, StaticValue.m_StatePool.f_GetStateInfor(1, 111001).iComplete);
    }

    [Fact]
    public void AStageTheServerRefusesShowsTheReasonAndStaysHome()
    {
        lock (m_Server.m_World.m_Lock)
        {
            m_Server.m_World.f_GetAccount("alice").m_iEnergy = 2;    // 体力在别处用掉了, 客户端还以为是 30
        }
        StartStage();
        UILabel tMsg = GameObject.Find("LoadingPage").GetComponent<LoadingPage>().m_MsgLabel;
        StepUntil(() => tMsg.text == LanguageManager.GetKey("OR_Error_TollgateNoEnergy"));
        for (int i = 0; i < 10; i++)
        {
            Host.Step(0.02f);
        }
        Assert.Equal("MianScene", Application.loadedLevelName);
    }
}
