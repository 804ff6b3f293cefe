/*
 * Xunit tests that build a small battle entirely in code and drive it through the game's own
 * classes, then check HP, role states, live counts and battle results. NewBattle resets the Host,
 * points Application.dataPath at a temp folder, creates a disabled glo_Main, loads script tables
 * from strings built by Table and Row, sets the StaticValue globals, builds a map and finally
 * creates the prefabs. Every test except the story test calls it first, because all of this is
 * shared static state. Hero and Enemy create roles from the same NPC row in the attack and defend
 * pools, and Steps advances Host time in 0.1 second ticks.
 */
using System.Collections.Generic;
using System.IO;
using SimpleAI.Navigation;
using UnityEngine;
using Xunit;

// 战斗的规则: 角色由 RoleTools 创建, 掉血、死亡、复活、技能伤害、胜负判断都走游戏自己的类
public class BattleTests
{
    const int PLAYER = 1001;
    const int NPC = 9001;           // HP 1000, 视野 10, 速度 1, 复活时间 1 秒, 技能1 = 8001, 技能2 = 8002
    const int MAGIC_ONE = 8001;     // 射程 5, 目标受 100 点伤害
    const int MAGIC_AREA = 8002;    // 射程 3, 施法者周围 3 以内的敌人各受 100 点伤害

    /// <summary>
    /// Builds a script table string: a fixed header followed by the rows, separated by "|", in the
    /// form f_LoadSCForData is given here.
    /// </summary>
    static string Table(params string[] aRow)
    {
        return "1#QW" + string.Join("|", aRow);
    }

    /// <summary>
    /// Joins the fields with "@,"; each field is turned into text, so ints and constants can be
    /// mixed freely.
    /// </summary>
    static string Row(params object[] aField)
    {
        return string.Join("@,", aField);
    }

    // 一个空的战斗: 脚本表、地图, glo_Main 搭的预制体
    static void NewBattle()
    {
        // Resets the Host first so objects and time from an earlier test cannot leak into this
        // one.
        Host.Reset();
        string strDir = Path.Combine(Path.GetTempPath(), "BattleTests");
        Directory.CreateDirectory(Path.Combine(strDir, "Resources", "Magic"));
        // Only an empty die.png is created under Resources/Magic, matching the "die" name in
        // effect row 3001.
        File.WriteAllText(Path.Combine(strDir, "Resources", "Magic", "die.png"), "");
        Application.dataPath = strDir;

        glo_Main tMain = new GameObject("glo_Main").AddComponent<glo_Main>();
        tMain.enabled = false;      // 不下载脚本, 不连服务器
        SC_Pool tSC = tMain.m_SC_Pool;
        tSC.m_DieSC = new DieSC();
        tSC.m_EffectSC = new EffectSC();
        tSC.m_EffectSC.f_LoadSCForData(Table(Row(3001, "死亡", "die", 2, "1;2", 200, 1, 0, 255)));
        tSC.m_PropertySC = new PropertySC();
        tSC.m_PropertySC.f_LoadSCForData(Table(Row(1, "火", 1, 1, 1, 1, 1, 1, 1)));
        tSC.m_MagicPngSC = new MagicPngSC();
        tSC.m_BuffSC = new BuffSC();
        tSC.m_MagicSC = new MagicSC();
        // Both skills share one effect string, made of the enemy side, the spend-HP operation and
        // 100, separated by ";".
        string strDamage = MagicDT.const_Enemy + ";" + MagicDT.const_OpType_SpendHp + ";100";
        // The two rows differ only in two fields, 5,0 against 3,3, matching the range and area
        // radius given for the constants.
        tSC.m_MagicSC.f_LoadSCForData(Table(
            Row(MAGIC_ONE, "火球", "", "0", "0", "0", "0", "0", 1, 0, 0, 0, 1, 5, 0, 1, strDamage, "", 0, "0", 0, "0", MagicDT.const_ActionType_Attack, 1, 0, 0),
            Row(MAGIC_AREA, "火雨", "", "0", "0", "0", "0", "0", 1, 0, 0, 0, 1, 3, 3, 1, strDamage, "", 0, "0", 0, "0", MagicDT.const_ActionType_Attack, 1, 0, 0)));
        tSC.m_NpcSC = new NpcSC();
        // The NPC row refers to MAGIC_ONE, MAGIC_AREA and effect 3001, all loaded above.
        tSC.m_NpcSC.f_LoadSCForData(Table(Row(NPC, 1, "小妖", "", "", 0, 0, 0, 10, 4, 4, "2;2;2;2", 0, 0, 1, 1, 1, 1, 10,
            1000, 0, 10, 1, 10, 0, MAGIC_ONE + ";0;0", MAGIC_AREA + ";0;0", "0;0;0", "0;0;0", 0, 1, 0, 0, "", 1, "", 0, 0, "", 3001,
            "0", "80;0", "", "", "", "", 0, 0, 0, "", "")));

        StaticValue.m_PlayerDT.m_iUserId = PLAYER;
        // No relives by default; the revive test sets its own count.
        StaticValue.m_iRelive = 0;
        StaticValue.m_BattleDT = new BattleDT();
        StaticValue.m_AnimationPool = new AnimationPool();
        new GameObject("CustomPanel");

        GameObject tMap = new GameObject("Map");
        // Map gets empty children with these names and a MeshRenderer before MapMain is added to
        // it.
        foreach (string strName in new string[] { "Build", "StartPos", "EndPos", "TestPos", "YPos" })
        {
            new GameObject(strName).transform.parent = tMap.transform;
        }
        tMap.AddComponent<MeshRenderer>();
        StaticValue.m_CurMapMain = tMap.AddComponent<MapMain>();
        StaticValue.m_CurMapMain.f_SetMapType(EM_MAPTYPE.BATTLEMAP);

        // Prefabs are created last, after the script pools and the map exist.
        tMain.CreateModels();     // 角色和技能球的预制体
    }

