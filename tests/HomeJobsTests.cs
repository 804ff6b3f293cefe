/*
 * Drives the home map's jobs from the login screen to the server and back. Each test gets a fresh
 * TestGame, may edit the alice account through tChange before logging in, then clicks scene
 * objects and calls panel methods by name through Run and Call. Server replies arrive later, so
 * most actions are followed by StepUntil on a client or server condition before the test checks
 * that both sides agree. Server() reads the live account, and Nest seeds a second building with a
 * monster that points back to it.
 */
using System;
using StandInServer;
using UnityEngine;
using Xunit;
using static TestGame;

// 主城的工作: 起名, 建造/移动/拆除/升级/进阶建筑, 收取产出, 召唤, 防守怪与防守点; 经登陆界面登陆替身服务器, 再像控制台一样点击和调用
public class HomeJobsTests : IDisposable
{
    /// <summary>
    /// Path of the rename dialog's clone; GameObject.Find returning null for it means the dialog
    /// has been closed.
    /// </summary>
    const string RENAME = "UI Root (2D)/ChangeRoleName(Clone)";
    readonly TestGame m_Game = new TestGame();

    /// <summary>
    /// Runs after every test, so each one starts from a new game and server.
    /// </summary>
    public void Dispose()
    {
        m_Game.Dispose();
    }

    /// <summary>
    /// Returns the live server account object that LogIn uses, not a copy, so tests can read server
    /// state at any moment; edits made after login take m_World.m_Lock first.
    /// </summary>
    Account Server()
    {
        return m_Game.m_Server.m_World.f_GetAccount("alice");
    }

    // 服务器上 2 号建筑位先有一座史莱姆巢穴 (和它的史莱姆)
    static void Nest(Account a)
    {
        // The ids tie the pair together: building 900 names npc 901 as its current monster, and
        // the npc names 900 as its owner building.
        a.m_aBuild.Add(new sBuild { m_id = 900, m_owner_id = a.m_iUserId, m_template_id = 2001, m_iMapBuildId = 2, m_build_lv = 1, m_current_monster = 901 });
        a.m_aNpc.Add(new sNpc { m_id = 901, m_owner_id = a.m_iUserId, m_template_id = 30101, m_type = 1, m_owner_build_id = 900 });
    }

    // 还叫 "魔王新人" 的角色 (第一场战斗已打过: 客户端标记 100) 在主城起名: 先要随机名字, 再用自己打的名字
    [Fact]
    public void ANewRoleNamesItselfOnTheHomeMap()
    {
        // A role that still has a default-style name and client cache 100 gets the rename dialog
        // on the home map.
        m_Game.LogIn(tChange: a => { a.m_strRoleName = "魔王新人1"; a.m_iClientCache2 = 100; });

        Run("click " + RENAME + "/Btn_Random");
        UIInput tName = GameObject.Find(RENAME + "/m_name").GetComponent<UIInput>();
        // The random name comes back from the server, so the input stays empty until that reply is
        // handled; it is expected to start with the account name.
        StepUntil(() => tName.value != string.Empty);
        Assert.StartsWith("alice", tName.value);

        Run("input " + RENAME + "/m_name 大魔王");
        Run("click " + RENAME + "/Btn_OK");
        // The dialog is only removed after the server accepts the name, so waiting for it to
        // disappear also waits for the reply.
        StepUntil(() => GameObject.Find(RENAME) == null);
        Assert.Equal("大魔王", StaticValue.m_PlayerDT.m_strName);
        Assert.Equal("大魔王", Server().m_strRoleName);
    }

    [Fact]
    public void ANameHeldByAnotherRoleIsRefused()
    {
        // A second account whose role name is already "bob", so alice's request for that name
        // clashes.
        m_Game.m_Server.m_World.f_CreateAccount("bob", "pw");
        m_Game.m_Server.m_World.f_GetAccount("bob").m_strRoleName = "bob";
        m_Game.LogIn(tChange: a => { a.m_strRoleName = "魔王新人1"; a.m_iClientCache2 = 100; });

        Run("input " + RENAME + "/m_name bob");
        Run("click " + RENAME + "/Btn_OK");
        // A refusal shows the shared result panel rather than closing the dialog.
        StepUntil(() => SettingPanelMain.instance.m_ShowResultInfo.gameObject.activeSelf);

        Assert.Equal(LanguageManager.GetKey("OR_Error_NameRepetition"), Text("SettingPanelMain/m_ShowResultInfo/m_Label"));
        // Neither side changes the name and the dialog stays open for another try.
        Assert.Equal("魔王新人1", StaticValue.m_PlayerDT.m_strName);
        Assert.Equal("魔王新人1", Server().m_strRoleName);
        Assert.NotNull(GameObject.Find(RENAME));
    }

