using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using StandInServer;
using UnityEngine;
using Xunit;

// 开始: 第一个场景的 glo_Main 下载脚本, 建数据池, 登陆界面经真实的 GameSocket 对替身服务器注册和登陆
public class StartTests : IDisposable
{
    readonly GameServer m_Server = new GameServer();

    public StartTests()
    {
        Host.Reset();
        TestProcess.f_New();
        StaticValue.m_PlayerDT = new PlayerDT();
        m_Server.Start(0, 0, 0);
        Environment.SetEnvironmentVariable("GLO_SVR_IP", "127.0.0.1:" + m_Server.m_iGamePort);
        Environment.SetEnvironmentVariable("GLO_HTTP_SERVER_IP", "127.0.0.1:" + m_Server.m_iHttpPort);
        Application.dataPath = Path.Combine(Path.GetTempPath(), "StartTests" + Environment.ProcessId);
        Host.RegisterScene("LoginScene",
            new SceneObject("glo_Main", typeof(glo_Main), typeof(SoundPool)),
            new SceneObject("LoadingPage", typeof(LoadingPage)),
            new SceneObject("LoginPanel", typeof(LoginPanel)));
        Host.RegisterScene("MianScene");
        Application.LoadLevel("LoginScene");
        Host.Step(0.02f);
        // 脚本加载完成后登陆界面出现
        StepUntil(() => GameObject.Find("LoginPanel") != null);
    }

    public void Dispose()
    {
        m_Server.Stop();
        Host.Reset();
    }

    static void StepUntil(Func<bool> tDone)
    {
        Stopwatch tClock = Stopwatch.StartNew();
        while (!tDone())
        {
            Assert.True(tClock.Elapsed.TotalSeconds < 20, "timed out");
            Host.Step(0.02f);
            Thread.Sleep(10);
        }
    }

    static string ResultText()
    {
        return GameObject.Find("LoginPanel/m_ResultLabel").GetComponent<UILabel>().text;
    }

    static void Type(string strName, string strPwd)
    {
        Host.Command("input LoginPanel/m_NameInput " + strName);
        Host.Command("input LoginPanel/m_PwdInput " + strPwd);
    }

    [Fact]
    public void RegisterThenLogInLoadsTheMainSceneWithThePlayersData()
    {
        Type("alice", "pw1");
        Host.Command("click LoginPanel/m_BtnReg");
        StepUntil(() => ResultText() == LanguageManager.GetKey("OR_Succeed"));

        Host.Command("click LoginPanel/m_BtnLogin");
        StepUntil(() => Application.loadedLevelName == "MianScene");

        Assert.Equal("alice", StaticValue.m_PlayerDT.m_strName);
        Assert.Equal(1, StaticValue.m_PlayerDT.m_iLv);
        Assert.Equal(1, StaticValue.m_PlayerDT.m_PlayerLvDT.LV);
        Assert.Equal(0, StaticValue.m_PlayerDT.m_VipLvDT.Id);
        Assert.NotEmpty(StaticValue.m_BuildPool.f_GetAll());
        Assert.NotEmpty(StaticValue.m_HeroPool.f_GetAll());
        Assert.NotEmpty(StaticValue.m_MonsterPool.f_GetAll());
        Assert.NotEmpty(StaticValue.m_GoodsPool.f_GetList());
    }

    int LogIn(string strName, string strPwd)
    {
        int iResult = -1;
        StaticValue.m_LoginName = strName;
        StaticValue.m_LoginPwd = strPwd;
        GameSocket.GetInstance().f_Login(o => iResult = (int)o);
        StepUntil(() => iResult != -1);
        return iResult;
    }

    [Fact]
    public void AWrongPasswordGives22()
    {
        int iReg = -1;
        GameSocket.GetInstance().f_CreateAccount("bob", "right", o => iReg = (int)o);
        StepUntil(() => iReg != -1);
        Assert.Equal(0, iReg);

        Assert.Equal(22, LogIn("bob", "wrong"));
    }

    [Fact]
    public void AnUnknownAccountGives21()
    {
        Assert.Equal(21, LogIn("nobody", "pw"));
    }
}