    static MonsterPoolDT Enemy(int iKeyId, Vector3 Pos, int iHaveLive = ConstCode.NUM_NULL)
    {
        // Disabled AI keeps the enemy still. User id 0 is the id the tests pass to f_GetLiveNum;
        // iHaveLive stays NUM_NULL unless a test gives extra lives.
        MonsterPoolDT tEnemy = StaticValue.m_BattleDT.m_DefendHeroPool.f_CreateNpcRole(iKeyId, Pos, NPC, EM_AI_TYPE.DISABLE, false, 0, iHaveLive);
        tEnemy.f_ChangeUserId(0);
        return tEnemy;
    }

    static MonsterPoolDT Hero(Vector3 Pos, EM_AI_TYPE tAIType = EM_AI_TYPE.DISABLE)
    {
        // Every hero uses key id 1 and the NPC row's stats, so it has 1000 HP, and it is owned by
        // PLAYER.
        MonsterPoolDT tHero = StaticValue.m_BattleDT.m_AttackHeroPool.f_CreateNpcRole(1, Pos, NPC, tAIType, false, 0,
            ConstCode.NUM_NULL, EM_ROLE_TYPE.HERO);
        tHero.f_ChangeUserId(PLAYER);
        return tHero;
    }

    static void Steps(int iNum)
    {
        // Each call adds 0.1 seconds, so Steps(10) is one second.
        for (int i = 0; i < iNum; i++)
        {
            Host.Step(0.1f);
        }
    }