    // 客户端标记: 登陆时从角色数据读回 (弱怪引导已完成), 再存时服务器记下 (又完成了难度引导)
    [Fact]
    public void TheClientCacheIsKeptOnTheServerForTheNextLogIn()
    {
        // With 110 stored, the weak-monster sign reads 1 and the difficulty sign reads 0.
        m_Game.LogIn(tChange: a => a.m_iClientCache2 = 110);
        Assert.Equal(1, GameSet.f_ReadWeakMonsterModeSign());
        Assert.Equal(0, GameSet.f_ReadWeakDifficalModeSign());

        // Saving the difficulty mode and clearing the first-registration flag make the client send
        // its cache again; the server must end with 111, the old value with the difficulty sign
        // set.
        GameSet.f_SaveWeakDifficalMode(-888);
        PlayerTools.f_UnSetFirstReg();
        StepUntil(() => Server().m_iClientCache2 == 111);
    }

    [Fact]
    public void ABuildingIsPlacedOnAFreePlotForItsGold()
    {
        m_Game.LogIn();
        // Plot 3 is free, so clicking it opens the build menu; menu entry 2 builds template 2001.
        Run("click Map/3");
        Run("click GameMain/m_BuildMenu/2");
        StepUntil(() => StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(3).m_iBuildType == EM_BUILD_TYPE.PLAYERBUILD);

        BuildInfor tBuild = StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(3);
        Assert.Equal(2001, tBuild.m_BuildDT.Id);
        Assert.Equal("TagBuild", tBuild.m_hBuildHandler.tag);
        // Gold goes from 1000 to 900 (the level-up test shows the same start: 200 spent leaves
        // 800), and the server's count must match the client's.
        Assert.Equal(900, StaticValue.m_PlayerDT.m_iMoneyGame);
        Assert.Equal(900, Server().m_iMoney);
        sBuild tServer = Server().m_aBuild.Find(p => p.m_iMapBuildId == 3);
        Assert.Equal(tBuild.m_iBuildId, tServer.m_id);
        // The new building's first monster in the client pool must be the monster the server
        // recorded for that building.
        Assert.Equal(tServer.m_current_monster, StaticValue.m_MonsterPool.f_GetBuildHaveMonster(tBuild.m_iBuildId)[0].m_iId);
    }

