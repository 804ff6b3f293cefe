using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using StandInServer;
using UnityEngine;
using Xunit;

// 引擎替身与游戏的单例都是全局状态: 测试依次运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 像新开的例子程序: 本进程里的替身服务器, 例子的场景表和空白资源 (新的数据目录), 第一个场景载入到登陆界面出现
class TestGame : IDisposable
{
    public readonly GameServer m_Server = new GameServer();

    public TestGame()
    {
        m_Server.Start(0, 0, 0);
        // Set after Start, so the addresses carry the ports the server actually got.
        Environment.SetEnvironmentVariable("GLO_SVR_IP", "127.0.0.1:" + m_Server.m_iGamePort);
        Environment.SetEnvironmentVariable("GLO_HTTP_SERVER_IP", "127.0.0.1:" + m_Server.m_iHttpPort);
        // Process id plus a new GUID gives each game its own data directory, so copied files and
        // the database never collide between games or test runs.
        Application.dataPath = Path.Combine(Path.GetTempPath(), "TestGame" + Environment.ProcessId + "_" + Guid.NewGuid().ToString("N"));
        GloData.glo_strSQLLink = Application.dataPath + "/ccHdlr/finaldevil.db";   // GloData 只在第一次用时算它: 跟上新的数据目录
        string strRes = Path.Combine(AppContext.BaseDirectory, "Data");
        foreach (string strFile in Directory.GetFiles(strRes, "*", SearchOption.AllDirectories))
        {
            string strTo = Path.Combine(Application.dataPath, Path.GetRelativePath(strRes, strFile));
            Directory.CreateDirectory(Path.GetDirectoryName(strTo));
            // No overwrite is needed because the directory was just made new.
            File.Copy(strFile, strTo);
        }
        Restart();
    }

    // 重新开始客户端 (替身服务器与数据目录不变), 到登陆界面出现
    public void Restart()
    {
        Host.Reset();
        // 游戏连接的单例记着登陆后各块数据是否已收到: 重新建
        typeof(GameSocket).GetField("_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        StaticValue.m_PlayerDT = new PlayerDT();
        StaticValue.m_iAutoAI = 0;
        // 解锁的按钮记在静态字段里 (上一个帐号的): 清掉
        foreach (System.Reflection.FieldInfo tField in typeof(UIValueCache).GetFields())
            if (tField.Name.StartsWith("m_lockButton_"))
                tField.SetValue(null, 0);
        Scenes.f_Register();
        Application.LoadLevel(Scenes.FIRST_SCENE);
        Host.Step(0.02f);
        // 脚本加载完成后登陆界面出现
        StepUntil(() => GameObject.Find("LoginPanel") != null);
    }

    public void Dispose()
    {
        // The server stops first so no request reaches a client that is being reset or a directory
        // being deleted.
        m_Server.Stop();
        Host.Reset();
        Directory.Delete(Application.dataPath, true);
    }

    public static void StepUntil(Func<bool> tDone, float fStep = 0.02f)
    {
        Stopwatch tClock = Stopwatch.StartNew();
        while (!tDone())
        {
            // A wall-clock cap of 20 seconds makes a condition that never comes true fail instead
            // of hanging.
            Assert.True(tClock.Elapsed.TotalSeconds < 20, "timed out");
            Host.Step(fStep);
            // Yields between frames so the in-process server can answer.
            Thread.Sleep(1);
        }
    }

    public static void Steps(int iNum, float fStep = 0.02f)
    {
        for (int i = 0; i < iNum; i++)
        {
            Host.Step(fStep);
            Thread.Sleep(2);
        }
    }

    // 控制台命令 (click / input), 然后走一帧
    public static void Run(string strCommand)
    {
        string strResult = Host.Command(strCommand);
        Assert.DoesNotContain("error", strResult);
        // Output containing "error" or "no " counts as failure; the trailing space keeps words
        // like "node" from matching.
        Assert.DoesNotContain("no ", strResult);
        Host.Step(0.02f);
    }

    // 控制台的 call: 方法要被调到并正常返回, 然后走一帧
    public static void Call(string strLine)
    {
        Assert.Equal("ok", Host.Command("call " + strLine));
        Host.Step(0.02f);
    }

    // 该物体上的标签文字 (没有该物体时为 null)
    public static string Text(string strPath)
    {
        return GameObject.Find(strPath)?.GetComponent<UILabel>().text;
    }

    public static string ResultText()
    {
        return Text("LoginPanel/m_ResultLabel");
    }

    public static void Type(string strName, string strPwd)
    {
        Run("input LoginPanel/m_NameInput " + strName);
        Run("input LoginPanel/m_PwdInput " + strPwd);
    }

    // 在登陆界面注册 (界面显示成功)
    public static void Register(string strName, string strPwd)
    {
        Type(strName, strPwd);
        Run("click LoginPanel/m_BtnReg");
        StepUntil(() => ResultText() == LanguageManager.GetKey("OR_Succeed"));
    }

    // 注册, 改服务器上的帐号 (世界的锁下), 登陆, 等主城地图建好. 帐号默认已过第一场战斗和新手引导 (改了名, 记着首次注册已过,
    // 如服务器在改名后); bNewPlayer: 新玩家, 主城随即进第一场战斗
    public void LogIn(string strName = "alice", string strPwd = "pw", Action<Account> tChange = null, bool bNewPlayer = false)
    {
        Register(strName, strPwd);
        // The server reads accounts on its own threads, so the edits must be made under the
        // world's lock.
        lock (m_Server.m_World.m_Lock)
        {
            Account tAccount = m_Server.m_World.f_GetAccount(strName);
            if (!bNewPlayer)
            {
                tAccount.m_iStudyStep = -99;
                tAccount.m_strRoleName = strName;
                tAccount.m_iClientCache2 = 100;
            }
            // Runs after the defaults, so the caller's changes can override them.
            tChange?.Invoke(tAccount);
        }
        Enter(strName, strPwd);
    }

    // 已有的帐号登陆, 等主城地图建好
    public static void Enter(string strName, string strPwd)
    {
        Type(strName, strPwd);
        Run("click LoginPanel/m_BtnLogin");
        // Both are needed: the level name changes before the main-city map object exists.
        StepUntil(() => Application.loadedLevelName == "MianScene" && GameObject.Find("Map") != null);
        Host.Step(0.02f);
    }
}