    [Fact]
    public void UnitLosingAllItsBloodDiesLeavesTheLiveCountAndStaysInItsPoolAsDead()
    {
        NewBattle();
        MonsterPoolDT tHero = Hero(Vector3.zero);
        MonsterPoolDT tEnemy = Enemy(10, new Vector3(1, 0, 0));
        HeroPool tPool = StaticValue.m_BattleDT.m_DefendHeroPool;
        Assert.Equal(1, tPool.f_GetLiveNum(0));

        // 999 damage on 1000 HP leaves 1 HP, so the live count stays 1.
        RoleTools.f_RoleLostBlood(RoleTools.f_GetRoleControl(tHero), RoleTools.f_GetRoleControl(tEnemy), 999);
        Assert.Equal(1, tEnemy.m_iHp);
        Assert.Equal(1, tPool.f_GetLiveNum(0));

        // 5 more damage kills it: the state turns to dieing and the live count drops at once,
        // before the animation plays.
        RoleTools.f_RoleLostBlood(RoleTools.f_GetRoleControl(tHero), RoleTools.f_GetRoleControl(tEnemy), 5);
        Assert.Equal(PlayerState.dieing, tEnemy.m_State);
        Assert.Equal(0, tPool.f_GetLiveNum(0));

        Steps(10);      // 死亡动画播完后消失, 但仍在池中 (剧情胜负按 Id 查它)
        Assert.Equal(PlayerState.destroy, tEnemy.m_State);
        Assert.False(RoleTools.f_GetRoleControl(tEnemy).f_IsShowRole());
        Assert.True(tPool.f_CheckNpcIsDie(NPC));
    }

    [Fact]
    public void AreaMagicHitsEachEnemyInRangeForWhatRoleToolsComputes()
    {
        NewBattle();
        MonsterPoolDT tHero = Hero(Vector3.zero);
        MonsterPoolDT tNear = Enemy(10, new Vector3(1, 0, 0));
        MonsterPoolDT tNear2 = Enemy(11, new Vector3(0, 0, 2));
        MonsterPoolDT tFar = Enemy(12, new Vector3(5, 0, 0));
        // Skill slot 2 is MAGIC_AREA, the NPC's second skill.
        MagicDT tMagicDT = tHero.m_RoleMagic.f_GetMagicDT(2);

        RoleControl tHeroControl = RoleTools.f_GetRoleControl(tHero);
        // The area is around the caster: tNear at 1 and tNear2 at 2 are within 3, tFar at 5 is
        // not, and the caster is not an enemy.
        Assert.True(tHeroControl.f_MagicAttack(tNear, null, tMagicDT, tNear.m_RoleObj.transform.position));

        // 100 点 x 属性克制 1 x 随机 0.95..1.05, 无防御
        Assert.InRange(1000 - tNear.m_iHp, 95, 105);
        Assert.InRange(1000 - tNear2.m_iHp, 95, 105);
        Assert.Equal(1000, tFar.m_iHp);
        Assert.Equal(1000, tHero.m_iHp);
        // The attack is already finished within the call, since no time has been stepped.
        Assert.False(tHeroControl.f_GetMagicPool().f_IsAttacking());
    }

    [Fact]
    public void StackedUnitRevivesInPlaceUntilItsLivesAreUsed()
    {
        NewBattle();
        // One extra life: the first lethal hit revives it in place at full 1000 HP and waiting,
        // and the second hit kills it.
        MonsterPoolDT tEnemy = Enemy(10, new Vector3(1, 0, 0), 1);
        RoleControl tEnemyControl = RoleTools.f_GetRoleControl(tEnemy);

        Assert.True(tEnemyControl.f_LostBlood(2000));
        Assert.Equal(PlayerState.waiting, tEnemy.m_State);
        Assert.Equal(1000, tEnemy.m_iHp);

        Assert.True(tEnemyControl.f_LostBlood(2000));
        Assert.Equal(PlayerState.dieing, tEnemy.m_State);
    }

