using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using StandInServer;
using UnityEngine;
using Xunit;

// 主城: 用例子的场景表, 经登陆界面登陆替身服务器, 再像控制台一样点击和调用
public class HomeTests : IDisposable
{
    readonly GameServer m_Server = new GameServer();

    public HomeTests()
    {
        Host.Reset();
        TestProcess.f_New();
        StaticValue.m_PlayerDT = new PlayerDT();
        m_Server.Start(0, 0, 0);
        Environment.SetEnvironmentVariable("GLO_SVR_IP", "127.0.0.1:" + m_Server.m_iGamePort);
        Environment.SetEnvironmentVariable("GLO_HTTP_SERVER_IP", "127.0.0.1:" + m_Server.m_iHttpPort);
        Application.dataPath = Path.Combine(Path.GetTempPath(), "HomeTests" + Environment.ProcessId);
        Scenes.f_Register();
        Application.LoadLevel(Scenes.FIRST_SCENE);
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

    static void Run(string strCommand)
    {
        string strResult = Host.Command(strCommand);
        Assert.DoesNotContain("error", strResult);
        Assert.DoesNotContain("no ", strResult);
        Host.Step(0.02f);
    }

    // 注册 (之后可改服务器上的帐号), 登陆, 等主城地图建好
    void LogIn(Action<Account> tChange = null)
    {
        Run("input LoginPanel/m_NameInput alice");
        Run("input LoginPanel/m_PwdInput pw");
        Run("click LoginPanel/m_BtnReg");
        StepUntil(() => m_Server.m_World.f_GetAccount("alice") != null);
        if (tChange != null)
            lock (m_Server.m_World.m_Lock)
                tChange(m_Server.m_World.f_GetAccount("alice"));
        Run("click LoginPanel/m_BtnLogin");
        StepUntil(() => GameObject.Find("Map") != null);
        Host.Step(0.02f);
    }

    [Fact]
    public void TheBuildingsFromTheServerStandOnTheirPlotsOfTheHomeMap()
    {
        LogIn();

        sBuild tBase = m_Server.m_World.f_GetAccount("alice").m_aBuild[0];
        BuildInfor tBuild = StaticValue.m_BuildPool.f_GetBuildInfor(tBase.m_id);
        Assert.Same(GameObject.Find("Map/" + tBase.m_iMapBuildId), tBuild.m_hBuildHandler);
        Assert.Equal(tBase.m_template_id, tBuild.m_BuildDT.Id);
        Assert.Equal(EM_BUILD_TYPE.FREEBUILSPOS, StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(2).m_iBuildType);
        Assert.Same(GameObject.Find("Map/PathGridWithObstacles").GetComponent<PathGridComponent>(), StaticValue.m_CurPathGridComponent);
    }

    [Fact]
    public void TheMonsterOfATappedBuildingLevelsUpWithExpStones()
    {
        LogIn();
        MonsterPoolDT tMonster = StaticValue.m_MonsterPool.f_GetAll()[0];
        int iNextId = tMonster.m_GameNpcDT.iUpLvID;
        int iStones = StaticValue.m_GoodsPool.f_GetHaveNum(GloData.glo_ExpItemId) - tMonster.m_GameNpcDT.iUpLvExp;

        Run("click Map/" + StaticValue.m_BuildPool.f_GetBuildInfor(tMonster.m_iBuildId).m_iMapBuildId);
        Run("call GameMain f_BtnOpenSummonMain");
        Run("call SummonMonster f_MonsterLevelUp");
        Run("call MonsterLevelUp f_SendBattleLevelUpMessage");
        StepUntil(() => StaticValue.m_MonsterPool.f_GetMonster(tMonster.m_iId).m_GameNpcDT.Id == iNextId);

        Assert.Equal(iStones, StaticValue.m_GoodsPool.f_GetHaveNum(GloData.glo_ExpItemId));
    }

    [Fact]
    public void TheTabButtonsSwitchTheMainPanels()
    {
        LogIn();
        WorldMain tWorld = GameObject.Find("SettingPanelMain/WorldMain").GetComponent<WorldMain>();
        Assert.True(tWorld.isOpen);

        Run("click SettingPanelMain/m_MainPage/Btn_Hero");
        Assert.False(tWorld.isOpen);
        Assert.True(SettingPanelMain.instance.m_HeroMain.isOpen);
        Assert.Equal("魔王", GameObject.Find("SettingPanelMain/HeroList/m_HeroManager/0/m_NameLabel").GetComponent<UILabel>().text);

        Run("click SettingPanelMain/m_MainPage/Btn_Chuzhan");
        Assert.False(SettingPanelMain.instance.m_HeroMain.gameObject.activeSelf);
        Assert.True(SettingPanelMain.instance.m_ChuzhanMain.isOpen);

        Run("click SettingPanelMain/m_MainPage/Btn_World");
        Assert.True(tWorld.isOpen);
        Assert.False(SettingPanelMain.instance.m_ChuzhanMain.isOpen);
    }

    [Fact]
    public void ABuildingsCommandOpensBuildMainOnThatBuilding()
    {
        LogIn();

        Run("click Map/1");
        Run("call GameMain f_BtnOpenBuildMain");
        Run("call BuildMain f_OpenBuildLevelUpPanel SettingPanelMain/m_BuildMain/m_UIOnClick");

        Assert.False(GameMain.GetInstance().m_BuildCmd.activeSelf);
        Assert.Equal(StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(1).m_BuildDT.strName + "  Lv 1",
            GameObject.Find("SettingPanelMain/m_BuildMain/m_BuildLevelUp/m_BuildLevelUpView/m_NameLabel").GetComponent<UILabel>().text);
        Assert.True(StaticValue.m_isOpenUIPanel);
    }

    [Fact]
    public void TheBagListsThePlayersItems()
    {
        LogIn();

        Run("call UIOpenAppoinUI f_Go2Bag");
        Run("call ItemMain f_AllMode SettingPanelMain/m_ItemMain/m_UIEventTrigger");
        Run("click SettingPanelMain/m_ItemMain/m_ItemPanel/m_ItemManager/0");

        Assert.Equal(StaticValue.m_GoodsPool.f_GetList()[0].m_GoodDT.ItemName, SettingPanelMain.instance.m_ItemMain.m_ItemPanel.itemName.text);
        Assert.NotNull(GameObject.Find("SettingPanelMain/m_ItemMain/m_ItemPanel/m_ItemManager/" + (StaticValue.m_GoodsPool.f_GetList().Count - 1)));
        Assert.Null(GameObject.Find("SettingPanelMain/m_ItemMain/m_ItemPanel/m_ItemManager/" + StaticValue.m_GoodsPool.f_GetList().Count));
    }

    [Fact]
    public void AMonsterPutInATeamSlotJoinsTheTeam()
    {
        LogIn();
        Run("click SettingPanelMain/m_MainPage/Btn_Chuzhan");
        Run("call BattlePanel RemoveMonsterFromBattle 0");
        Assert.Null(StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId).m_aMonsterList[0]);

        Run("click SettingPanelMain/m_ChuzhanMain/m_BattlePanel/m_BattlePanelView/Monster0");
        Run("call HeroManager f_Callback SettingPanelMain/HeroList/m_HeroManager/0:HeroItemInfo");

        MonsterPoolDT tMonster = (MonsterPoolDT)StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId).m_aMonsterList[0];
        Assert.Equal(StaticValue.m_MonsterPool.f_GetAll()[0].m_iId, tMonster.m_iId);
    }

    // 英雄页: 点第一个英雄, 打开详情
    static void OpenFirstHero()
    {
        Run("click SettingPanelMain/m_MainPage/Btn_Hero");
        Run("call HeroManager f_Callback SettingPanelMain/HeroList/m_HeroManager/0:HeroItemInfo");
    }

    [Fact]
    public void AHeroLevelsUpWithTheMaterialsPutInItsSlots()
    {
        LogIn();
        MonsterPoolDT tHero = StaticValue.m_HeroPool.f_GetAll()[0];
        int iNextId = tHero.m_GameNpcDT.iUpLvID;
        int iMoney = StaticValue.m_PlayerDT.m_iMoneyGame;
        OpenFirstHero();
        Run("call InfomationPanel f_Go2LevelUp");

        for (int i = 0; i < 2; i++)
        {
            Run("click SettingPanelMain/m_HeroMain/m_AllPanel[1]/m_BattleLevelUpView/m_ItemSlots[" + i + "]");
            Run("click SettingPanelMain/m_ItemMain/m_ItemPanel/m_ItemManager/0");
        }
        Run("call BattleLevelUp f_SendBattleLevelUpMessage");
        StepUntil(() => StaticValue.m_HeroPool.f_GetMonster(tHero.m_iId).m_GameNpcDT.basicLV == 2);

        Assert.Equal(iNextId, StaticValue.m_HeroPool.f_GetMonster(tHero.m_iId).m_GameNpcDT.Id);
        Assert.Equal(iMoney - 20, StaticValue.m_PlayerDT.m_iMoneyGame);
        Assert.Equal(3, StaticValue.m_GoodsPool.f_GetHaveNum(1051));
    }

    [Fact]
    public void AHeroAtItsTopLevelEvolvesWithItsStones()
    {
        // 服务器上的英雄先升到满级 (魔王 10101 → 10102)
        LogIn(a =>
        {
            int i = a.m_aNpc.FindIndex(p => p.m_template_id == 10101);
            sNpc tNpc = a.m_aNpc[i];
            tNpc.m_template_id = 10102;
            a.m_aNpc[i] = tNpc;
        });
        MonsterPoolDT tHero = StaticValue.m_HeroPool.f_GetAll()[0];
        OpenFirstHero();
        Run("call InfomationPanel f_Go2Evolution");

        Run("call BattleEvolution f_SendEvolutionMessage");
        StepUntil(() => StaticValue.m_HeroPool.f_GetMonster(tHero.m_iId).m_GameNpcDT.Id == 10201);

        Assert.Equal(1, StaticValue.m_GoodsPool.f_GetHaveNum(1050));
    }
}
