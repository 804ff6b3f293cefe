/*
 * Static helpers that work on the shared battle state in StaticValue.m_BattleDT. f_NewBattle sets
 * the player's role, the stage, the timer and the stage buffs. f_Reset empties the unit pools. The
 * f_Add methods prepare units (type, AI and full HP) before placing them in the matching pool.
 * f_UpdateDieMoney spreads the stage's money over the defending units. The range queries collect
 * units or buildings near a point from several pools into one caller-owned list.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

public class BattleTools {

    /// <summary>
    /// Resets seven pools. m_CurBattleTeamHeroPool is not reset here.
    /// </summary>
    public static void f_Reset() {

        StaticValue.m_BattleDT.m_DefendBuildPool.f_Reset();
        StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_Reset();
        StaticValue.m_BattleDT.m_DefendHeroPool.f_Reset();

        StaticValue.m_BattleDT.m_AttackHeroPool.f_Reset();
        StaticValue.m_BattleDT.m_AttackMonsterPool.f_Reset();

        StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_Reset();
        StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_Reset();

    }

    /// <summary>
    /// 新战斗
    /// </summary>
	public static void f_NewBattle(EM_PLAYER_BATTLE_ROLE iPlayerIsDef_Act,StateDT tStateDT){

		StaticValue.m_BattleDT.m_iPlayerIsDef_Act = iPlayerIsDef_Act;
		StaticValue.m_BattleDT.m_StateDT = tStateDT;
		// The remaining battle time is set to the same fixed start value for every new battle.
		StaticValue.m_fSurplusTime = 900f;

        // Clears the current hit targets so that no building or hero from the previous battle
        // stays selected.
        StaticValue.m_CurHitBuild = null;
        StaticValue.m_CurHitHero = null;

        // Both buffs are nulled first. A stage whose buff id is 0 or below then gets no buff,
        // instead of keeping the previous battle's buff.
        StaticValue.m_BattleDT.m_NpcBuffDT = null;
        StaticValue.m_BattleDT.m_PlayerBuffDT = null;
        if (tStateDT.NpcBuffID > 0) {
            StaticValue.m_BattleDT.m_NpcBuffDT = glo_Main.GetInstance().m_SC_Pool.m_BuffSC.f_Get(tStateDT.NpcBuffID);
        }

        if (tStateDT.PlayerBuffID > 0) {
            StaticValue.m_BattleDT.m_PlayerBuffDT = glo_Main.GetInstance().m_SC_Pool.m_BuffSC.f_Get(tStateDT.PlayerBuffID);
        }
	
	}

    /// <summary>
    /// 更新每个敌方单位可掉落的金钱
    /// </summary>
	public static void f_UpdateDieMoney(){

		// Counts defending NPCs plus defending heroes. A count of 0 returns early with 0 money,
		// which also avoids dividing by zero below.
		int iCount = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_Count() + StaticValue.m_BattleDT.m_DefendHeroPool.f_Count();
		if( iCount == 0 ){
			StaticValue.m_BattleDT.m_iDieMoney = 0;
			return;
		}

        // DropShow is split on "#" only while aDropShow is null, so later calls reuse the first
        // split. The first entry is the total money, shared out by integer division. For example,
        // "100#..." with 3 units gives 33 per unit, and the remainder of 1 is lost.
        if (StaticValue.m_BattleDT.m_StateDT.DropShow != string.Empty) {

            if (StaticValue.m_BattleDT.m_StateDT.aDropShow == null) {
                StaticValue.m_BattleDT.m_StateDT.aDropShow = ccMath.f_String2ArrayString(StaticValue.m_BattleDT.m_StateDT.DropShow, "#");
            }

            StaticValue.m_BattleDT.m_iDieMoney = ccMath.atoi(StaticValue.m_BattleDT.m_StateDT.aDropShow[0]) / iCount;

        } else {

            // When DropShow is empty, aDropShow is given six "0" entries and no money drops.
            StaticValue.m_BattleDT.m_StateDT.aDropShow = new string[] { "0", "0", "0", "0", "0", "0" };
            StaticValue.m_BattleDT.m_iDieMoney = 0;

        }

	}

    /// <summary>
    /// Changes the passed build to the NPC build type and fills its HP to the maximum for that type
    /// before adding it to the defending build pool.
    /// </summary>
    public static void f_AddDefendBuild(BuildInfor tBuildInfor) {

        tBuildInfor.f_ChangeBuildType(EM_BUILD_TYPE.NPCBUILD);
        tBuildInfor.iHp = RoleTools.f_GetMaxHP_Build(tBuildInfor);
		StaticValue.m_BattleDT.m_DefendBuildPool.f_Add( tBuildInfor );
    }

	/// <summary>
	/// This overload hands the raw build data to the pool. It does not change type or HP here.
	/// </summary>
	public static void f_AddDefendBuild(sBuild tbuild){
		StaticValue.m_BattleDT.m_DefendBuildPool.f_SaveBuildData2Pool ( tbuild );
	}

    /// <summary>
    /// Saves into StaticValue.m_MonsterPool, not into the battle's m_DefendNpcMonsterPool.
    /// f_RemoveDefendMonster below clears that same pool.
    /// </summary>
    public static void f_AddDefendMonster(sNpc tNpc) {
        StaticValue.m_MonsterPool.f_Save(tNpc);
    }

	public static void f_RemoveDefendMonster(){
		StaticValue.m_MonsterPool.f_ClearCatchMonster ();
	}

	public static void f_AddDefendHero(sNpc tNpc){

		StaticValue.m_BattleDT.m_DefendHeroPool.f_Save ( tNpc );
	}

    /// <summary>
    /// Changes the passed object in place: it becomes a hero with attack AI and full HP, then it
    /// goes to the defending hero pool. f_AddAttackHero does the same for the attacking pool.
    /// </summary>
    public static void f_AddDefendHero(MonsterPoolDT tMonsterPoolDT){

        tMonsterPoolDT.m_Role_Type = EM_ROLE_TYPE.HERO;
        tMonsterPoolDT.m_AI_Type = EM_AI_TYPE.ATTACK;
        tMonsterPoolDT.m_iHp = RolePropertyTools.f_GetMaxHP(tMonsterPoolDT);
        StaticValue.m_BattleDT.m_DefendHeroPool.f_Add(tMonsterPoolDT);

    }

    public static void f_AddAttackHero(MonsterPoolDT tMonsterPoolDT)
    {

        tMonsterPoolDT.m_Role_Type = EM_ROLE_TYPE.HERO;
        tMonsterPoolDT.m_AI_Type = EM_AI_TYPE.ATTACK;
        tMonsterPoolDT.m_iHp = RolePropertyTools.f_GetMaxHP(tMonsterPoolDT);
        StaticValue.m_BattleDT.m_AttackHeroPool.f_Add(tMonsterPoolDT);

    }

    /// <summary>
    /// The caller's object gets its role, AI and HP changed, but it is not added itself. A clone
    /// with a fresh id from the pool is added instead, and that clone's m_iBattleIndex is set to 1
    /// after the add.
    /// </summary>
    public static void f_AddAttackMonster(MonsterPoolDT tMonsterPoolDT) {

        tMonsterPoolDT.m_Role_Type = EM_ROLE_TYPE.MONSTER;
        tMonsterPoolDT.m_AI_Type = EM_AI_TYPE.ATTACK;
        tMonsterPoolDT.m_iHp = RolePropertyTools.f_GetMaxHP(tMonsterPoolDT);

        MonsterPoolDT tMonsterPoolDT2 = tMonsterPoolDT.Clone();
        tMonsterPoolDT2.f_SetId(StaticValue.m_BattleDT.m_AttackMonsterPool.f_CreateNewMonsterId());
        StaticValue.m_BattleDT.m_AttackMonsterPool.f_Add(tMonsterPoolDT2);

        tMonsterPoolDT2.m_iBattleIndex = 1;
    }

    /// <summary>
    /// Results from every searched pool are appended to the same aData, in the order shown.
    /// iAttackTarget 0 searches all five role pools, 1 searches only NPC and monster pools, and 2
    /// searches only hero pools. Any other value adds nothing. The friendly monster pool is
    /// searched only for 0.
    /// </summary>
    public static void f_GetRangRoleForUserId(Vector3 Pos, int iUserId, float fRang, ref List<MonsterPoolDT> aData, bool bIsFriend, bool bGetDie, int iAttackTarget,int iIgnoredNpcId) {

        if (iAttackTarget == 0) {

            StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetRangRoleForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);
            StaticValue.m_BattleDT.m_DefendHeroPool.f_GetRangRoleForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);

            StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetRangRoleForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);
            StaticValue.m_BattleDT.m_AttackHeroPool.f_GetRangRoleForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);
            StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_GetRangRoleForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);

        } else if (iAttackTarget == 1) {

            StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetRangRoleForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);
            StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetRangRoleForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);


        } else if (iAttackTarget == 2) {

            StaticValue.m_BattleDT.m_DefendHeroPool.f_GetRangRoleForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);
            StaticValue.m_BattleDT.m_AttackHeroPool.f_GetRangRoleForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);

        }

    }


    /// <summary>
    /// 获取指定范围内的建筑
    /// </summary>
    public static void f_GetRangBuildForUserId(Vector3 Pos, int iUserId, float fRang, ref List<BuildInfor> aData, bool bIsFriend, bool bGetDie, int iAttackTarget, int iIgnoredNpcId) {

        // Defending buildings are appended to aData before friendly builds.
        StaticValue.m_BattleDT.m_DefendBuildPool.f_GetRangBuildForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);
        StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_GetRangBuildForUserId(Pos, iUserId, fRang, ref aData, bIsFriend, bGetDie, iIgnoredNpcId);

    }

}