    [Fact]
    public void PlayerHeroRevivesAtItsBirthPointAfterItsReviveTimeUsingARelive()
    {
        NewBattle();
        StaticValue.m_iRelive = 1;
        MonsterPoolDT tHero = Hero(Vector3.zero);
        RoleControl tHeroControl = RoleTools.f_GetRoleControl(tHero);
        // Turning off the random position and moving to x=4 makes a revive at the birth point x=0
        // visible.
        tHeroControl.m_bRandPos = false;
        tHeroControl.f_SetPos(new Vector3(4, ConstCode.MONSTER_Y, 0));

        RoleTools.f_KillMonster(tHero);
        // After 0.5 seconds it is still dieing and PLAYER has no live units.
        Steps(5);
        Assert.Equal(PlayerState.dieing, tHero.m_State);
        Assert.Equal(0, StaticValue.m_BattleDT.m_AttackHeroPool.f_GetLiveNum(PLAYER));

        Steps(6);       // 复活时间 1 秒
        Assert.Equal(PlayerState.waiting, tHero.m_State);
        Assert.Equal(1000, tHero.m_iHp);
        Assert.Equal(0, StaticValue.m_iRelive);
        // Steps of 5 and 6 make 1.1 seconds, past the 1 second revive time; the relive is spent
        // and the hero is back at x=0.
        Assert.Equal(0f, tHeroControl.transform.position.x);
        Assert.True(tHeroControl.f_IsShowRole());
    }

    [Fact]
    public void FixedSkill2CooldownBuffSetsTheCooldownAndItsEndRestoresIt()
    {
        NewBattle();
        glo_Main.GetInstance().m_SC_Pool.m_BuffSC.f_LoadSCForData(Table(
            Row(7001, "迟缓", 0, "", 1, 1, 2, BuffHarmDT.const_HarmType_XX_Magic2CDTime_0 + ";9", 1, 0, 0, "", 0, 0, 0)));
        MonsterPoolDT tHero = Hero(Vector3.zero);
        int iBase = RolePropertyTools.f_GetMagic2CDTime(tHero);

        tHero.m_RoleBuff.f_AddBuf(RoleTools.f_GetRoleControl(tHero), 7001);
        Assert.Equal(9, RolePropertyTools.f_GetMagic2CDTime(tHero));
        Steps(15);      // 持续 1 秒
        Assert.False(tHero.m_RoleBuff.f_CheckHaveThisBuf(7001));
        Assert.Equal(iBase, RolePropertyTools.f_GetMagic2CDTime(tHero));
    }