    [Fact]
    public void ABuildingPastTheLimitOrWithoutTheGoldIsRefused()
    {
        // The base and the nest already make two buildings, which is past a limit of 1.
        m_Game.LogIn(tChange: a => { Nest(a); a.m_iBuildLimit = 1; });
        Run("click Map/3");
        Run("click GameMain/m_BuildMenu/3");
        StepUntil(() => SettingPanelMain.instance.m_ShowResultInfo.gameObject.activeSelf);
        Assert.Equal(LanguageManager.GetKey("OR_Error_BuildLimit"), Text("SettingPanelMain/m_ShowResultInfo/m_Label"));

        // The server world is shared with the server's handling, so the edit is made under its
        // lock.
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            Server().m_iBuildLimit = 3;
            Server().m_iMoney = 100;
        }
        Run("click Map/3");
        Run("click GameMain/m_BuildMenu/3");
        // The result panel is still active from the first refusal, so the test waits on the label
        // text instead of activeSelf.
        StepUntil(() => Text("SettingPanelMain/m_ShowResultInfo/m_Label") == LanguageManager.GetKey("OR_Error_Money"));
        // After both refusals plot 3 is still free and the server still holds only the base and
        // the nest.
        Assert.Equal(EM_BUILD_TYPE.FREEBUILSPOS, StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(3).m_iBuildType);
        Assert.Equal(2, Server().m_aBuild.Count);
    }

    // 基地与巢穴交换位置, 巢穴再搬到空地
    [Fact]
    public void ABuildingSwapsWithAnotherOrMovesToAFreePlot()
    {
        m_Game.LogIn(tChange: Nest);
        // The base is the account's first building and stands on plot 1.
        int iBase = Server().m_aBuild[0].m_id;
        Run("click Map/1");
        Call("GameMain f_BtnMoveBuild");
        // Picking a plot that already has a building in move mode swaps the two buildings.
        Run("click Map/2");
        StepUntil(() => Server().m_aBuild.Find(p => p.m_id == iBase).m_iMapBuildId == 2 && Server().m_aBuild.Find(p => p.m_id == 900).m_iMapBuildId == 1);
        Assert.Equal(iBase, StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(2).m_iBuildId);
        // The base now stands on plot 2, whose x is 8 (plot i sits at x = 4i).
        Assert.Equal(8f, StaticValue.m_BuildPool.f_GetBuildInfor(iBase).m_hBuildHandler.transform.position.x);

        // Plot 1 now holds the nest, so this move takes the nest to the free plot 3 (x = 12).
        Run("click Map/1");
        Call("GameMain f_BtnMoveBuild");
        Run("click Map/3");
        StepUntil(() => Server().m_aBuild.Find(p => p.m_id == 900).m_iMapBuildId == 3);
        Assert.Equal(12f, StaticValue.m_BuildPool.f_GetBuildInfor(900).m_hBuildHandler.transform.position.x);

        // 空出来的 1 号位可以再建
        Run("click Map/1");
        Run("click GameMain/m_BuildMenu/3");
        // The server records the new building first; the client pool catches up on a later step,
        // hence the second wait.
        StepUntil(() => Server().m_aBuild.Exists(p => p.m_iMapBuildId == 1 && p.m_template_id == 3001));
        StepUntil(() => StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(1).m_BuildTypeId == 3001);
        // The new building stands on plot 1 at x = 4.
        Assert.Equal(4f, GameObject.Find("Map/1").transform.position.x);
    }

    [Fact]
    public void ABuildingIsDemolished()
    {
        m_Game.LogIn(tChange: Nest);
        Run("click Map/2");
        // Demolishes the nest on the plot just clicked.
        Call("GameMain f_BtnUnBuild");
        StepUntil(() => !Server().m_aBuild.Exists(p => p.m_id == 900));
        // The client keeps building id 900 in its pool but marks it as a free plot again, and the
        // plot object gets the waiting-for-build tag.
        StepUntil(() => StaticValue.m_BuildPool.f_GetBuildInfor(900).m_iBuildType == EM_BUILD_TYPE.FREEBUILSPOS);
        Assert.Equal("TagWaitBuild", GameObject.Find("Map/2").tag);
    }

    // 等级 1 的玩家的建筑可升到 2 级 (PlayerLvSC.BuildLVLimit), 花 GoldCost (LV*100) 金币
    [Fact]
    public void ABuildingLevelsUpForItsGold()
    {
        m_Game.LogIn(tChange: Nest);
        Run("click Map/2");
        Call("GameMain f_BtnOpenBuildMain");
        Call("BuildMain f_OpenBuildLevelUpPanel SettingPanelMain/m_BuildMain/m_UIOnClick");
        // Cost shown for the nest going from level 1 to 2.
        Assert.Equal("200", Text("SettingPanelMain/m_BuildMain/m_BuildLevelUp/m_BuildLevelUpView/m_NeedCoinLabel"));
        Call("BuildLevelUp f_SendBuildLevelUpMessage");
        StepUntil(() => StaticValue.m_BuildPool.f_GetBuildInfor(900).m_iBuildLv == 2);

        // 1000 gold minus the 200 cost leaves 800, on the client and on the server.
        Assert.Equal(800, StaticValue.m_PlayerDT.m_iMoneyGame);
        Assert.Equal(2, Server().m_aBuild.Find(p => p.m_id == 900).m_build_lv);
        Assert.Equal(800, Server().m_iMoney);
    }

    [Fact]
    public void ALevelUpWithTooLittleGoldShowsTheGoldHint()
    {
        // 100 gold is less than the 200 the level-up costs.
        m_Game.LogIn(tChange: a => { Nest(a); a.m_iMoney = 100; });
        Run("click Map/2");
        Call("GameMain f_BtnOpenBuildMain");
        Call("BuildMain f_OpenBuildLevelUpPanel SettingPanelMain/m_BuildMain/m_UIOnClick");
        Call("BuildLevelUp f_SendBuildLevelUpMessage");
        // Nothing changes on the server, so there is no condition to wait for; a fixed number of
        // frames lets the hint appear.
        Steps(60);

        Assert.Equal("金币不足!", Text("SettingPanelMain/m_ShowResultGo2Panel/m_Label"));
        Assert.Equal(1, Server().m_aBuild.Find(p => p.m_id == 900).m_build_lv);
    }

    // 魔王城进阶 (BuildTree "1002;1050"): 用掉一块进阶石
    [Fact]
    public void TheBaseEvolvesWithAnEvolutionStone()
    {
        m_Game.LogIn();
        int iBase = Server().m_aBuild[0].m_id;
        // The stone count is read after login, so the test works for whatever count the account
        // starts with.
        int iStones = StaticValue.m_GoodsPool.f_GetHaveNum(1050);
        Run("click Map/1");
        Call("GameMain f_BtnOpenBuildMain");
        Run("click SettingPanelMain/m_BuildMain/m_BtnDevolop");
        // Picks the first target in the develop view; the assertions below expect template 1002.
        Call("BuildDevelop f_SelectDevelopBuild SettingPanelMain/m_BuildMain/m_BuildDevelop/m_BuildDevelopView/Build/0");
        Call("BuildDevelop f_SendDevelopBuildMessage");
        // The build panel closes once the evolution succeeds, which marks the server's reply as
        // handled.
        StepUntil(() => !SettingPanelMain.instance.m_BuildMain.gameObject.activeSelf);

        Assert.Equal(1002, StaticValue.m_BuildPool.f_GetBuildInfor(iBase).m_BuildDT.Id);
        Assert.Equal(1002, Server().m_aBuild[0].m_template_id);
        Assert.Equal(iStones - 1, StaticValue.m_GoodsPool.f_GetHaveNum(1050));
    }

    [Fact]
    public void TheBaseDoesNotEvolveWithoutTheStone()
    {
        // Every stack of the evolution stone is removed before login.
        m_Game.LogIn(tChange: a => a.m_aItem.RemoveAll(p => p.m_template_id == 1050));
        Run("click Map/1");
        Call("GameMain f_BtnOpenBuildMain");
        Call("BuildMain f_OpenBuildDevlopPanel SettingPanelMain/m_BuildMain/m_BtnDevolop");
        Call("BuildDevelop f_SelectDevelopBuild SettingPanelMain/m_BuildMain/m_BuildDevelop/m_BuildDevelopView/Build/0");
        Call("BuildDevelop f_SendDevelopBuildMessage");
        StepUntil(() => SettingPanelMain.instance.m_ShowResultInfo.gameObject.activeSelf);

        Assert.Equal(LanguageManager.GetKey("OR_Error_Item"), Text("SettingPanelMain/m_ShowResultInfo/m_Label"));
        // The base keeps template 1001 on the server.
        Assert.Equal(1001, Server().m_aBuild[0].m_template_id);
    }

    // 巢穴的产出: 两边的钟都拨过一个产出周期, 魂石图标出现, 点它收进金币
    [Fact]
    public void TheSoulStonesOfABuildingAreCollectedIntoGold()
    {
        // Index 1 is the nest that Nest added after the base, and the server's m_last_time is
        // moved back one production period.
        m_Game.LogIn(tChange: a => { Nest(a); a.m_aBuild[1] = a.m_aBuild[1] with { m_last_time = GameWorld.f_Now() - GloData.glo_fBuildProduceTime }; });
        // The client keeps its own production clock, so it is moved back by the same period.
        StaticValue.m_BuildPool.f_GetBuildInfor(900).m_fLastProduceTime = DateTime.Now.AddSeconds(-GloData.glo_fBuildProduceTime);
        StepUntil(() => GameObject.Find("UI Root (2D)/Camera/UI_GetStone2") != null);
        // The icon shows 3 stones; collecting them raises 1000 gold to 1003.
        Assert.Equal("3", Text("UI Root (2D)/Camera/UI_GetStone2/Count_Label"));

        Run("click UI Root (2D)/Camera/UI_GetStone2");
        StepUntil(() => GameObject.Find("UI Root (2D)/Camera/UI_GetStone2") == null);
        Assert.Equal(1003, StaticValue.m_PlayerDT.m_iMoneyGame);
        Assert.Equal(1003, Server().m_iMoney);
        // The building's stone count is reset after collection.
        Assert.Equal(0, StaticValue.m_BuildPool.f_GetBuildInfor(900).m_iProduceNum);
    }

    // 巢穴召唤骷髅兵 (NpcID "501;30101;1049;501"), 再让它守巢穴, 守在地图上点的地方 (记在建筑池里)
    [Fact]
    public void ANestSummonsAMonsterThatThenDefendsItWhereTheMapIsTapped()
    {
        m_Game.LogIn(tChange: Nest);
        // Summoning uses up one stack unit of goods 1049.
        int iStones = StaticValue.m_GoodsPool.f_GetHaveNum(1049);
        Run("click Map/2");
        Call("GameMain f_BtnOpenSummonMain");
        string strMonster = "SettingPanelMain/m_SummonMain/m_UIPanel/m_SummonMonster/Monster/1";
        Call("SummonMonster f_SelectMonster " + strMonster);
        Call("SummonMonster f_CallMonster");
        // The nest now has two monsters: npc 901 from Nest and the summoned one.
        StepUntil(() => StaticValue.m_MonsterPool.f_GetBuildHaveMonster(900).Count == 2);

        MonsterPoolDT tNew = StaticValue.m_MonsterPool.f_GetBuildHaveMonster(900).Find(p => p.m_iNpcIndexId == 501);
        // On the server, the new npc belongs to building 900 and has template 50101.
        Assert.True(Server().m_aNpc.Exists(p => p.m_id == tNew.m_iId && p.m_owner_build_id == 900 && p.m_template_id == 50101));
        Assert.Equal(iStones - 1, StaticValue.m_GoodsPool.f_GetHaveNum(1049));

        Call("SummonMonster f_SelectMonster " + strMonster);
        // Selecting the new monster again and switching makes it the nest's attacking npc.
        Call("SummonMonster f_ChangeBattleMonster");
        BuildInfor tNest = StaticValue.m_BuildPool.f_GetBuildInfor(900);
        Assert.Equal(tNew.m_iId, tNest.iCurSelAttackNpcId);

        // 巢穴的射程 3: 地图上远处的点不算, 近处的点守卫走过去守着
        Call("SummonMain f_CloseSummonMain");
        RoleControl tGuard = null;
        // Waits until the summoned monster has a role control in the scene and keeps it.
        StepUntil(() => (tGuard = RoleTools.f_GetRoleControl(StaticValue.m_NpcMonsterPool.f_GetAll().Find(p => p.m_iNpcIndexId == 501))) != null);
        Run("click Map/2");
        // A tap far from the nest leaves the defend point at its zero default.
        Run("tap 20 20");
        Assert.Equal(Vector3.zero, tNest.m_MonsterDefendPos);
        // A nearby tap becomes the defend point, with y set to 0.
        Run("tap 10 6");
        Assert.Equal(new Vector3(10, 0, 6), tNest.m_MonsterDefendPos);
        Steps(40, 0.1f);
        // After the extra steps the guard stands within 1 unit of the point, its height left out
        // of the distance.
        Assert.InRange(Vector3.Distance(tGuard.transform.position, new Vector3(10, tGuard.transform.position.y, 6)), 0, 1f);
    }

    // 不能进阶的建筑 (进阶后的魔王城, 巢穴, 箭塔) 的进阶按钮锁住, 点不动; 没有怪的箭塔不开召唤
    [Fact]
    public void ABuildingWithoutEvolutionOrMonstersOffersNeither()
    {
        // The base is already evolved (template 1002) and plot 2 holds a building of template 3001
        // with no monster.
        m_Game.LogIn(tChange: a => { a.m_aBuild[0] = a.m_aBuild[0] with { m_template_id = 1002 }; a.m_aBuild.Add(new sBuild { m_id = 900, m_owner_id = a.m_iUserId, m_template_id = 3001, m_iMapBuildId = 2, m_build_lv = 1 }); });
        foreach (string strPlot in new[] { "Map/1", "Map/2" })
        {
            Run("click " + strPlot);
            Call("GameMain f_BtnOpenBuildMain");
            // Host.Command answers with text starting "not pressed" when the evolve button is
            // locked.
            Assert.StartsWith("not pressed", Host.Command("click SettingPanelMain/m_BuildMain/m_BtnDevolop"));
            Call("BuildMain f_CloseBuildMain");
        }
        // The last plot clicked is the template 3001 building on plot 2, so the summon panel stays
        // closed.
        Call("GameMain f_BtnOpenSummonMain");
        Assert.False(SettingPanelMain.instance.m_SummonMain.gameObject.activeSelf);
    }
}
