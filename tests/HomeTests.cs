/*
 * Checks how the home map and main panels are built from the account the server sends at login.
 * Each test logs in with the default account or one edited through tChange, then clicks or calls
 * panel methods by name and compares what it sees with the client pools in StaticValue. Map plots
 * are scene objects named Map/N, and every building info's handler points at the plot it stands
 * on.
 */
using System;
using StandInServer;
using UnityEngine;
using Xunit;
using static TestGame;

// 主城: 用例子的场景表, 经登陆界面登陆替身服务器, 再像控制台一样点击和调用
public class HomeTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance, and so a new game, for every test.
    /// </summary>
    readonly TestGame m_Game = new TestGame();

    public void Dispose()
    {
        m_Game.Dispose();
    }

    // 主城地图: 服务器上的建筑 (1 号点的魔王城, 另给 2 号点一座史莱姆巢穴) 立在各自的建筑点上, 其余的点是空地
    [Fact]
    public void TheHomeMapPutsTheServersBuildingsOnTheirPlotsAndLeavesTheRestFree()
    {
        // Building 900 is added without a current monster, unlike the jobs tests.
        m_Game.LogIn(tChange: a => a.m_aBuild.Add(new sBuild { m_id = 900, m_owner_id = a.m_iUserId, m_template_id = 2001, m_iMapBuildId = 2, m_build_lv = 1 }));
        int iUserId = StaticValue.m_PlayerDT.m_iUserId;

        sBuild tBase = m_Game.m_Server.m_World.f_GetAccount("alice").m_aBuild[0];
        BuildInfor tBaseInfor = StaticValue.m_BuildPool.f_GetBuildInfor(tBase.m_id);
        // The base's handler is the very plot object named by its map building id.
        Assert.Same(GameObject.Find("Map/" + tBase.m_iMapBuildId), tBaseInfor.m_hBuildHandler);
        Assert.Equal(tBase.m_template_id, tBaseInfor.m_BuildDT.Id);
        Assert.Same(tBaseInfor, StaticValue.m_BuildPool.f_GetBaseBuild(iUserId));
        // Exactly one base is counted for the player.
        Assert.Equal(1, StaticValue.m_BuildPool.f_GetBasicBuidNum(iUserId));

        BuildInfor tBuild = StaticValue.m_BuildPool.f_GetBuildInfor(900);
        Assert.Same(GameObject.Find("Map/2"), tBuild.m_hBuildHandler);
        Assert.Equal(8f, tBuild.m_vPos.x);     // 例子的主城地图: 第 i 个建筑点在 x = 4i
        Assert.Equal("TagBuild", tBuild.m_hBuildHandler.tag);
        // The building component on the handler leads back to the same info object.
        Assert.Same(tBuild, tBuild.m_hBuild.f_GetBuildInfor());

        BuildInfor tFree = StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(3);
        Assert.Equal(EM_BUILD_TYPE.FREEBUILSPOS, tFree.m_iBuildType);
        Assert.Same(GameObject.Find("Map/3"), tFree.m_hBuildHandler);
        Assert.Equal(12f, tFree.m_vPos.x);
        Assert.Equal("TagWaitBuild", tFree.m_hBuildHandler.tag);
        // A free plot shows its WaitBuild child.
        Assert.True(tFree.m_hBuildHandler.transform.Find("WaitBuild").gameObject.activeSelf);
        // The path grid in use is the one found on the map's obstacle grid.
        Assert.Same(GameObject.Find("Map/PathGridWithObstacles").GetComponent<PathGridComponent>(), StaticValue.m_CurPathGridComponent);
    }

    [Fact]
    public void TheMonsterOfATappedBuildingLevelsUpWithExpStones()
    {
        m_Game.LogIn();
        // iUpLvID is the template the monster should have after levelling; the expected stone
        // count is worked out now, before anything is spent.
        MonsterPoolDT tMonster = StaticValue.m_MonsterPool.f_GetAll()[0];
        int iNextId = tMonster.m_GameNpcDT.iUpLvID;
        int iStones = StaticValue.m_GoodsPool.f_GetHaveNum(GloData.glo_ExpItemId) - tMonster.m_GameNpcDT.iUpLvExp;

        // Clicks the plot that holds the monster's building.
        Run("click Map/" + StaticValue.m_BuildPool.f_GetBuildInfor(tMonster.m_iBuildId).m_iMapBuildId);
        Call("GameMain f_BtnOpenSummonMain");
        // Opening the summon panel hides the building commands.
        Assert.False(GameMain.GetInstance().m_BuildCmd.activeSelf);
        Assert.True(SettingPanelMain.instance.m_SummonMain.gameObject.activeSelf);
        Call("SummonMonster f_MonsterLevelUp");
        Call("MonsterLevelUp f_SendBattleLevelUpMessage");
        StepUntil(() => StaticValue.m_MonsterPool.f_GetMonster(tMonster.m_iId).m_GameNpcDT.Id == iNextId);

        // Exactly iUpLvExp experience stones were used.
        Assert.Equal(iStones, StaticValue.m_GoodsPool.f_GetHaveNum(GloData.glo_ExpItemId));
    }

    [Fact]
    public void TheTabButtonsSwitchTheMainPanels()
    {
        m_Game.LogIn();
        WorldMain tWorld = GameObject.Find("SettingPanelMain/WorldMain").GetComponent<WorldMain>();
        // The world panel is open right after login.
        Assert.True(tWorld.isOpen);

        Run("click SettingPanelMain/m_MainPage/Btn_Hero");
        Assert.False(tWorld.isOpen);
        Assert.True(SettingPanelMain.instance.m_HeroMain.isOpen);
        // The first entry in the hero list carries the hero's name.
        Assert.Equal("魔王", GameObject.Find("SettingPanelMain/HeroList/m_HeroManager/0/m_NameLabel").GetComponent<UILabel>().text);

        Run("click SettingPanelMain/m_MainPage/Btn_Chuzhan");
        Assert.False(SettingPanelMain.instance.m_HeroMain.gameObject.activeSelf);
        Assert.True(SettingPanelMain.instance.m_ChuzhanMain.isOpen);

        Run("click SettingPanelMain/m_MainPage/Btn_World");
        Assert.True(tWorld.isOpen);
        Assert.False(SettingPanelMain.instance.m_ChuzhanMain.isOpen);
    }

    // 点空地打开建造菜单; 点建筑打开它的命令, 其中 "建筑" 打开 BuildMain 上这座建筑的升级页
    [Fact]
    public void TappingAFreePlotOpensTheBuildMenuAndABuildingItsCommands()
    {
        m_Game.LogIn();
        GameMain tGameMain = GameMain.GetInstance();

        Run("click Map/3");
        Assert.True(tGameMain.m_BuildMenu.activeSelf);
        // The click is remembered by the plot's object name, "3".
        Assert.Equal("3", tGameMain.m_LastClickObj.name);
        Assert.False(tGameMain.m_BuildCmd.activeSelf);

        Run("click Map/1");
        // Clicking a building makes its component the current hit building.
        Assert.Same(StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(1).m_hBuild, StaticValue.m_CurHitBuild);
        Assert.True(tGameMain.m_BuildCmd.activeSelf);
        Call("GameMain f_BtnOpenBuildMain");
        Call("BuildMain f_OpenBuildLevelUpPanel SettingPanelMain/m_BuildMain/m_UIOnClick");

        Assert.False(tGameMain.m_BuildCmd.activeSelf);
        // The label joins the building name and its level with two spaces.
        Assert.Equal(StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(1).m_BuildDT.strName + "  Lv 1",
            GameObject.Find("SettingPanelMain/m_BuildMain/m_BuildLevelUp/m_BuildLevelUpView/m_NameLabel").GetComponent<UILabel>().text);
        // The open panel sets the global panel-open flag.
        Assert.True(StaticValue.m_isOpenUIPanel);
    }

    [Fact]
    public void TheBagListsThePlayersItems()
    {
        m_Game.LogIn();

        Call("UIOpenAppoinUI f_Go2Bag");
        // All-mode lists every goods type.
        Call("ItemMain f_AllMode SettingPanelMain/m_ItemMain/m_UIEventTrigger");
        Run("click SettingPanelMain/m_ItemMain/m_ItemPanel/m_ItemManager/0");

        Assert.Equal(StaticValue.m_GoodsPool.f_GetList()[0].m_GoodDT.ItemName, SettingPanelMain.instance.m_ItemMain.m_ItemPanel.itemName.text);
        // List cells are named 0 to Count-1, so a cell at the last index exists and none exists at
        // Count.
        Assert.NotNull(GameObject.Find("SettingPanelMain/m_ItemMain/m_ItemPanel/m_ItemManager/" + (StaticValue.m_GoodsPool.f_GetList().Count - 1)));
        Assert.Null(GameObject.Find("SettingPanelMain/m_ItemMain/m_ItemPanel/m_ItemManager/" + StaticValue.m_GoodsPool.f_GetList().Count));
    }

    [Fact]
    public void AMonsterPutInATeamSlotJoinsTheTeam()
    {
        m_Game.LogIn();
        Run("click SettingPanelMain/m_MainPage/Btn_Chuzhan");
        // Slot 0 is emptied first so the pick below fills it.
        Call("BattlePanel RemoveMonsterFromBattle 0");
        Assert.Null(StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId).m_aMonsterList[0]);

        Run("click SettingPanelMain/m_ChuzhanMain/m_BattlePanel/m_BattlePanelView/Monster0");
        // With a monster slot selected, entry 0 of the list is the first monster.
        Call("HeroManager f_Callback SettingPanelMain/HeroList/m_HeroManager/0:HeroItemInfo");

        // The team slots hold objects, so the entry is cast back to MonsterPoolDT.
        MonsterPoolDT tMonster = (MonsterPoolDT)StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId).m_aMonsterList[0];
        Assert.Equal(StaticValue.m_MonsterPool.f_GetAll()[0].m_iId, tMonster.m_iId);
    }

    // 英雄页: 点第一个英雄, 打开详情
    static void OpenFirstHero()
    {
        Run("click SettingPanelMain/m_MainPage/Btn_Hero");
        Call("HeroManager f_Callback SettingPanelMain/HeroList/m_HeroManager/0:HeroItemInfo");
    }

    [Fact]
    public void AHeroLevelsUpWithTheMaterialsPutInItsSlots()
    {
        m_Game.LogIn();
        MonsterPoolDT tHero = StaticValue.m_HeroPool.f_GetAll()[0];
        int iNextId = tHero.m_GameNpcDT.iUpLvID;
        int iMoney = StaticValue.m_PlayerDT.m_iMoneyGame;
        OpenFirstHero();
        Call("InfomationPanel f_Go2LevelUp");

        // Each of the two material slots is filled from the first bag cell.
        for (int i = 0; i < 2; i++)
        {
            Run("click SettingPanelMain/m_HeroMain/m_AllPanel[1]/m_BattleLevelUpView/m_ItemSlots[" + i + "]");
            Run("click SettingPanelMain/m_ItemMain/m_ItemPanel/m_ItemManager/0");
        }
        Call("BattleLevelUp f_SendBattleLevelUpMessage");
        // The server reply is handled once the hero reaches level 2.
        StepUntil(() => StaticValue.m_HeroPool.f_GetMonster(tHero.m_iId).m_GameNpcDT.basicLV == 2);

        Assert.Equal(iNextId, StaticValue.m_HeroPool.f_GetMonster(tHero.m_iId).m_GameNpcDT.Id);
        // The level-up costs 20 gold, and 3 of goods 1051 remain.
        Assert.Equal(iMoney - 20, StaticValue.m_PlayerDT.m_iMoneyGame);
        Assert.Equal(3, StaticValue.m_GoodsPool.f_GetHaveNum(1051));
    }

    [Fact]
    public void AHeroAtItsTopLevelEvolvesWithItsStones()
    {
        // 服务器上的英雄先升到满级 (魔王 10101 → 10102)
        m_Game.LogIn(tChange: a =>
        {
            // The hero's server record is found by template, changed, and stored back into the
            // list before login.
            int i = a.m_aNpc.FindIndex(p => p.m_template_id == 10101);
            sNpc tNpc = a.m_aNpc[i];
            tNpc.m_template_id = 10102;
            a.m_aNpc[i] = tNpc;
        });
        MonsterPoolDT tHero = StaticValue.m_HeroPool.f_GetAll()[0];
        OpenFirstHero();
        Call("InfomationPanel f_Go2Evolution");

        Call("BattleEvolution f_SendEvolutionMessage");
        // Evolution takes the hero from template 10102 to 10201.
        StepUntil(() => StaticValue.m_HeroPool.f_GetMonster(tHero.m_iId).m_GameNpcDT.Id == 10201);

        // One evolution stone remains after evolving.
        Assert.Equal(1, StaticValue.m_GoodsPool.f_GetHaveNum(1050));
    }
}