    [Fact]
    public void BattleIsLostWhenItsTimeRunsOut()
    {
        NewBattle();
        StateDT tStateDT = new StateDT();
        tStateDT.WinConditions = "1";
        tStateDT.LoseConditions = "1";
        tStateDT.TimeLimit = "2";
        StaticValue.m_BattleDT.m_StateDT = tStateDT;
        Hero(Vector3.zero);
        Enemy(10, new Vector3(5, 0, 0));

        object oResult = null;
        // The listener keeps the BATTLEOVER payload; null means no result has been sent yet.
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.BATTLEOVER, o => oResult = o);
        BattleAI tBattleAI = new BattleAI();
        tBattleAI.f_Start();
        tBattleAI.f_DispData();
        // 战斗界面每帧走钟 (2 秒)
        for (int i = 1; i <= 4; i++)
        {
            Host.Step(0.5f);
            SceneTools.f_UpdateBattleTime();
            tBattleAI.f_Update();
            // Four steps of 0.5 seconds reach the 2 second limit only on the last pass, which
            // sends false, a loss.
            Assert.Equal(i < 4 ? null : (object)false, oResult);
        }
    }

    [Fact]
    public void BattleIsWonOnceWhenTheLastHeroAndTheLastEnemyDieInTheSameFrame()
    {
        NewBattle();
        StateDT tStateDT = new StateDT();
        tStateDT.WinConditions = "1";
        tStateDT.LoseConditions = "1";
        tStateDT.TimeLimit = "60";
        StaticValue.m_BattleDT.m_StateDT = tStateDT;
        MonsterPoolDT tHero = Hero(Vector3.zero);
        MonsterPoolDT tEnemy = Enemy(10, new Vector3(1, 0, 0));

        List<object> aResult = new List<object>();
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.BATTLEOVER, o => aResult.Add(o));
        BattleAI tBattleAI = new BattleAI();
        tBattleAI.f_Start();
        tBattleAI.f_DispData();

        // 同一帧里双方最后一人都死: 只判一次, 胜
        RoleTools.f_KillMonster(tHero);
        RoleTools.f_KillMonster(tEnemy);
        Host.Step(0.1f);
        tBattleAI.f_Update();
        // Comparing the whole list also checks that exactly one result was sent.
        Assert.Equal(new object[] { true }, aResult);
    }

    [Fact]
    public void HeroWithAutoFightWalksToTheEnemyInViewAndKillsIt()
    {
        NewBattle();
        StaticValue.m_iAutoAI = 1;
        GameObject tGrid = new GameObject("PathGridWithObstacles");
        tGrid.transform.position = new Vector3(-50, 0, -50);
        // The path grid and path manager give the auto-fighting hero something to walk on.
        StaticValue.m_CurPathGridComponent = tGrid.AddComponent<PathGridComponent>();
        StaticValue.m_CurPathManager = new GameObject("PathManager").AddComponent<PathManagerComponent>();
        MonsterPoolDT tHero = Hero(Vector3.zero, EM_AI_TYPE.ATTACK);
        MonsterPoolDT tEnemy = Enemy(10, new Vector3(8, 0, 0));

        // Three seconds at speed 1 take the hero from x=0 to about x=3, which is range 5 from the
        // enemy at x=8.
        Steps(30);      // 走进射程 (速度 1)
        Assert.InRange(RoleTools.f_GetRoleControl(tHero).transform.position.x, 2.5f, 3.5f);
        Steps(150);     // 每秒一次 100 点, 共 1000 血
        Assert.True(RoleTools.f_CheckNpcIsDie(tEnemy));
    }

    [Fact]
    public void StoryShowsItsPartsInOrderThenCallsBack()
    {
        // The story test needs no battle, so it builds only glo_Main, the movie script, MoviePool
        // and BattleDT.
        Host.Reset();
        glo_Main tMain = new GameObject("glo_Main").AddComponent<glo_Main>();
        tMain.enabled = false;
        tMain.m_SC_Pool.m_MovieSC = new MovieSC();
        // Both rows end in 7, the same value passed to f_StartMovie below.
        tMain.m_SC_Pool.m_MovieSC.f_LoadSCForData(Table(Row(1, 1, 0, 0, "你好", 4, 1, "", 0, "", 0, "", 0, 7),
            Row(2, 2, 0, 0, "出发", 4, 1, "", 0, "", 0, "", 0, 7)));
        StaticValue.m_MoviePool = new MoviePool();
        StaticValue.m_BattleDT = new BattleDT();
        Host.RegisterScene("StoryTest", new SceneObject("LoadingPage", typeof(LoadingPage)),
            new SceneObject("Main Camera", typeof(Camera), typeof(CamFadeInOut)) { tag = "MainCamera" },
            new SceneObject("MovieMain", typeof(MovieMain)), new SceneObject("MovieMain/MovieMsg", typeof(UIPanel), typeof(MovieMsg)));
        // One step after loading lets the scene objects start before MovieMsg.GetInstance is used.
        Application.LoadLevel("StoryTest");
        Host.Step(0.1f);
        UILabel tMsgLabel = MovieMsg.GetInstance().m_MsgLabel;

        bool bEnd = false;
        MovieMain.GetInstance().f_StartMovie("7", () => bEnd = true);
        // The first part's text is shown at once when the movie starts.
        Assert.Equal("你好", tMsgLabel.text);
        // 1.2 seconds passes the first part's one second.
        Steps(12);      // 每段 1 秒
        Assert.Equal("出发", tMsgLabel.text);
        Assert.False(bEnd);
        Steps(12);
        // The callback runs only after the second part has also played.
        Assert.True(bEnd);
    }
}
