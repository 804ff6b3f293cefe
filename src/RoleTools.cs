/*
 * Static battle helpers that build role records and their scene objects, find nearest and in-range
 * targets from the StaticValue.m_BattleDT pools, resolve magic damage, healing and summons, and
 * apply or revert buff commands on MonsterPoolDT records. A magic hit enters through
 * f_CalcMagicAttackDamage, which sends area magics to CalcMagicAttackDamage_2, summon magics to
 * f_SummonRole and the rest to CalcMagicAttackDamage_1. Those paths gather targets through the
 * f_GetRangEffect overloads, roll buffs with f_DoBuf, and hand each target to the Disp methods,
 * which end in f_RoleLostBlood. Buffs run the other way: DoBufCommand applies one BuffHarmDT and
 * f_RemoveBufCommand reverses it, with the bUse and bUnUse flags on each command keeping one-shot
 * changes from being applied or undone twice. The class holds no state of its own; everything
 * lives in the records, controllers and StaticValue globals it is given or reads.
 */
using UnityEngine;
using System.Collections.Generic;


//-----------------------------------------------------------------
// 逻辑层:整个游戏的逻辑控制
//-----------------------------------------------------------------
// fb 法宝
// ToFBv 法宝值

public class RoleTools : MonoBehaviour
{
    

    //-----------------------------------------------------------------
    public static MonsterPoolDT f_CreateRole(int iUserId, EM_ROLE_TYPE tEM_ROLE_TYPE, EM_AI_TYPE tEM_AI_TYPE,
        int iNpcIndexScId, int iMonsterScId, int iBuildKeyId)
    {
        // Builds the data record for a new role without any scene object. A fresh id comes from
        // the shared monster pool, the four learned magic slots start at 0 so that
        // f_CreateMagicData falls back to equipment or table defaults, and HP starts at the NPC
        // row's HP value.
        int iId = StaticValue.m_MonsterPool.f_CreateNewMonsterId();
        MonsterPoolDT hMonsterPoolDT = new MonsterPoolDT(iId, iUserId);
        hMonsterPoolDT.m_iMonsterScId = iMonsterScId;
        hMonsterPoolDT.m_iNpcIndexId = iNpcIndexScId;
        hMonsterPoolDT.m_iBuildId = iBuildKeyId;
        hMonsterPoolDT.m_iExp = 0;
        hMonsterPoolDT.m_iMagic1 = 0;
        hMonsterPoolDT.m_iMagic2 = 0;
        hMonsterPoolDT.m_iMagic3 = 0;
        hMonsterPoolDT.m_iMagic4 = 0;
        // The NPC row must be loaded before m_iHp is set and before f_CreateMagicData runs,
        // because both read fields from it.
        hMonsterPoolDT.m_GameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(hMonsterPoolDT.m_iMonsterScId);
        hMonsterPoolDT.m_NpcIndexDT = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(hMonsterPoolDT.m_iNpcIndexId);
        hMonsterPoolDT.m_iHp = hMonsterPoolDT.m_GameNpcDT.HP;
        hMonsterPoolDT.m_Role_Type = tEM_ROLE_TYPE;
        hMonsterPoolDT.m_AI_Type = tEM_AI_TYPE;
        // Runs last so the slot fields, role type and both table rows it reads are already in
        // place.
        f_CreateMagicData(hMonsterPoolDT);
        return hMonsterPoolDT;
    }

    //--------------------------------------------------------------------------------
    public static GameObject f_CreateRole(Vector3 Pos, Vector3 BirthPos, bool bCloseCollider, 
        MonsterPoolDT tMonsterPoolDT, Build hParent, int iRandPathId = 0, int iHaveLive = ConstCode.NUM_NULL)
    {
        // Spawns or reuses the scene object for a role record and initialises its controller. The
        // returned GameObject is non-null only when a new instance was made; when the record
        // already owns a RoleControl, that controller is re-created in place and null is returned.
        GameObject hGameObject = null;
        

        // The requested height is discarded: every role is placed at ConstCode.MONSTER_Y, so only
        // the x and z of Pos matter.
        Pos.y = ConstCode.MONSTER_Y;
        // A non-null controller means the record already owns a live object, which is reused
        // instead of instantiating another prefab.
        RoleControl tRoleControl = f_GetRoleControl(tMonsterPoolDT);
        if (tRoleControl == null)
        {
            //------------------------------------------------------------------
            hGameObject = (GameObject)Instantiate(StaticValue.m_Model_Role, Pos, Quaternion.Euler(0, 0, 0));
            // Only the HERO role type gets TagHero; every other role type shares TagMonster.
            if (tMonsterPoolDT.m_Role_Type == EM_ROLE_TYPE.HERO)
            {
                hGameObject.tag = "TagHero";
            }
            else
            {
                hGameObject.tag = "TagMonster";
            }
            // Each new instance gets the collider centre StaticValue.RoleBoxColliderPos; the reuse
            // branch keeps whatever centre the object already has.
            BoxCollider hBoxCollider = hGameObject.GetComponent<BoxCollider>();
            hBoxCollider.center = StaticValue.RoleBoxColliderPos;
            tRoleControl = hGameObject.GetComponent<RoleControl>();

            // Links the new object and controller back into the record, so the next call for this
            // record takes the reuse branch and f_GetRoleControl can find the controller.
            tMonsterPoolDT.f_SaveRoleObj(hGameObject, tRoleControl);
        }
        else
        {
            int iTest = 0;

        }
        // Birth and defend positions are both reset to BirthPos before f_Create runs, so the
        // controller is created with both pointing at the spawn point.
        tMonsterPoolDT.m_BirthPos = BirthPos;
        tMonsterPoolDT.m_DefendPos = BirthPos;
        tRoleControl.f_Create(hParent, tMonsterPoolDT);
        // Only roles that belong to a building are forced into the state set by
        // f_ForceSetGotoRandPosAndDefendSuc; roles without a parent keep whatever f_Create chose.
        if (hParent != null)
        {
           tRoleControl.f_ForceSetGotoRandPosAndDefendSuc();
        }
        // iHaveLive defaults to ConstCode.NUM_NULL and is passed through unchanged.
        tRoleControl.f_SetHaveLive(iHaveLive);

        return hGameObject;
    }

    //--------------------------------------------------------------------------------
    // 查找最近的攻击对像
    public static MonsterPoolDT f_GetNearAttckRole(MonsterPoolDT tMonsterPoolDT, int iAckRoleType, float fDis = ConstCode.NUM_NULL,
        int iAttackTarget = 0)
    {
        // Finds the closest role for an attack or support action among up to three pools.
        // ATTACK-AI roles attack the defend pools, other AI types attack the attack pools;
        // iAttackTarget 0 checks every pool of that side, 1 only the monster pool and 2 only the
        // hero pool, plus the friend monster pool on the attack side.
        MonsterPoolDT tMonsterPoolDTRet = null;
        MonsterPoolDT tMonsterPoolDT1 = null;
        MonsterPoolDT tMonsterPoolDT2 = null;
        MonsterPoolDT tMonsterPoolDT3 = null;

        if (iAckRoleType == MagicDT.const_ActionType_Attack)
        {
            if (tMonsterPoolDT.m_AI_Type == EM_AI_TYPE.ATTACK)
            {
                if (iAttackTarget == 0)
                {
                    tMonsterPoolDT1 = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetNearRole(tMonsterPoolDT);
                    tMonsterPoolDT2 = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }
                else if (iAttackTarget == 1)
                {
                    tMonsterPoolDT2 = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }
                else if (iAttackTarget == 2)
                {
                    tMonsterPoolDT1 = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetNearRole(tMonsterPoolDT);
                }

            }
            else
            {
                // Non-ATTACK roles target the attack side, which includes the friend monster pool
                // when iAttackTarget is 0 or 2.
                if (iAttackTarget == 0)
                {
                    tMonsterPoolDT1 = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetNearRole(tMonsterPoolDT);
                    tMonsterPoolDT2 = StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetNearRole(tMonsterPoolDT);
                    tMonsterPoolDT3 = StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }
                else if (iAttackTarget == 1)
                {
                    tMonsterPoolDT2 = StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }
                else if (iAttackTarget == 2)
                {
                    tMonsterPoolDT1 = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetNearRole(tMonsterPoolDT);
                    tMonsterPoolDT3 = StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }
            }
        }
        else if (iAckRoleType == MagicDT.const_ActionType_Support)
        {
            // Support mirrors attack: ATTACK-AI roles look in the attack pools for allies, other
            // AI types in the defend pools, with the same iAttackTarget filters.
            if (tMonsterPoolDT.m_AI_Type == EM_AI_TYPE.ATTACK)
            {
                if (iAttackTarget == 0)
                {
                    tMonsterPoolDT1 = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetNearRole(tMonsterPoolDT);
                    tMonsterPoolDT2 = StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetNearRole(tMonsterPoolDT);
                    tMonsterPoolDT3 = StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }
                else if (iAttackTarget == 1)
                {
                    tMonsterPoolDT2 = StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }
                else if (iAttackTarget == 2)
                {
                    tMonsterPoolDT1 = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetNearRole(tMonsterPoolDT);
                    tMonsterPoolDT3 = StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }

            }
            else
            {
                if (iAttackTarget == 0)
                {
                    tMonsterPoolDT1 = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetNearRole(tMonsterPoolDT);
                    tMonsterPoolDT2 = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }
                else if (iAttackTarget == 1)
                {
                    tMonsterPoolDT2 = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetNearRole(tMonsterPoolDT);
                }
                else if (iAttackTarget == 2)
                {
                    tMonsterPoolDT1 = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetNearRole(tMonsterPoolDT);
                }
            }
        }
        else
        {
            // Any other action type only asserts; all three candidates stay null and the method
            // ends up returning null.
            MessageBox.ASSERT("技能使用对象类型错误:" + iAckRoleType);
        }

        // 999 marks an empty candidate so it loses every comparison against a real distance; if
        // all three stay empty, fDisMin ends at 999 and the 100 cap below returns null.
        float fDis1 = 999;
        float fDis2 = 999;
        float fDis3 = 999;

        float fDisMin = 0;
        // Distances come from the scene objects, so the searching role and every candidate a pool
        // returns must have m_RoleObj set.
        if (tMonsterPoolDT1 != null)
        {
            fDis1 = Vector3.Distance(tMonsterPoolDT.m_RoleObj.transform.position,
                tMonsterPoolDT1.m_RoleObj.transform.position);
        }

        if (tMonsterPoolDT2 != null)
        {
            fDis2 = Vector3.Distance(tMonsterPoolDT.m_RoleObj.transform.position,
                 tMonsterPoolDT2.m_RoleObj.transform.position);
        }

        if (tMonsterPoolDT3 != null)
        {
            fDis3 = Vector3.Distance(tMonsterPoolDT.m_RoleObj.transform.position,
                 tMonsterPoolDT3.m_RoleObj.transform.position);
        }


        // Strict comparisons decide ties: equal distances for candidates 1 and 2 pick candidate 2,
        // and candidate 3 wins only when strictly nearer. For example, distances 12, 8 and 8 pick
        // candidate 2 at 8.
        if (fDis1 < fDis2)
        {
            tMonsterPoolDTRet = tMonsterPoolDT1;
            fDisMin = fDis1;
        }
        else
        {
            tMonsterPoolDTRet = tMonsterPoolDT2;
            fDisMin = fDis2;
        }

        if (fDisMin > fDis3)
        {
            tMonsterPoolDTRet = tMonsterPoolDT3;
            fDisMin = fDis3;
        }

        // Targets farther than 100 units are never returned, even when fDis is larger or left at
        // its default.
        if (fDisMin > 100)
        {
            return null;
        }

        // With a range given, the nearest candidate must also lie within it; a nearest distance of
        // 8 with fDis 5 yields null rather than a farther match.
        if (fDis != ConstCode.NUM_NULL)
        {

            if (fDisMin > fDis)
            {
                tMonsterPoolDTRet = null;
            }
        }

        return tMonsterPoolDTRet;
    }
    //--------------------------------------------------------------------------------
    // 查找最近的攻击对像
    public static MonsterPoolDT f_GetNearRoleForDis(MonsterPoolDT tMonsterPoolDT, float fDis)
    {
        // Searches the five role pools in a fixed order and returns the first hit within fDis, so
        // a hit from an earlier pool wins over a nearer role in a later pool. For example, a
        // defending hero 9 units away is returned before an attacking monster 2 units away when
        // both lie within fDis. No AI-type check is made, so every caller searches the pools of
        // both sides in the same order.
        MonsterPoolDT tMonsterPoolDTRet = null;

        //------------------------------------------------------------------------
        tMonsterPoolDTRet = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetNearRoleForDis(tMonsterPoolDT, fDis);
        if (tMonsterPoolDTRet != null)
        {
            return tMonsterPoolDTRet;
        }

        //------------------------------------------------------------------------
        tMonsterPoolDTRet = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetNearRoleForDis(tMonsterPoolDT, fDis);
        if (tMonsterPoolDTRet != null)
        {
            return tMonsterPoolDTRet;
        }

        //------------------------------------------------------------------------
        tMonsterPoolDTRet = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetNearRoleForDis(tMonsterPoolDT, fDis);
        if (tMonsterPoolDTRet != null)
        {
            return tMonsterPoolDTRet;
        }

        //------------------------------------------------------------------------
        tMonsterPoolDTRet = StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetNearRoleForDis(tMonsterPoolDT, fDis);
        if (tMonsterPoolDTRet != null)
        {
            return tMonsterPoolDTRet;
        }

        //------------------------------------------------------------------------
        tMonsterPoolDTRet = StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_GetNearRoleForDis(tMonsterPoolDT, fDis);
        if (tMonsterPoolDTRet != null)
        {
            return tMonsterPoolDTRet;
        }

        // Reaching here means every pool returned null, so the result is null.
        return tMonsterPoolDTRet;

    }


    //--------------------------------------------------------------------------------
    // 查找最近的大本营攻击对像
    public static BuildInfor f_GetNearAttckBuild(MonsterPoolDT tMonsterPoolDT)
    {
        // Chooses the building pool by AI type only: ATTACK roles search the defend building pool,
        // every other AI type searches the attack-friend building pool.
        BuildInfor tBuildInforRet = null;

        if (tMonsterPoolDT.m_AI_Type == EM_AI_TYPE.ATTACK)
        {
            return StaticValue.m_BattleDT.m_DefendBuildPool.f_GetNearRole(tMonsterPoolDT);
        }
        else
        {
            return StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_GetNearRole(tMonsterPoolDT);
        }

    }

    //--------------------------------------------------------------------------------
    // 获取范围的对像 
    public static List<BuildInfor> f_GetRangEffectBuild(RoleControl tRoleControl, MonsterPoolDT tBeAttackMonsterPoolDT, float fEffectRange, int iDestType,
                bool bGetDie, int iAttackTarget)
    {
       

        // Collects buildings inside fEffectRange for a magic aimed at a role. A missing target, or
        // one without a scene object, returns null rather than an empty list, so callers must
        // handle both.
        if (tBeAttackMonsterPoolDT == null || tBeAttackMonsterPoolDT.m_RoleObj == null )
        {
            return null;
        }

        List<BuildInfor> tList = new List<BuildInfor>();

        // The two area types centre on the caster's position and pass ConstCode.NUM_NULL last; the
        // single-target types below centre on the target and pass its m_iId instead. The boolean
        // after the list is true for the friendly area type and false for the enemy one.
        if (iDestType == MagicDT.const_Self_AndFriend)
        {
            BattleTools.f_GetRangBuildForUserId(
                tRoleControl.transform.position,
                tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
                fEffectRange,
                ref tList, true, bGetDie, iAttackTarget, ConstCode.NUM_NULL);

        }
        else if (iDestType == MagicDT.const_Enemy)
        {
            BattleTools.f_GetRangBuildForUserId(
              tRoleControl.transform.position,
              tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
              fEffectRange,
              ref tList, false, bGetDie, iAttackTarget, ConstCode.NUM_NULL);
        }
        else if (iDestType == 6)
        {
            // This raw type value and const_Self_AndFriendSinge both require the target to share
            // the caster's user id; they differ only in the boolean flag passed on.
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId == tBeAttackMonsterPoolDT.m_iUserId)
            {
                BattleTools.f_GetRangBuildForUserId(
                tBeAttackMonsterPoolDT.m_RoleObj.transform.position,
                tBeAttackMonsterPoolDT.m_iUserId,
                fEffectRange,
                ref tList, true, bGetDie, iAttackTarget, tBeAttackMonsterPoolDT.m_iId);
            }
        }
        else if (iDestType == MagicDT.const_Self_AndFriendSinge)
        {
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId == tBeAttackMonsterPoolDT.m_iUserId)
            {
                BattleTools.f_GetRangBuildForUserId(
                tBeAttackMonsterPoolDT.m_RoleObj.transform.position,
                tBeAttackMonsterPoolDT.m_iUserId,
                fEffectRange,
                ref tList, false, bGetDie, iAttackTarget, tBeAttackMonsterPoolDT.m_iId);
            }

        }
        else if (iDestType == MagicDT.const_OnlyEnemySinge)
        {
            // The two enemy-single types act only when the target belongs to another user id, and
            // then search around the target using the target's own user id.
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId != tBeAttackMonsterPoolDT.m_iUserId)
            {
                BattleTools.f_GetRangBuildForUserId(
                tBeAttackMonsterPoolDT.m_RoleObj.transform.position,
                tBeAttackMonsterPoolDT.m_iUserId,
                fEffectRange,
                ref tList, false, bGetDie, iAttackTarget, tBeAttackMonsterPoolDT.m_iId);
            }
        }
        else if (iDestType == MagicDT.const_AnyoneSinge)
        {
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId != tBeAttackMonsterPoolDT.m_iUserId)
            {
                BattleTools.f_GetRangBuildForUserId(
                tBeAttackMonsterPoolDT.m_RoleObj.transform.position,
                tBeAttackMonsterPoolDT.m_iUserId,
                fEffectRange,
                ref tList, true, bGetDie, iAttackTarget, tBeAttackMonsterPoolDT.m_iId);
            }

        }
        


        // Types not matched above, including const_Self, fall through to an empty list without an
        // assert.
        return tList;
    }
    //--------------------------------------------------------------------------------
    // 获取范围的对像 
    public static List<MonsterPoolDT> f_GetRangEffectRole(RoleControl tRoleControl, MonsterPoolDT tBeAttackMonsterPoolDT, float fEffectRange, int iDestType,
        bool bGetDie, int iAttackTarget)
    {
        
        // Role version of the same selection. A missing target or target object returns null;
        // every other path returns a list, possibly empty.
        if (tBeAttackMonsterPoolDT == null || tBeAttackMonsterPoolDT.m_RoleObj == null )
        {
            return null;
        }
        List<MonsterPoolDT> tList = new List<MonsterPoolDT>();

        if (iDestType == MagicDT.const_Self)
        {
            // const_Self ignores range and target; the caster is added only while f_IsShowRole
            // reports true.
            if (tRoleControl.f_IsShowRole() == false)
            {
                return tList;
            }
            tList.Add(tRoleControl.f_Get_MonsterPoolDT());
        }
        else if (iDestType == MagicDT.const_Self_SingleFriend)
        {
            // Single-friend and single-enemy types act only on the given target. bGetDie flips the
            // filter: true keeps the target only while it is dieing, false only while it is not,
            // so the list holds zero or one entry.
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId == tBeAttackMonsterPoolDT.m_iUserId)
            {

                // m_RoleObj was checked on entry, so this lookup returns the target's controller.
                RoleControl tRoleControl1 = RoleTools.f_GetRoleControl(tBeAttackMonsterPoolDT);
                if(tRoleControl1.f_IsShowRole() == false)
                {
                    return tList;
                }
                if (bGetDie == true)
                {
                    if (tBeAttackMonsterPoolDT.m_State == PlayerState.dieing)
                    {
                        tList.Add(tBeAttackMonsterPoolDT);
                    }
                }
                else
                {
                    if (tBeAttackMonsterPoolDT.m_State != PlayerState.dieing)
                    {
                        tList.Add(tBeAttackMonsterPoolDT);
                    }
                }

            }
        }
        else if (iDestType == MagicDT.const_Self_SingleEnemy)
        {
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId != tBeAttackMonsterPoolDT.m_iUserId)
            {
                RoleControl tRoleControl1 = RoleTools.f_GetRoleControl(tBeAttackMonsterPoolDT);
                if (tRoleControl1.f_IsShowRole() == false)
                {
                    return tList;
                }
                if (bGetDie == true)
                {
                    if (tBeAttackMonsterPoolDT.m_State == PlayerState.dieing)
                    {
                        tList.Add(tBeAttackMonsterPoolDT);
                    }
                }
                else
                {
                    if (tBeAttackMonsterPoolDT.m_State != PlayerState.dieing)
                    {
                        tList.Add(tBeAttackMonsterPoolDT);
                    }
                }
            }
        }
        else if (iDestType == MagicDT.const_Self_AndFriend)
        {
            BattleTools.f_GetRangRoleForUserId(
                tRoleControl.transform.position,
                tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
                fEffectRange,
                ref tList, true, bGetDie, iAttackTarget, ConstCode.NUM_NULL);

        }
        else if (iDestType == MagicDT.const_Enemy)
        {
            BattleTools.f_GetRangRoleForUserId(
              tRoleControl.transform.position,
              tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
              fEffectRange,
              ref tList, false, bGetDie, iAttackTarget, ConstCode.NUM_NULL);
        }
        else if (iDestType == 6)
        {
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId == tBeAttackMonsterPoolDT.m_iUserId)
            {
                BattleTools.f_GetRangRoleForUserId(
                tBeAttackMonsterPoolDT.m_RoleObj.transform.position,
                tBeAttackMonsterPoolDT.m_iUserId,
                fEffectRange,
                ref tList, true, bGetDie, iAttackTarget, tBeAttackMonsterPoolDT.m_iId);
            }
        }
        else if (iDestType == MagicDT.const_Self_AndFriendSinge)
        {
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId == tBeAttackMonsterPoolDT.m_iUserId)
            {
                BattleTools.f_GetRangRoleForUserId(
                tBeAttackMonsterPoolDT.m_RoleObj.transform.position,
                tBeAttackMonsterPoolDT.m_iUserId,
                fEffectRange,
                ref tList, false, bGetDie, iAttackTarget, tBeAttackMonsterPoolDT.m_iId);
            }

        }
        else if (iDestType == MagicDT.const_OnlyEnemySinge)
        {
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId != tBeAttackMonsterPoolDT.m_iUserId)
            {
                BattleTools.f_GetRangRoleForUserId(
                tBeAttackMonsterPoolDT.m_RoleObj.transform.position,
                tBeAttackMonsterPoolDT.m_iUserId,
                fEffectRange,
                ref tList, false, bGetDie, iAttackTarget, tBeAttackMonsterPoolDT.m_iId);
            }
        }
        else if (iDestType == MagicDT.const_AnyoneSinge)
        {
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId != tBeAttackMonsterPoolDT.m_iUserId)
            {
                BattleTools.f_GetRangRoleForUserId(
                tBeAttackMonsterPoolDT.m_RoleObj.transform.position,
                tBeAttackMonsterPoolDT.m_iUserId,
                fEffectRange,
                ref tList, true, bGetDie, iAttackTarget, tBeAttackMonsterPoolDT.m_iId);
            }

        }
        else
        {
            // Unknown types assert with the caster's NPC id, the type and the range, then return
            // an empty list.
            MessageBox.ASSERT("Role 1技能类型与检测的类型不一至, NpdId;" + tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.Id + " 类型" +
                iDestType + "影响范围:" + fEffectRange);
        }


        return tList;
    }



    //--------------------------------------------------------------------------------
    // 获取范围的对像 
    public static List<MonsterPoolDT> f_GetRangEffectRole(RoleControl tRoleControl, Vector3 Pos, int iUserId, float fEffectRange, int iDestType,
        bool bGetDie, int iAttackTarget)
    {
        // Position-based overload used by area magics. The two WhithPos types centre the search on
        // Pos, while const_Self_AndFriend and const_Enemy centre on the caster; in every branch
        // the side comes from the caster's m_iUserId, not from the iUserId argument.
        List<MonsterPoolDT> tList = new List<MonsterPoolDT>();

        if (iDestType == MagicDT.const_Enemy_WhithPos)
        {
            BattleTools.f_GetRangRoleForUserId(
              Pos,
              tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
              fEffectRange,
              ref tList, false, bGetDie, iAttackTarget, ConstCode.NUM_NULL);
        }
        else if (iDestType == MagicDT.const_Self_AndFriend_WhithPos)
        {
            BattleTools.f_GetRangRoleForUserId(
              Pos,
              tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
              fEffectRange,
              ref tList, true, bGetDie, iAttackTarget, ConstCode.NUM_NULL);
        }
        else if (iDestType == MagicDT.const_Self)
        {
            // Unlike the target-based overload, const_Self here adds the caster without checking
            // f_IsShowRole.
            tList.Add(tRoleControl.f_Get_MonsterPoolDT());
        }
        else if (iDestType == MagicDT.const_Self_AndFriend)
        {
            BattleTools.f_GetRangRoleForUserId(
             tRoleControl.transform.position,
             tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
             fEffectRange,
             ref tList, true, bGetDie, iAttackTarget, ConstCode.NUM_NULL);
        }
        else if (iDestType == MagicDT.const_Enemy)
        {
            BattleTools.f_GetRangRoleForUserId(
             tRoleControl.transform.position,
             tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
             fEffectRange,
             ref tList, false, bGetDie, iAttackTarget, ConstCode.NUM_NULL);
        }
        else
        {
            // Any other type asserts and returns an empty list.
            MessageBox.ASSERT("2技能类型与检测的类型不一至(只处理10,11,4,5), 类型:" + iDestType + "影响范围:" + fEffectRange);
        }


        return tList;
    }
    //--------------------------------------------------------------------------------
    // 获取范围的对像 
    public static List<BuildInfor> f_GetRangEffectBuild(RoleControl tRoleControl, Vector3 Pos, int iUserId, float fEffectRange, int iDestType,
       bool bGetDie, int iAttackTarget)
    {
        // Building counterpart of the position overload; it handles only the two WhithPos types.
        List<BuildInfor> tList = new List<BuildInfor>();

        if (iDestType == MagicDT.const_Enemy_WhithPos)
        {
            BattleTools.f_GetRangBuildForUserId(
              Pos,
              tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
              fEffectRange,
              ref tList, false, bGetDie, iAttackTarget, ConstCode.NUM_NULL);
        }
        else if (iDestType == MagicDT.const_Self_AndFriend_WhithPos)
        {
            BattleTools.f_GetRangBuildForUserId(
              Pos,
              tRoleControl.f_Get_MonsterPoolDT().m_iUserId,
              fEffectRange,
              ref tList, true, bGetDie, iAttackTarget, ConstCode.NUM_NULL);

        }
        else
        {
            // const_Self returns the empty list without asserting; every other unhandled type
            // asserts first.
            if (iDestType != MagicDT.const_Self)
            {
                MessageBox.ASSERT("2技能类型与检测的类型不一至(只处理10，11), 类型:" + iDestType + "影响范围:" + fEffectRange);
            }
        }
        return tList;
    }

    //--------------------------------------------------------------------------------
    // 获取范围的对像 
    public static List<MonsterPoolDT> f_GetRangEffectRole(Vector3 Pos, int iUserId, float fEffectRange)
    {
        // Gathers roles within fEffectRange of Pos from four battle pools, with both flags false
        // and ConstCode.NUM_NULL as the last argument. Only the battle map is searched; on any
        // other map type the list comes back empty, and m_AttackFriendMonsterPool is not queried
        // on either map.
        List<MonsterPoolDT> tList = new List<MonsterPoolDT>();

        //------------------------------------------------------------------------
        if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.BATTLEMAP)
        {
            StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetRangRoleForUserId(
               Pos,
               iUserId,
               fEffectRange,
               ref tList, false, false, ConstCode.NUM_NULL);

            StaticValue.m_BattleDT.m_DefendHeroPool.f_GetRangRoleForUserId(
             Pos,
             iUserId,
             fEffectRange,
             ref tList, false, false, ConstCode.NUM_NULL);


            StaticValue.m_BattleDT.m_AttackHeroPool.f_GetRangRoleForUserId(
             Pos,
             iUserId,
             fEffectRange,
             ref tList, false, false, ConstCode.NUM_NULL);
            
            StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetRangRoleForUserId(
             Pos,
             iUserId,
             fEffectRange,
             ref tList, false, false, ConstCode.NUM_NULL);
           
           
        }
        else
        {

        }

        return tList;
    }

    public static void f_DoBuf(RoleControl tRoleControl, MonsterPoolDT tBeAttackMonsterPoolDT, MagicBallMain tMagicBallMain)
    {

        // Rolls whether a magic's buffs land and applies them to each target group. BuffOdds 0, or
        // a null or empty aBuff array, skips the roll entirely.
        MagicDT tMagicDT = tMagicBallMain.f_GetMagicDT();

        if (tMagicDT.BuffOdds == 0)
        {
            return;
        }


        if (tMagicDT.aBuff == null)
        {
            return;
        }

        if (tMagicDT.aBuff.Length == 0)
        {
            return;
        }

        bool bIsAdd = false;
        // BuffOdds 1 always applies; other values compare one roll in 0.01..1.00 against it. For
        // example, BuffOdds 0.3 applies on a roll of 0.25 and not on 0.31.
        if (tMagicDT.BuffOdds == 1)
        {
            bIsAdd = true;
        }
        else
        {
            float fRand = ccMath.f_GetRand(0.01f, 1.00f);
            if (fRand <= tMagicDT.BuffOdds)
            {
                bIsAdd = true;
            }
        }

        if (bIsAdd == true)
        {
            // Magics flagged m_bIsReBirth search for dying roles instead of living ones, through
            // the bGetDie flag.
            bool bGetDie = tMagicDT.m_bIsReBirth;
            // aTartget and aBuff are read with the same index, so buff i goes to every role in
            // target group i, and aBuff needs at least as many entries as aTartget. The single
            // roll above covers all groups.
            for (int i = 0; i < tMagicDT.aTartget.Length; i++)
            {
                int iTartget = tMagicDT.aTartget[i];
                List<MonsterPoolDT> tList = null;

                // Area magics gather around the magic's use position; other magics gather around
                // the struck role, which the area path passes as null, so that case yields a null
                // list and is skipped.
                if (tMagicBallMain.f_CheckIsRangAttackMagic() == true)
                {
                    tList = RoleTools.f_GetRangEffectRole(tRoleControl, tMagicBallMain.f_GetUsePos(),
                        tRoleControl.f_Get_MonsterPoolDT().m_iUserId, tMagicDT.fEffectRange, iTartget, bGetDie, tMagicDT.iAttackTarget);
                }
                else
                {
                    tList = RoleTools.f_GetRangEffectRole(tRoleControl, tBeAttackMonsterPoolDT,
                        tMagicDT.fEffectRange, iTartget, bGetDie, tMagicDT.iAttackTarget);
                }

                if (tList != null)
                {
                    foreach (MonsterPoolDT tMonster in tList)
                    {
                        tMonster.m_RoleBuff.f_AddBuf(tRoleControl, tMagicDT, tMagicDT.aBuff[i]);
                    }
                }
            }
        }
    }




    //--------------------------------------------------------------------------------
    public static void f_AddBuf50X40X(RoleControl tRoleControl, MonsterPoolDT tBeAttackMonsterPoolDT, MagicDT tMagicDT, BuffDT tBuffDT)
    {
        // Applies an aureole-style buff. A buff with no aureole on either side is added through
        // f_AddBufFor0 only when the role does not already carry a buff with that id, so repeat
        // casts do not stack it.
        if (tBuffDT.iAureoleShow_Other == 0 && tBuffDT.iAureoleShow_My == 0)
        {
            if (tBeAttackMonsterPoolDT.m_RoleBuff.f_CheckHaveThisBuf(tBuffDT.Id))
            {
                return;
            }
            tBeAttackMonsterPoolDT.m_RoleBuff.f_AddBufFor0(tRoleControl, tMagicDT, tBuffDT);
            return;
        }


        // The self-aureole path needs the caster to be the target and iAureoleShow_My to be
        // positive; values 500 to 598 pass, since the upper test is < 599. For example, 502 on the
        // caster calls f_AddBufFor50X with true, while 599 asserts.
        if (tRoleControl.f_Get_MonsterPoolDT().m_iId == tBeAttackMonsterPoolDT.m_iId && tBuffDT.iAureoleShow_My > 0)
        {
            if (tBuffDT.iAureoleShow_My >= 500 && tBuffDT.iAureoleShow_My < 599)
            {
                tBeAttackMonsterPoolDT.m_RoleBuff.f_AddBufFor50X(tRoleControl, tMagicDT, tBuffDT, true);
            }
            else
            {
                MessageBox.ASSERT("(501-506)自身光环类型错误 " + tBuffDT.iAureoleShow_My);
            }
        }
        else if (tBuffDT.iAureoleShow_Other > 0)
        {
            // Reached when the caster is not the target or iAureoleShow_My is 0; only 401 to 404
            // are accepted and passed with false. Another role that carries only a self aureole
            // gets nothing here.
            if (tBuffDT.iAureoleShow_Other == 401 ||
               tBuffDT.iAureoleShow_Other == 402 ||
               tBuffDT.iAureoleShow_Other == 403 ||
               tBuffDT.iAureoleShow_Other == 404)
            {
                tBeAttackMonsterPoolDT.m_RoleBuff.f_AddBufFor40X(tRoleControl, tMagicDT, tBuffDT, false);
            }
            else
            {
                MessageBox.ASSERT("受其它光环影响类型错误 " + tBuffDT.iAureoleShow_Other);
            }
        }
    }
    


    //--------------------------------------------------------------------------------
    // 召唤角色
    public static void f_SummonRole(RoleControl tRoleControl, int iNpcIndexScId, int iMonsterScId, int iNum, Vector3 Pos, int iUserId)
    {
        // Replaces the caster's summons with iNum new roles; f_KillSummonRole runs before any are
        // created.
        MonsterPoolDT tMonsterPoolDT = null;
        Vector3 BirthPos = Pos;
        tRoleControl.f_KillSummonRole();
        // In debug builds, a caster whose m_iNpcIndexId is 4 always summons 32 roles, whatever
        // iNum says.
        if (GloData.m_bDebug)
        {
            if (tRoleControl.f_Get_MonsterPoolDT().m_iNpcIndexId == 4)
            {
                iNum = 32;
            }
        }

        // An iNum of 0 or less creates nothing, but f_KillSummonRole has already run.
        for (int i = 0; i < iNum; i++)
        {
            // Every summon starts from the same Pos; the y copy leaves it unchanged.
            BirthPos = Pos;
            BirthPos.y = Pos.y;

            // On the player map, summons go into the defend NPC pool through f_CreateMonster with
            // build id 0 and are not passed to f_SaveSummonRole.
            if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP)
            {
                tMonsterPoolDT = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_CreateMonster(0, iNpcIndexScId, iMonsterScId,
                    iUserId, 0); ;
            }
            else if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.BATTLEMAP)
            {
                int iRandId = 0;
                // Battle-map summons take the id of the random path nearest the caster, or path id
                // 0 when none is found.
                stRandPath tstRandPath = StaticValue.m_CurMapMain.f_GetNearRandPath(tRoleControl.transform.position);
                if (tstRandPath != null)
                {
                    iRandId = tstRandPath.m_iId;
                }
                // The caster's AI type decides the pool: DEFEND casters add to the defend NPC
                // pool, every other type to the attack monster pool, and each summon gets the
                // caster's AI type.
                if (tRoleControl.f_Get_MonsterPoolDT().m_AI_Type == EM_AI_TYPE.DEFEND)
                {
                    tMonsterPoolDT = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_CreateRole(0, BirthPos, iNpcIndexScId, iMonsterScId,
                        iUserId, tRoleControl.f_Get_MonsterPoolDT().m_AI_Type, false, iRandId, iUserId); 
                }
                else
                {
                    tMonsterPoolDT = StaticValue.m_BattleDT.m_AttackMonsterPool.f_CreateRole(0, BirthPos, iNpcIndexScId, iMonsterScId, 
                        iUserId, tRoleControl.f_Get_MonsterPoolDT().m_AI_Type, false, iRandId, iUserId);
                    // Only attack-side summons get f_SetHaveLive(0); defend-side ones keep the
                    // value set during creation.
                    RoleTools.f_GetRoleControl(tMonsterPoolDT).f_SetHaveLive(0);
                }
                // Each battle-map summon is recorded on the caster, then m_bRandPos is cleared on
                // its controller.
                tRoleControl.f_SaveSummonRole(tMonsterPoolDT);
                RoleTools.f_GetRoleControl(tMonsterPoolDT).m_bRandPos = false;
            }

        }
    }


    //--------------------------------------------------------------------------------
    //计算技能伤害
    public static void f_CalcMagicAttackDamage(RoleControl tRoleControl, MagicBallMain tMagicBallMain,int iMagciAttackTime = ConstCode.NUM_NULL)
    {
        // Entry point for a magic's effect. An iMagciAttackTime of ConstCode.NUM_NULL means the
        // whole cast; any other value selects one PointDamage entry. Area magics always take the
        // area path, summon magics take it only for the whole cast, and everything else uses the
        // single-target path.
        if (tMagicBallMain.f_CheckIsRangAttackMagic() == true)
        {
            CalcMagicAttackDamage_2(tRoleControl, tMagicBallMain, iMagciAttackTime);
        }
        else if (tMagicBallMain.f_CheckIsSunmmon() && iMagciAttackTime == ConstCode.NUM_NULL)
        {
            CalcMagicAttackDamage_2(tRoleControl, tMagicBallMain, iMagciAttackTime);
            // Summon magics use CastingType1 as the NPC index id and CastingType2 as the count.
            int iSummonIndexScId = tMagicBallMain.f_GetMagicDT().CastingType1;
            NpcIndexDT tNpcIndexDT = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(iSummonIndexScId);
            int iNum = tMagicBallMain.f_GetMagicDT().CastingType2;
            // Summon level starts at the index row's StartLvIndex, rises with the caster's basicLV
            // and is capped at EndLvIndex. For example, StartLvIndex 100 and basicLV 5 give 104,
            // which becomes 103 when EndLvIndex is 103.
            int iLv = tNpcIndexDT.StartLvIndex + tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.basicLV - 1;
            Vector3 BirthPos = new Vector3(tRoleControl.transform.position.x, ConstCode.MONSTER_Y, tRoleControl.transform.position.z);
            if (iLv > tNpcIndexDT.EndLvIndex)
            {
                iLv = tNpcIndexDT.EndLvIndex;
            }

            // The capped level goes in as f_SummonRole's iMonsterScId, and the summons appear at
            // the magic's use position rather than at the caster.
            RoleTools.f_SummonRole(tRoleControl, iSummonIndexScId, iLv, iNum, tMagicBallMain.f_GetUsePos(),
                tRoleControl.f_Get_MonsterPoolDT().m_iUserId);

       
        }
            
        else
        {
            CalcMagicAttackDamage_1(tRoleControl, tMagicBallMain, iMagciAttackTime);
        }
    }

    //--------------------------------------------------------------------------------
    //计算技能伤害
    public static void f_CalcMagicAttackDamage_Time(RoleControl tRoleControl, MagicBallMain tMagicBallMain, int iMagciAttackTime)
    {
        // Same routing with an explicit point index, so a summon magic reaching here with a real
        // index goes to CalcMagicAttackDamage_1 instead of summoning.
        f_CalcMagicAttackDamage(tRoleControl, tMagicBallMain, iMagciAttackTime);
    }
    //--------------------------------------------------------------------------------
    //计算技能伤害(区域类型算法)
    static void CalcMagicAttackDamage_2(RoleControl tRoleControl, MagicBallMain tMagicBallMain , int iMagciAttackTime = ConstCode.NUM_NULL)
    {
        // Area damage. For the whole cast it first rolls buffs, then walks every SpellDamage
        // entry; for a timed point it walks PointDamage and keeps only index iMagciAttackTime.
        // Each entry is a ;-separated string: field 0 is the target type for the range query,
        // field 1 the op type, and field 2 the attack spec passed to f_GetFPAttack.
        MagicDT tMagicDT = tMagicBallMain.f_GetMagicDT();
        int iOpType = tMagicBallMain.m_iOpType;
        int iMagicAttackNum = tMagicBallMain.m_iMagicAttackNum;
        string[] SpellDamageArray = null;

        int iOpType_1;
        string[] SpellDamageScArray;

        List<MonsterPoolDT> tList = null;
       

        if (iMagciAttackTime == ConstCode.NUM_NULL)
        {
            RoleTools.f_DoBuf(tRoleControl, null, tMagicBallMain);
            SpellDamageScArray = tMagicDT.SpellDamage;
        }
        else
        {
            if (iMagciAttackTime > tMagicDT.PointDamage.Length)
            {
                MessageBox.ASSERT("技能单次伤害错误" + tMagicBallMain.f_GetMagicDT().Id + " >> " + iMagciAttackTime);
            }
            SpellDamageScArray = tMagicDT.PointDamage;

        }

        


        // Empty entries are skipped. For example, three PointDamage entries with iMagciAttackTime
        // 1 process only the middle one, and nothing at all if it is empty.
        for (int i = 0; i < SpellDamageScArray.Length; i++)
        {
            if (SpellDamageScArray[i] == string.Empty)
            {
                continue;
            }

            if (iMagciAttackTime != ConstCode.NUM_NULL)
            {
                if (i != iMagciAttackTime)
                {
                    continue;
                }
            }


            SpellDamageArray = ccMath.f_String2ArrayString(SpellDamageScArray[i], ";");

            if (SpellDamageArray.Length < 3)
            {
                MessageBox.ASSERT("技能" + tMagicDT.Id + "脚本SpellDamage错误：" + SpellDamageScArray[i]);
            }

            iOpType_1 = ccMath.atoi(SpellDamageArray[0]);
            iOpType = ccMath.atoi(SpellDamageArray[1]);
            // Op type 0 forces the attack number to 0 without reading field 2.
            if (iOpType == 0)
            {
                iMagicAttackNum = 0;
            }
            else
            {
                iMagicAttackNum = RolePropertyTools.f_GetFPAttack(tRoleControl, SpellDamageArray[2]);
            }
            
            // Targets are gathered around the use position with bGetDie false and iAttackTarget 0,
            // so dying roles are never hit and the magic's own iAttackTarget is not applied here.
            tList = RoleTools.f_GetRangEffectRole(tRoleControl, tMagicBallMain.f_GetUsePos(), 
                tRoleControl.f_Get_MonsterPoolDT().m_iUserId, tMagicDT.fEffectRange, iOpType_1, false, 0);

            foreach (MonsterPoolDT tTempMonsterPoolDT in tList)
            {
                RoleTools.DispCalcMagicAttackDamage_Role(tRoleControl, tTempMonsterPoolDT, iOpType, iMagicAttackNum,
                    tMagicDT, iMagciAttackTime);
            }

            // Buildings in the same range get the same op type and number, but only the WhithPos
            // types return buildings; other target types give no buildings, and all of them except
            // const_Self also assert there.
            List<BuildInfor> tListBuild = RoleTools.f_GetRangEffectBuild(tRoleControl, tMagicBallMain.f_GetUsePos(),
                 tRoleControl.f_Get_MonsterPoolDT().m_iUserId, tMagicDT.fEffectRange, iOpType_1, false, 0);

                           
            foreach (BuildInfor tTempBuildInfor in tListBuild)
            {
                 RoleTools.DispCalcMagicAttackDamage_Build(tRoleControl, tTempBuildInfor, iOpType, iMagicAttackNum,
                    tMagicDT, iMagciAttackTime);
            }
        }

    }
    //--------------------------------------------------------------------------------
    //计算技能伤害(普通算法)
    static void CalcMagicAttackDamage_1(RoleControl tRoleControl, MagicBallMain tMagicBallMain, int iMagciAttackTime = ConstCode.NUM_NULL)
    {
        // Single-target damage against the role and building stored on the magic ball; either may
        // be null, and the Disp methods return early for a missing target.
        MonsterPoolDT tBeAttackRole = tMagicBallMain.f_GetBeAttackRole();
        BuildInfor tBeAttackBuild = tMagicBallMain.f_GetBeAttackBuild();
        MagicDT tMagicDT = tMagicBallMain.f_GetMagicDT();

        int iOpType             =  tMagicBallMain.m_iOpType;
        int iMagicAttackNum     = tMagicBallMain.m_iMagicAttackNum;

        // Whole-cast hits roll buffs first, then use the ball's precomputed op type and attack
        // number; nothing is dealt when that number is 0 or less, though the buffs may already
        // have landed.
        if (iMagciAttackTime == ConstCode.NUM_NULL)
        {
            RoleTools.f_DoBuf(tRoleControl, tMagicBallMain.f_GetBeAttackRole(), tMagicBallMain);
            if (iMagicAttackNum > 0)
            {
                RoleTools.DispCalcMagicAttackDamage_Role(tRoleControl, tBeAttackRole, iOpType, iMagicAttackNum, tMagicDT, iMagciAttackTime);
                RoleTools.DispCalcMagicAttackDamage_Build(tRoleControl, tBeAttackBuild, iOpType, iMagicAttackNum, tMagicDT, iMagciAttackTime);
            }
        }
        else
        {
            if (iMagciAttackTime > tMagicDT.PointDamage.Length)
            {
                MessageBox.ASSERT("技能单次伤害错误" + tMagicBallMain.f_GetMagicDT().Id + " >> " + iMagciAttackTime);
            }

            string[] SpellDamageArray = null;

            // Per-point hits parse PointDamage the same way as the area path, but the targets come
            // from the ball, not from field 0.
            for (int i = 0; i < tMagicDT.PointDamage.Length; i++)
            {
                if (tMagicDT.PointDamage[i] == string.Empty)
                {
                    continue;
                }

                if (iMagciAttackTime != ConstCode.NUM_NULL)
                {
                    if (i != iMagciAttackTime)
                    {
                        continue;
                    }
                }
                SpellDamageArray = ccMath.f_String2ArrayString(tMagicDT.PointDamage[i], ";");
                if (SpellDamageArray.Length < 3)
                {
                    MessageBox.ASSERT("技能" + tMagicDT.Id + "脚本SpellDamage错误：" + tMagicDT.PointDamage[i]);
                }

                int iOpType_1 = ccMath.atoi(SpellDamageArray[0]);
                iOpType = ccMath.atoi(SpellDamageArray[1]);

                // An attack number of 0, whether from op type 0 or from f_GetFPAttack, skips both
                // targets for this point.
                if (iOpType == 0)
                {
                    iMagicAttackNum = 0;
                }
                else
                {
                    iMagicAttackNum = RolePropertyTools.f_GetFPAttack(tRoleControl, SpellDamageArray[2]);
                }
                
                 if (iMagicAttackNum > 0)
                {
                    RoleTools.DispCalcMagicAttackDamage_Role(tRoleControl, tBeAttackRole, iOpType, iMagicAttackNum, tMagicDT, iMagciAttackTime);
                    RoleTools.DispCalcMagicAttackDamage_Build(tRoleControl, tBeAttackBuild, iOpType, iMagicAttackNum, tMagicDT, iMagciAttackTime);
                }
            }


            
        }
    }


    //--------------------------------------------------------------------------------
    //NPC被击中
    static void DispCalcMagicAttackDamage_Role(RoleControl tRoleControl, MonsterPoolDT tBeAttackMonsterPoolDT, int iOpType, int iMagicAttackNum,
        MagicDT tMagicDT, int iMagciAttackTime = ConstCode.NUM_NULL)
    {
        // Applies one op to one role. Null or dead targets, as judged by f_CheckNpcIsDie, are
        // ignored, and op types other than AddHp and SpendHp do nothing.
        if (tBeAttackMonsterPoolDT == null)
        {
            return;
        }
        //死掉了
        if (RoleTools.f_CheckNpcIsDie(tBeAttackMonsterPoolDT) == true)
        {
            return;
        }

        int iFinalAttackNum = 0;



        // Healing: the caster's attack number is scaled by its f_GetHealthNum factor and truncated
        // to int before f_AddBlood. For example, an attack number of 120 with factor 1.25 heals
        // 150.
        if (iOpType == MagicDT.const_OpType_AddHp)
        {
            if (tBeAttackMonsterPoolDT.m_RoleObj == null)
            {
                return;
            }

            RoleControl tBeAttackRoleControl = tBeAttackMonsterPoolDT.m_RoleObj.GetComponent<RoleControl>();
            // The caster's FP feeds both healing and damage through f_GetAttackNum.
            int iRoleFp = RolePropertyTools.f_GetFP(tRoleControl.f_Get_MonsterPoolDT());

            float fFBBaseNum = RolePropertyTools.f_GetAttackNum(tRoleControl, iMagicAttackNum, iRoleFp);
            fFBBaseNum = fFBBaseNum * RolePropertyTools.f_GetHealthNum(tRoleControl);
            tBeAttackRoleControl.f_AddBlood((int)fFBBaseNum, true);

        }
        else if (iOpType == MagicDT.const_OpType_SpendHp)
        {
            // Invincibility on the hero extension blocks damage before anything is computed, so
            // m_HeroExtendDataDT must be set on every role this path can strike.
            if (tBeAttackMonsterPoolDT.m_HeroExtendDataDT.m_bInvincible == true)
            {
                return;
            }
            //死掉了
            if (tBeAttackMonsterPoolDT.m_RoleObj == null)
            {
                return;
            }

            int iCrit = 0;

            RoleControl tBeAttackRoleControl = tBeAttackMonsterPoolDT.m_RoleObj.GetComponent<RoleControl>();
            int iRoleFp = RolePropertyTools.f_GetFP(tRoleControl.f_Get_MonsterPoolDT());
            // The target's FP is used only for its flat and element defence below.
            int iBeAttackRoleFp = RolePropertyTools.f_GetFP(tBeAttackMonsterPoolDT);

            // Damage is base times multiplier, element factor, attack level and defend level, plus
            // the extended bonus, minus flat and element defence, all times a 0.95..1.05 roll. For
            // example, 100 × 1.5 × 1.2 × 1 × 1 + 10 − 20 − 5 = 165, which becomes 156 to 173 after
            // the roll and truncation.
            int iFBBaseNum = RolePropertyTools.f_GetAttackNum(tRoleControl, iMagicAttackNum, iRoleFp);
            iFBBaseNum += tRoleControl.m_iTestFB;
            // f_GetMultipleNum can set iCrit through the ref argument; that value is later sent as
            // the attack type of the hit.
            float fFBMultiple = RolePropertyTools.f_GetMultipleNum(tRoleControl, ref iCrit);
            // The element factor compares the magic's Property with the target NPC row's
            // iProperty.
            float fFBProperty = glo_Main.GetInstance().m_SC_Pool.m_PropertySC.f_GetMagic2RoleProperty(
                tMagicDT.Property, tBeAttackMonsterPoolDT.m_GameNpcDT.iProperty);
            int iRoleProperty = RolePropertyTools.f_GetRoleProperty(tBeAttackMonsterPoolDT);
            float fFBExtendTopNum = RolePropertyTools.f_GetExtendAttackNum(tRoleControl, iRoleFp, tMagicDT.Property, iRoleProperty);
            float fFBAttackLevel = RolePropertyTools.f_GetAttackLevelNum(tRoleControl);
            float fFBDefendLevel = RolePropertyTools.f_GetDefendLevelNum(tBeAttackMonsterPoolDT);
            float fFBDefend = RolePropertyTools.f_GetDefend(tBeAttackMonsterPoolDT, iBeAttackRoleFp);
            float fFBPropertyDefend = RolePropertyTools.f_GetPropertyDefend(tBeAttackMonsterPoolDT, iBeAttackRoleFp, tMagicDT.Property);

            float fFBRand = ccMath.f_GetRand(0.95f, 1.05f);

            iFinalAttackNum = (int)((iFBBaseNum * fFBMultiple * fFBProperty * fFBAttackLevel * fFBDefendLevel + fFBExtendTopNum - fFBDefend - fFBPropertyDefend) * fFBRand);

            // Negative results clamp to 0, and f_RoleLostBlood later raises that to 1, so a hit
            // always removes at least 1 HP. The _33 life gain is requested only when the result is
            // not negative.
            if (iFinalAttackNum < 0)
            {
                iFinalAttackNum = 0;
            }
            else
            {
                int iHp = tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_GetKillRoleAwardHP_33(iFinalAttackNum);
                if (iHp > 0)
                {
                    tRoleControl.f_AddBlood(iHp, true);
                }
            }




            iFinalAttackNum += tRoleControl.m_iTestFB;

            // Timed point hits add 2 to the attack type sent with the damage.
            if (iMagciAttackTime != ConstCode.NUM_NULL)
            {
                iCrit += 2;
            }

            RoleTools.f_RoleLostBlood(tRoleControl, tBeAttackRoleControl, iFinalAttackNum, iCrit, true);

            // Reflection runs after the hit lands: if the target's buffs return a positive value,
            // the target deals that much back to the caster with attack type 0 and rewards
            // enabled.
            int iLevel = tBeAttackMonsterPoolDT.m_RoleBuff.f_GetAttackRebound(iFinalAttackNum);
            if (iLevel > 0)
            {
                RoleTools.f_RoleLostBlood(tBeAttackRoleControl, tRoleControl, iLevel, 0);
            }

        }
    }

    //-----------------------------------------------------------------------------------
    // 建筑
    static void DispCalcMagicAttackDamage_Build(RoleControl tRoleControl, BuildInfor tBeBuildInfor, int iOpType, int iMagicAttackNum,
        MagicDT tMagicDT, int iMagciAttackTime = ConstCode.NUM_NULL)
    {
        // Building version of the damage formula. Dead or missing buildings, invincible buildings
        // and any op other than SpendHp take nothing.
        int iFinalAttackNum = 0;


        if (tBeBuildInfor != null)
        {
            if (RoleTools.f_CheckBuildIsDie(tBeBuildInfor) == true)
            {
                return;
            }

            if (iOpType == MagicDT.const_OpType_SpendHp)
            {
                if (tBeBuildInfor.m_bInvincible == true)
                {
                }
                else
                {
                    int iCrit = 0;


                    int iFBBaseNum = RolePropertyTools.f_GetAttackNum(tRoleControl, iMagicAttackNum,
                        RolePropertyTools.f_GetFP(tRoleControl.f_Get_MonsterPoolDT()));
                    iFBBaseNum += tRoleControl.m_iTestFB;
                    float fFBMultiple = RolePropertyTools.f_GetMultipleNum(tRoleControl, ref iCrit);
                    // Buildings use element 0 and fixed defence terms: defend level 1, flat
                    // defence 1 and element defence 0. For example, base 100, multiplier 1,
                    // element factor 1, attack level 1 and bonus 0 give (100 − 1) times the roll,
                    // so 94 to 103.
                    float fFBProperty = glo_Main.GetInstance().m_SC_Pool.m_PropertySC.f_GetMagic2RoleProperty(tMagicDT.Property, 0);
                    int iRoleProperty = 0;
                    float fFBExtendTopNum = RolePropertyTools.f_GetExtendAttackNum(tRoleControl, RolePropertyTools.f_GetFP(tRoleControl.f_Get_MonsterPoolDT()), tMagicDT.Property, iRoleProperty);
                    float fFBAttackLevel = RolePropertyTools.f_GetAttackLevelNum(tRoleControl);
                    float fFBDefendLevel = 1;
                    
                    float fFBDefend = 1;
                    float fFBPropertyDefend = 0.0f;
                    float fFBRand = ccMath.f_GetRand(0.95f, 1.05f);

                    iFinalAttackNum = (int)((iFBBaseNum * fFBMultiple * fFBProperty * fFBAttackLevel * fFBDefendLevel + fFBExtendTopNum - fFBDefend - fFBPropertyDefend) * fFBRand);

                    if (iFinalAttackNum < 0)
                    {
                        iFinalAttackNum = 0;
                    }

                    iFinalAttackNum += tRoleControl.m_iTestFB;

                    if (iMagciAttackTime != ConstCode.NUM_NULL)
                    {
                        iCrit += 2;
                    }

                    // The building's m_hBuild receives the damage through the same f_RoleLostBlood
                    // path as roles, with rewards enabled.
                    RoleTools.f_RoleLostBlood(tRoleControl, tBeBuildInfor.m_hBuild, iFinalAttackNum, iCrit);
                }
            }
            else
            {

            }
        }

    }

    //-----------------------------------------------------------------------------------
    // Npc 被攻击掉血
    public static void f_RoleLostBlood(RoleControl tRoleControl, MonoPauseRun BeAttackRoleControl, int iFinalAttackNum, int iAttackType = 0,
        bool bAwardHP = true)
    {
        // Deals the final damage and pays the attacker's buff rewards. Any amount of 0 or less
        // becomes 1. The _25 life gain is computed from that damage and paid before the hit, and
        // only when bAwardHP is true.
        if (iFinalAttackNum <= 0)
        {
            iFinalAttackNum = 1;
        }


        int iHp = tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_GetKillRoleAwardHP_25(iFinalAttackNum);
        if (bAwardHP && iHp > 0)
        {
            tRoleControl.f_AddBlood(iHp, true);
        }


        // f_LostBlood receives the attacker's id; when it returns true, the attacker also gets the
        // _38 reward computed from its own max HP, and f_KillMonster2Attack is called for it.
        if (BeAttackRoleControl.f_LostBlood(iFinalAttackNum, iAttackType, tRoleControl.f_Get_MonsterPoolDT().m_iId))
        {
            iHp = tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_GetKillRoleAwardHP_38(RolePropertyTools.f_GetMaxHP(tRoleControl.f_Get_MonsterPoolDT()));
            if (bAwardHP && iHp > 0)
            {
                tRoleControl.f_AddBlood(iHp, true);
            }
            RoleTools.f_KillMonster2Attack(tRoleControl.f_Get_MonsterPoolDT());
        }
    }


    //-----------------------------------------------------------------------------------
    // Npc 计算buff攻击伤害
    public static void f_CalcRealTimeBuf(RoleControl tRoleControl, BuffDT tBuffDT)
    {
        //loop command 攻击伤害技能	攻击方式;命中率;攻击伤害类型1;基础值;攻击百分比加成;法宝加成系数;攻击系数;
        int iFB = tBuffDT.m_iAttackFP;

        // Only RemoveHP4Hp commands act here: each adds its strData1 value to the role's HP limit
        // and then calls f_UpdateBlood. All other command ids are ignored.
        foreach (BuffHarmDT tBuffHarmDT in tBuffDT.m_aBuffHarmDT)
        {
            switch (tBuffHarmDT.Id)
            {
              
                case BuffHarmDT.const_HarmType_RemoveHP4Hp:  //40X时减少最大Hp
                    {
                        float fValue = ccMath.atof(tBuffHarmDT.strData1);
                        RolePropertyTools.f_AddHP_Limit(tRoleControl.f_Get_MonsterPoolDT(), fValue);
                        tRoleControl.f_UpdateBlood();
                    }
                    break;
            }
        }
    }

    //-----------------------------------------------------------------------------------
    // Npc 计算buff攻击伤害
    public static bool f_CalcBufAttackDamage(RoleControl tRoleControl, BuffDT tBuffDT)
    {
        // Runs every command of a buff on the role and reports true if at least one was handled;
        // later commands still run after one succeeds. The buff's element comes from its magic, or
        // is 0 when the buff has none.
        bool bRet = false;
        //loop command 攻击伤害技能	攻击方式;命中率;攻击伤害类型1;基础值;攻击百分比加成;法宝加成系数;攻击系数;
        int iFB = tBuffDT.m_iAttackFP;

        foreach (BuffHarmDT tBuffHarmDT in tBuffDT.m_aBuffHarmDT)
        {
            int iBufPropertyType = 0;
            if (tBuffDT.m_MagicDT != null)
            {
                iBufPropertyType = tBuffDT.m_MagicDT.Property;
            }
           
           
                if (DoBufCommand(tRoleControl, iFB, iBufPropertyType, tBuffHarmDT, tBuffDT) == true)
                {
                    bRet = true;
                }
            
            
        }
        return bRet;
    }


    static bool DoBufCommand(RoleControl tRoleControl, int iFB, int iBufProperty, BuffHarmDT tBuffHarmDT, BuffDT tBuffDT)
    {
        // Applies one buff command to the role that carries it. Commands that change a stored
        // modifier set bUse, so later calls skip them; damage, heals, locks and ghost mode leave
        // it clear and run again on each call. Unknown ids return false.
        int iOpType = 0;

        // An already applied one-shot command counts as handled without reapplying its change.
        if (tBuffHarmDT.bUse)
        {
            return true;
        }



        switch (tBuffHarmDT.Id)
        {
            // The FP-based value from strData2 is passed in f_DoRoleBeBufAttack's attack-number
            // position, and the parsed strData1 in its element position.
            case BuffHarmDT.const_HarmType_AttackHp:  //伤害
                {
                    int iAttackNum = ccMath.atoi(tBuffHarmDT.strData1);
                    int iOpTypeRestore = RolePropertyTools.f_CalcFP(tBuffHarmDT.strData2, iFB);  // 固定值
                    //开始攻击
                    iOpType = MagicDT.const_OpType_SpendHp;
                    RoleTools.f_DoRoleBeBufAttack(tRoleControl, iOpType, iFB, iOpTypeRestore, iAttackNum);
                }
                break;

          
               
            // Deals a fraction of the role's max HP on each run and credits the command's own
            // m_RoleControl as attacker. For example, max HP 2000 with strData1 0.05 deals 100.
            case BuffHarmDT.const_HarmType_OpTypeDou:  //属性伤害Hp( 策划别名):持续减掉最大HP的百分
                {
                    float fValue = ccMath.atof(tBuffHarmDT.strData1);

                    //开始攻击
                    int iNowOp = (int)(RolePropertyTools.f_GetMaxHP(tRoleControl.f_Get_MonsterPoolDT()) * fValue);
                    RoleControl tBeAttackRoleControl = tRoleControl.f_Get_MonsterPoolDT().m_RoleObj.GetComponent<RoleControl>();
                    RoleTools.f_RoleLostBlood(tBuffHarmDT.m_RoleControl, tBeAttackRoleControl, iNowOp);

                }
                break;

            // Heals by the FP formula in strData1 times the role's health factor, with no defence
            // involved.
            case BuffHarmDT.const_HarmType_AttackFP:  //属性伤害Hp( 策划别名):回复BUFF(造成)攻击者FP的XX%数值的HP
                {
                    float iAttackNum = RolePropertyTools.f_CalcFP(tBuffHarmDT.strData1, iFB);

                    RoleControl tBeAttackRoleControl = tRoleControl.f_Get_MonsterPoolDT().m_RoleObj.GetComponent<RoleControl>();
                    //开始攻击
                    iAttackNum = iAttackNum * RolePropertyTools.f_GetHealthNum(tRoleControl);
                    tRoleControl.f_AddBlood((int)iAttackNum, true);
                }
                break;

            // Heals a fraction of max HP; the product is truncated before the health factor is
            // applied. For example, max HP 1000, strData1 0.1 and factor 1.5 heal 150.
            case BuffHarmDT.const_HarmType_OpTypeDouHp:  //回复BUFF(造成)XX%数值的最大HP
                {
                    float fValue = ccMath.atof(tBuffHarmDT.strData1);

                    //开始攻击
                    float fOpType = (int)(RolePropertyTools.f_GetMaxHP(tRoleControl.f_Get_MonsterPoolDT()) * fValue);
                    RoleControl tBeAttackRoleControl = tRoleControl.f_Get_MonsterPoolDT().m_RoleObj.GetComponent<RoleControl>();
                    fOpType = fOpType * RolePropertyTools.f_GetHealthNum(tRoleControl);
                    tRoleControl.f_AddBlood((int)fOpType, true);
                }
                break;

            // Heals a fraction of the recovery stat, truncated, then scaled by the health factor.
            case BuffHarmDT.const_HarmType_Recover:  //回复BUFf(造成)XX%恢复力 
                {
                    float fValue = ccMath.atof(tBuffHarmDT.strData1);

                    //开始攻击
                    float fOpType = (int)(RolePropertyTools.f_GetRecover(tRoleControl.f_Get_MonsterPoolDT()) * fValue);
                    RoleControl tBeAttackRoleControl = tRoleControl.f_Get_MonsterPoolDT().m_RoleObj.GetComponent<RoleControl>();

                    fOpType = fOpType * RolePropertyTools.f_GetHealthNum(tRoleControl);
                    tRoleControl.f_AddBlood((int)fOpType, true);
                }
                break;

           

            // Changes extend move speed once. fValue becomes 1 minus strData1; below 1 the change
            // is negative, otherwise positive, and either way it is scaled by base move speed. For
            // example, with base speed 5, strData1 0.3 gives −3.5, 0 gives +5 and −0.5 gives +7.5.
            case BuffHarmDT.const_HarmType_XX_MoveSpeed:  //移动速度修改为X XM/Sec
                {
                    tBuffHarmDT.bUse = true;
                    float fValue = ccMath.atof(tBuffHarmDT.strData1);
                    float Temp1 = 0;
                    fValue = 1 - fValue; 

                    if (fValue < 1)
                    {
                        Temp1 = -1 * fValue * RolePropertyTools.f_GetBaseMoveSpeed(tRoleControl.f_Get_MonsterPoolDT());
                    }
                    else
                    {
                        Temp1 =  fValue * RolePropertyTools.f_GetBaseMoveSpeed(tRoleControl.f_Get_MonsterPoolDT());
                    }
                   

                    RolePropertyTools.f_ChangeExtendMoveSpeed(tRoleControl.f_Get_MonsterPoolDT(), Temp1);
                }
                break;

            // Stop and the casting locks below are set on every run and are released only by
            // f_RemoveBufCommand.
            case BuffHarmDT.const_HarmType_NoMove: //停止移动
                {
                    RolePropertyTools.f_SetStop(tRoleControl.f_Get_MonsterPoolDT());
                }
                break;

           

            // Adds the strData1 integer to extend move speed once; removal subtracts the same
            // amount.
            case BuffHarmDT.const_HarmType_XX_MoveSpeedPoint: //移动速度数值
                {
                    tBuffHarmDT.bUse = true;
                    int Temp1 = ccMath.atoi(tBuffHarmDT.strData1);

                    RolePropertyTools.f_ChangeExtendMoveSpeed(tRoleControl.f_Get_MonsterPoolDT(), Temp1);
                }
                break;

           
          
            // Adds strData1 to the recovery stat once; removal subtracts it.
            case BuffHarmDT.const_HarmType_Health: //恢复力
                {
                    tBuffHarmDT.bUse = true;
                    float Temp1 = ccMath.atof(tBuffHarmDT.strData1);

                    RolePropertyTools.f_ChangeBeHealth(tRoleControl.f_Get_MonsterPoolDT(), Temp1);

                }
                break;
            // Heal equals the FP formula times the role's own recovery stat times its health
            // factor.
            case BuffHarmDT.const_HarmType_IncureHpByHealth: //治疗: 增加的HP = 自身的恢复力基础值 X 技能/BUFF 系数 X 施术者的恢复力系数

                {
                    float iAttackNum = RolePropertyTools.f_CalcFP(tBuffHarmDT.strData1, iFB);
                    iAttackNum = iAttackNum * RolePropertyTools.f_GetBeHealth(tRoleControl.f_Get_MonsterPoolDT());

                    RoleControl tBeAttackRoleControl = tRoleControl.f_Get_MonsterPoolDT().m_RoleObj.GetComponent<RoleControl>();
                    //开始攻击
                    iAttackNum = iAttackNum * RolePropertyTools.f_GetHealthNum(tRoleControl);
                    tRoleControl.f_AddBlood((int)iAttackNum, true);
                }
                break;
            // Heal equals max HP times strData1 times the role's own recovery stat times its
            // health factor; unlike the cases above, nothing is truncated before the final cast.
            case BuffHarmDT.const_HarmType_IncureHpByHealth_Base: 
                {
                    float fValue = ccMath.atof(tBuffHarmDT.strData1);

                    //开始攻击
                    float fOpType = RolePropertyTools.f_GetMaxHP(tRoleControl.f_Get_MonsterPoolDT()) * fValue;
                    fOpType = fOpType * RolePropertyTools.f_GetBeHealth(tRoleControl.f_Get_MonsterPoolDT());
                    RoleControl tBeAttackRoleControl = tRoleControl.f_Get_MonsterPoolDT().m_RoleObj.GetComponent<RoleControl>();
                    fOpType = fOpType * RolePropertyTools.f_GetHealthNum(tRoleControl);
                    tRoleControl.f_AddBlood((int)fOpType, true);
                }
                break;

            // Locks casting on every run; removal unlocks it.
            case BuffHarmDT.const_HarmType_NoMagic: //禁止施放技能
                {
                    RolePropertyTools.f_SetLock(tRoleControl.f_Get_MonsterPoolDT());
                }
                break;

            // Rebirth acts only on a dead role and returns false for a living one. A failed
            // strData2 roll leaves bUse set, so later calls return true without another try; a
            // successful roll revives the role and clears bUse so the command can fire again.
            case BuffHarmDT.const_HarmType_RebornNowLive: //重生
                {
                    if ( RoleTools.f_CheckNpcIsDie(tRoleControl.f_Get_MonsterPoolDT()) == false)
                    {
                        return false;
                    }

                    tBuffHarmDT.bUse = true;
                    float fOdds = ccMath.atof(tBuffHarmDT.strData2);
                    float fRand = ccMath.f_GetRand(0.01f, 1.00f);
                    if (fRand <= fOdds)
                    {
                        float fValue = ccMath.atof(tBuffHarmDT.strData1);
                        int iNowLive = 0;
                        // A strData1 below 1 is a fraction of max HP, otherwise an absolute HP
                        // value. For example, max HP 1000 with 0.3 revives at 300, while 250
                        // revives at 250.
                        if (fValue < 1)
                        {
                            iNowLive = (int)(RolePropertyTools.f_GetMaxHP(tRoleControl.f_Get_MonsterPoolDT()) * fValue);
                        }
                        else
                        {
                            iNowLive = (int)fValue;
                        }


                        tRoleControl.f_ReBirth(false, iNowLive);
                        tBuffHarmDT.bUse = false;

                    }

                }
                break;
            // Adds the strData1 integer to rebirth time once; removal subtracts it.
            case BuffHarmDT.const_HarmType_XX_BrithTime:   // 复活时间
                {
                    tBuffHarmDT.bUse = true;
                    int Temp1 = ccMath.atoi(tBuffHarmDT.strData1);

                    RolePropertyTools.f_ChangeReBirthTime(tRoleControl.f_Get_MonsterPoolDT(), Temp1);

                }
                break;

            // Shifts rebirth time by a share of f_GetMaxReBirthTime: values below 1 shorten it,
            // others lengthen it. For example, a maximum of 20 with 0.25 subtracts 5, and with 1.5
            // adds 30.
            case BuffHarmDT.const_HarmType_XX_BrithTime_1:   // 原始时间的XX%
                {
                    tBuffHarmDT.bUse = true;
                    float fValue = ccMath.atof(tBuffHarmDT.strData1);
                    int Temp1 = 0; 

                    if (fValue < 1)
                    {
                        Temp1 = (int)(-1 * RolePropertyTools.f_GetMaxReBirthTime(tRoleControl.f_Get_MonsterPoolDT()) * fValue);
                    }
                    else
                    {
                        Temp1 = (int)(RolePropertyTools.f_GetMaxReBirthTime(tRoleControl.f_Get_MonsterPoolDT()) * fValue);
                    }
                    

                    RolePropertyTools.f_ChangeReBirthTime(tRoleControl.f_Get_MonsterPoolDT(), Temp1);

                }
                break;

            // Adds strData1 to every magic's fail chance once; removal subtracts it.
            case BuffHarmDT.const_HarmType_XX_FailOdds:   //吟唱失败概率
                {
                    tBuffHarmDT.bUse = true;
                    float fValue = ccMath.atof(tBuffHarmDT.strData1);
                   

                    RolePropertyTools.f_ChangeAllMagicFailRand(tRoleControl.f_Get_MonsterPoolDT(), fValue);

                }
                break;

            // Locks magic 2 only, on every run; removal unlocks it.
            case BuffHarmDT.const_HarmType_NoMagic2: //禁止施放技能2
                {
                    RolePropertyTools.f_SetLockMagic2(tRoleControl.f_Get_MonsterPoolDT());
                }
                break;

            // Shortens the magic 2 cooldown by strData1 once; removal adds it back.
            case BuffHarmDT.const_HarmType_XX_Magic2CDTime: //法术2冷却时间 XX秒/次
                {
                    tBuffHarmDT.bUse = true;
                    int Temp1 = ccMath.atoi(tBuffHarmDT.strData1);
                    RolePropertyTools.f_ChangeMagic2CDTime(tRoleControl.f_Get_MonsterPoolDT(), Temp1 * -1);
                }
                break;
            // Sets the magic 2 cooldown to strData1 by passing the gap from its current value. For
            // example, a current 8 and target 3 pass −5. bUse is not set, so the gap is recomputed
            // on each run.
            case BuffHarmDT.const_HarmType_XX_Magic2CDTime_0: //法术2冷却时间 XX秒
                {
                    int iTempT = RolePropertyTools.f_GetMagic2CDTime(tRoleControl.f_Get_MonsterPoolDT());
                    int L_Num = ccMath.atoi(tBuffHarmDT.strData1);

                    int L_Num_Rest = L_Num - iTempT;



                    RolePropertyTools.f_ChangeMagic2CDTime(tRoleControl.f_Get_MonsterPoolDT(), L_Num_Rest);
                }
                break;

            // Registers an HP listener with threshold strData1 × max HP and chance strData2. For
            // example, 0.3 with max HP 1000 gives a threshold of 300.
            case BuffHarmDT.const_HarmType_Hp_InRang_First:  //HP低于xx时，自动施放XX技能
                {
                    tBuffHarmDT.bUse = true;

                    int iHpNum = (int)(ccMath.atof(tBuffHarmDT.strData1) * RolePropertyTools.f_GetMaxHP(tRoleControl.f_Get_MonsterPoolDT()));
                    float fRand = ccMath.atof(tBuffHarmDT.strData2);
                    RolePropertyTools.f_AddHPListen(tRoleControl.f_Get_MonsterPoolDT(), tBuffHarmDT.Id, iHpNum, fRand, tBuffDT);

                }
                break;

            // In this variant strData1 is parsed as an integer and passed as-is, not multiplied by
            // max HP.
            case BuffHarmDT.const_HarmType_Hp_InRang_Every:  //HP每损失XX%时，自动施放X技能
                {
                    tBuffHarmDT.bUse = true;

                    int iHpNum = ccMath.atoi(tBuffHarmDT.strData1);
                    float fRand = ccMath.atof(tBuffHarmDT.strData2);
                    RolePropertyTools.f_AddHPListen(tRoleControl.f_Get_MonsterPoolDT(), tBuffHarmDT.Id, iHpNum, fRand, tBuffDT);

                }
                break;

            case BuffHarmDT.const_HarmType_Hp_InRang_Only:  //HP低于XX%时，自动施放XX技能
                {
                    tBuffHarmDT.bUse = true;

                    int iHpNum = (int)(ccMath.atof(tBuffHarmDT.strData1) * RolePropertyTools.f_GetMaxHP(tRoleControl.f_Get_MonsterPoolDT()));
                    float fRand = ccMath.atof(tBuffHarmDT.strData2);
                    RolePropertyTools.f_AddHPListen(tRoleControl.f_Get_MonsterPoolDT(), tBuffHarmDT.Id, iHpNum, fRand, tBuffDT);

                }
                break;

            // Sets invincibility on every run; removal clears it.
            case BuffHarmDT.const_HarmType_Ghost:  //幽灵化
                {
                    RolePropertyTools.f_SetInvincible(tRoleControl.f_Get_MonsterPoolDT());
                }

                break;

            // One roll only: bUse is set before the check, invincible roles are skipped, and a
            // successful strData1 roll kills through f_Die(true).
            case BuffHarmDT.const_HarmType_Instant_Death: //XX % 即死
                {

                    tBuffHarmDT.bUse = true;

                    if (RolePropertyTools.f_GetInvincible(tRoleControl.f_Get_MonsterPoolDT()) == false)
                    {
                        float fRand = ccMath.atof(tBuffHarmDT.strData1);
                        if (ccMath.f_CheckRandIsOK_0_1(fRand))
                        {
                            tRoleControl.f_Die(true);
                        }
                    }
                }
                break;
            // Kills the role each time the command runs, with no invincibility check and no roll.
            case BuffHarmDT.const_HarmType_Many_Death:
                {
                    float fRand = ccMath.atof(tBuffHarmDT.strData1);
                    tRoleControl.f_Die(true);
                }

                break;

            case BuffHarmDT.const_HarmType_AttackHp_2:  //伤害
                {
                    int iAttackNum = ccMath.atoi(tBuffHarmDT.strData1);
                    int iOpTypeRestore = RolePropertyTools.f_CalcFP(tBuffHarmDT.strData2, iFB);  // 固定值
                    //开始攻击
                    iOpType = MagicDT.const_OpType_SpendHp;
                    RoleTools.f_DoRoleBeBufAttack(tRoleControl, iOpType, iFB, iOpTypeRestore, iAttackNum);
                }
                break;

            // Invincible roles return false; otherwise a successful strData1 roll sets HP to the
            // strData2 integer.
            case BuffHarmDT.const_HarmType_SetHpRand:   //随机设置HP
                {

                    if (RolePropertyTools.f_GetInvincible(tRoleControl.f_Get_MonsterPoolDT()) == true)
                    {
                        //无效
                        return false;
                    }

                    float fRand = ccMath.atof(tBuffHarmDT.strData1);
                    if (ccMath.f_CheckRandIsOK_0_1(fRand))
                        {
                            tRoleControl.f_SetBlood(ccMath.atoi(tBuffHarmDT.strData2));
                    }

                }
                break;

            // Adds strData1 through f_ChangeHealth once; removal subtracts it.
            case BuffHarmDT.const_HarmType_Move:
                {
                    tBuffHarmDT.bUse = true;
                    float fValue = ccMath.atof(tBuffHarmDT.strData1);
                    RolePropertyTools.f_ChangeHealth(tRoleControl.f_Get_MonsterPoolDT(), fValue);
                }
                break;

            // Removes every buff type listed in aData; a null list returns false.
            case BuffHarmDT.const_HarmType_Dispel_2:   // 不影响免疫失控光环
                {
                    if (tBuffHarmDT.Id == BuffHarmDT.const_HarmType_Dispel_2)
                    {
                        if (tBuffHarmDT.aData == null)
                        {
                            return false;
                        }
                        for (int i = 0; i < tBuffHarmDT.aData.Length; i++)
                        {
                            int iBuffType = ccMath.atoi(tBuffHarmDT.aData[i]);
                            tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_RemoveBufForType(iBuffType);
                        }
                    }
                }
                break;

            default:
                return false;
        }
        // Every handled case reports true, including those that changed nothing on this run.
        return true;
    }


    public static void f_RemoveCommandData(RoleControl tRoleControl, BuffDT tBuffDT)
    {
        // Reverts every command of a buff; a null buff is ignored.
        if (tBuffDT == null)
        {
            return;
        }
        int iFB = tBuffDT.m_iAttackFP;
        foreach (BuffHarmDT tBuffHarmDT in tBuffDT.m_aBuffHarmDT)
        {
            RoleTools.f_RemoveBufCommand(tRoleControl, iFB, tBuffHarmDT);
        }
    }

    public static void f_RemoveBufCommand(RoleControl tRoleControl, int iFB, BuffHarmDT tBuffHarmDT)
    {


        // bUnUse makes removal one-shot per command, so a second removal call does not undo a
        // change twice. It is set before the switch, so ids without a removal case are marked too.
        if (tBuffHarmDT.bUnUse)
        {
            return;
        }
        tBuffHarmDT.bUnUse = true;

        int iOpType = 0;

        switch (tBuffHarmDT.Id)
        {



            // Mirror of the apply case with the signs swapped. For example, strData1 0.3 with base
            // speed 5 gives +3.5 here against −3.5 on apply, as long as base move speed has not
            // changed in between.
            case BuffHarmDT.const_HarmType_XX_MoveSpeed:  //移动速度修改为X XM/Sec
                {

                    float fValue = ccMath.atof(tBuffHarmDT.strData1);
                    float Temp1 = 0;
                    fValue = 1 - fValue;  

                    if (fValue < 1)
                    {
                        Temp1 =  fValue * RolePropertyTools.f_GetBaseMoveSpeed(tRoleControl.f_Get_MonsterPoolDT());
                    }
                    else
                    {
                        Temp1 = -1 * fValue * RolePropertyTools.f_GetBaseMoveSpeed(tRoleControl.f_Get_MonsterPoolDT());
                    }

                    RolePropertyTools.f_ChangeExtendMoveSpeed(tRoleControl.f_Get_MonsterPoolDT(), Temp1);

                    
                }
                break;

            // Stop and the locks are released outright rather than counted down.
            case BuffHarmDT.const_HarmType_NoMove: //停止移动
                {
                    RolePropertyTools.f_SetCanMove(tRoleControl.f_Get_MonsterPoolDT());
                }
                break;

  

            case BuffHarmDT.const_HarmType_XX_MoveSpeedPoint: //移动速度数值
                {
                    
                    int Temp1 = ccMath.atoi(tBuffHarmDT.strData1);

                    RolePropertyTools.f_ChangeExtendMoveSpeed(tRoleControl.f_Get_MonsterPoolDT(), Temp1 * -1);


                }
                break;

         

            case BuffHarmDT.const_HarmType_Health: //恢复力
                {

                    float Temp1 = ccMath.atof(tBuffHarmDT.strData1);
                    RolePropertyTools.f_ChangeBeHealth(tRoleControl.f_Get_MonsterPoolDT(), Temp1 * -1);


                }
                break;

            case BuffHarmDT.const_HarmType_NoMagic: //禁止施放技能
                {
                    RolePropertyTools.f_SetUnLock(tRoleControl.f_Get_MonsterPoolDT());
                }
                break;

            // Reverses the share change, but computes it from f_GetBaseReBirthTime where apply
            // used f_GetMaxReBirthTime, so the two cancel exactly only when both return the same
            // value. For example, a base of 20 with 0.25 gives −5, which is passed as +5.
            case BuffHarmDT.const_HarmType_XX_BrithTime_1:   // 原始时间的XX%
                {
                    float fValue = ccMath.atof(tBuffHarmDT.strData1);
                    int Temp1 = 0;

                    if (fValue < 1)
                    {
                        Temp1 = (int)(-1 * RolePropertyTools.f_GetBaseReBirthTime(tRoleControl.f_Get_MonsterPoolDT()) * fValue);
                    }
                    else
                    {
                        Temp1 = (int)(RolePropertyTools.f_GetBaseReBirthTime(tRoleControl.f_Get_MonsterPoolDT()) * fValue);
                    }

                    RolePropertyTools.f_ChangeReBirthTime(tRoleControl.f_Get_MonsterPoolDT(), Temp1 * -1);
                }
                break;

            // Subtracts the strData1 amount that apply added.
            case BuffHarmDT.const_HarmType_XX_BrithTime:   // 复活时间
                {

                    tBuffHarmDT.bUse = true;
                    int Temp1 = ccMath.atoi(tBuffHarmDT.strData1);

                    RolePropertyTools.f_ChangeReBirthTime(tRoleControl.f_Get_MonsterPoolDT(), Temp1 * -1);


                }
                break;

            case BuffHarmDT.const_HarmType_XX_FailOdds:   //吟唱失败概率
                {

                    float fValue = ccMath.atof(tBuffHarmDT.strData1);
                    RolePropertyTools.f_ChangeAllMagicFailRand(tRoleControl.f_Get_MonsterPoolDT(),  -1 * fValue);

                }
                break;


            case BuffHarmDT.const_HarmType_NoMagic2: //禁止施放技能2
                {
                    RolePropertyTools.f_SetUnLockMagic2(tRoleControl.f_Get_MonsterPoolDT());

                    
                }
                break;

            // Adds back the amount that apply subtracted.
            case BuffHarmDT.const_HarmType_XX_Magic2CDTime: //法术2冷却时间 XX秒
                {

                    int Temp1 = ccMath.atoi(tBuffHarmDT.strData1);
                    RolePropertyTools.f_ChangeMagic2CDTime(tRoleControl.f_Get_MonsterPoolDT(), Temp1);

                }
                break;

            // Reads the current cooldown from m_RoleMagic and passes the negated gap to strData1.
            // For example, a current 3 with strData1 3 passes 0.
            case BuffHarmDT.const_HarmType_XX_Magic2CDTime_0: //法术2冷却时间 XX秒
                {

                    int iTempT = (int)tRoleControl.f_Get_MonsterPoolDT().m_RoleMagic.f_GetMagic2CDTime();
                    int L_Num  = ccMath.atoi(tBuffHarmDT.strData1);

                    int L_Num_Rest = L_Num - iTempT ;



                    RolePropertyTools.f_ChangeMagic2CDTime(tRoleControl.f_Get_MonsterPoolDT(), L_Num_Rest * -1);

                }
                break;

            // Recomputes the threshold the same way as apply, from the current max HP, and removes
            // the listener for this id and value.
            case BuffHarmDT.const_HarmType_Hp_InRang_First:  //HP低于xx时，自动施放XX技能
                {
                    int iHpNum = (int)(ccMath.atof(tBuffHarmDT.strData1) * RolePropertyTools.f_GetMaxHP(tRoleControl.f_Get_MonsterPoolDT()));
                    float fRand = ccMath.atof(tBuffHarmDT.strData2);
                    RolePropertyTools.f_RemoveHPListen(tRoleControl.f_Get_MonsterPoolDT(), tBuffHarmDT.Id, iHpNum);

                }
                break;

            case BuffHarmDT.const_HarmType_Hp_InRang_Every:  //HP每损失XX%时，自动施放X技能
                {

                    int iHpNum = ccMath.atoi(tBuffHarmDT.strData1);
                    float fRand = ccMath.atof(tBuffHarmDT.strData2);
                    RolePropertyTools.f_RemoveHPListen(tRoleControl.f_Get_MonsterPoolDT(), tBuffHarmDT.Id, iHpNum);

                }
                break;

            case BuffHarmDT.const_HarmType_Hp_InRang_Only:  //HP低于XX%时，自动施放XX技能
                {
                    int iHpNum = (int)(ccMath.atof(tBuffHarmDT.strData1) * RolePropertyTools.f_GetMaxHP(tRoleControl.f_Get_MonsterPoolDT()));
                    float fRand = ccMath.atof(tBuffHarmDT.strData2);
                    RolePropertyTools.f_RemoveHPListen(tRoleControl.f_Get_MonsterPoolDT(), tBuffHarmDT.Id, iHpNum);

                }
                break;


            case BuffHarmDT.const_HarmType_Ghost:  //幽灵化
                {
                    RolePropertyTools.f_SetUnInvincible(tRoleControl.f_Get_MonsterPoolDT());
                }

                break;

            case BuffHarmDT.const_HarmType_Move:
                {

                    float fValue = ccMath.atof(tBuffHarmDT.strData1);
                    RolePropertyTools.f_ChangeHealth(tRoleControl.f_Get_MonsterPoolDT(), fValue * -1);
                }
                break;

            // MaxHp_ReCalc is handled only on removal: it resets the HP limit with strData1 and
            // then calls f_UpdateBlood.
            case BuffHarmDT.const_HarmType_MaxHp_ReCalc:  // 最大血量值 值增加 当HP处于变化时 减少值
                {
                    float fHpTemp = ccMath.atof(tBuffHarmDT.strData1);

                    RolePropertyTools.f_Reset_HP_Limit(tRoleControl.f_Get_MonsterPoolDT(), fHpTemp);
                    tRoleControl.f_UpdateBlood();
                }
                break;
        }
    }


    //--------------------------------------------------------------------------------
    public static void f_DoRoleBeBufAttack(RoleControl tRoleControl, int iOpType,  int iFB, int iAttackNum, int iBufProperty)
    {
        // Resolves buff damage against the role itself. The attack multipliers are fixed at 1,
        // only the role's defend level, flat defence and element defence apply, and there is no
        // random spread. For example, 200 × 0.8 − 30 − 10 = 120.
        int iFinalAttackNum = 0;


        if (iOpType == MagicDT.const_OpType_SpendHp)
        {
            float fFBMultiple = 1;
            float fFBProperty = 1;
            float fFBAttackLevel = 1;
            float fFBDefendLevel = RolePropertyTools.f_GetDefendLevelNum(tRoleControl);
            float fFBExtendTopNum = 0; 
            float fFBDefend = RolePropertyTools.f_GetDefend(tRoleControl.f_Get_MonsterPoolDT(), iFB);
            float fFBPropertyDefend = RolePropertyTools.f_GetPropertyDefend(tRoleControl.f_Get_MonsterPoolDT(), iFB, iBufProperty);

            iFinalAttackNum = (int)(( iAttackNum * fFBMultiple * fFBProperty * fFBAttackLevel * fFBDefendLevel + fFBExtendTopNum - fFBDefend - fFBPropertyDefend));



            // The role is passed as both attacker and victim with bAwardHP false, so none of its
            // life-gain rewards pay out from buff damage; a result of 0 or less still removes 1 HP
            // through f_RoleLostBlood.
            RoleControl tBeAttackRoleControl = tRoleControl.f_Get_MonsterPoolDT().m_RoleObj.GetComponent<RoleControl>();
           
            RoleTools.f_RoleLostBlood(tRoleControl, tBeAttackRoleControl, iFinalAttackNum, 0, false);
        }
        else
        {

        }

    }




    //--------------------------------------------------------------------------------
    public static RoleControl f_GetRoleControl(MonsterPoolDT tMonsterPoolDT)
    {
        // Returns null instead of throwing when the record or its scene object is missing, so it
        // also works as a presence test.
        if (tMonsterPoolDT == null)
        {
            return null;
        }
        if (tMonsterPoolDT.m_RoleObj == null)
        {
            return null;
        }
 
        return tMonsterPoolDT.m_RoleObj.GetComponent<RoleControl>();
    }

    //--------------------------------------------------------------------------------
    //这里单独的怪物
    public static bool f_IsSingleMonster(MonsterPoolDT tMonsterPoolDT)
    {
        // A building id of 0 or less counts as a single monster.
        if (tMonsterPoolDT.m_iBuildId <= 0)
        {
            return true;
        }
        return false;
    }

    //--------------------------------------------------------------------------------
    //保存位置
    public static void f_SaveDefendPos(MonsterPoolDT tMonsterPoolDT, Vector3 Pos)
    {
        tMonsterPoolDT.m_DefendPos = Pos;
    }

    //--------------------------------------------------------------------------------
    //还活着吗
    public static bool f_CheckNpcIsDie(MonsterPoolDT tMonsterPoolDT)
    {
        // A null record counts as dead, as do the eroing, dieing and destroy states; every other
        // state counts as alive.
        if (tMonsterPoolDT == null)
        {
            return true;
        }

        if (tMonsterPoolDT.m_State == PlayerState.eroing || tMonsterPoolDT.m_State == PlayerState.dieing
            || tMonsterPoolDT.m_State == PlayerState.destroy)
        {
            return true;
        }
        return false;
    }

    //--------------------------------------------------------------------------------
    //还活着吗
    public static bool f_CheckNpcIsDie(RoleControl tRoleControl)
    {
        // A null controller counts as dead; otherwise its record decides.
        if (tRoleControl == null)
        {
            return true;
        }
        return f_CheckNpcIsDie(tRoleControl.f_Get_MonsterPoolDT());
    }
    //--------------------------------------------------------------------------------
    //还活着吗
    public static bool f_CheckBuildIsDie(BuildInfor tBeBuildInfor)
    {
        // Missing info or a missing m_hBuild counts as dead; otherwise the building decides
        // through f_IsDie.
        if (tBeBuildInfor == null)
        {
            return true;
        }
        if (tBeBuildInfor.m_hBuild == null)
        {
            return true;
        }
        return tBeBuildInfor.m_hBuild.f_IsDie();
    }

    //--------------------------------------------------------------------------------
    //
    public static int f_GetMaxHP_Build(BuildInfor tBuildInfor)
    {
        // Returns 0 when the building row is missing.
        if (tBuildInfor.m_BuildDT == null)
        {
            return 0;
        }
        return tBuildInfor.m_BuildDT.HP;
    }


    //--------------------------------------------------------------------------------
    //人物是否在当前英雄组
    public static bool f_CheckRoleInUIHero(int iId)
    {
        //主要英雄
        foreach (MonsterPoolDT tMonsterPoolDT in StaticValue.m_aUIHeroMonsterPoolDT)
        {
            // Null slots in the UI hero array are skipped; the match is by m_iId.
            if (tMonsterPoolDT == null)
            {
                continue;
            }
            if (tMonsterPoolDT.m_iId == iId)
            {
                return true;
            }

        }
        return false;
    }

    //--------------------------------------------------------------------------------
    //acter型格式: 一位数字表示职业类型 1: 近战兵 2 远程兵 3 魔法兵  4 魔术兵
    public static int f_GetNpcSCId2NpcIndexId(int iNpcSCId)
    {
        // Returns iTeamID from the NPC row with this id.
        return glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(iNpcSCId).iTeamID ;
    }

    //--------------------------------------------------------------------------------
    //  临时添加一个角色的技能获得方式 0 原有的默认方式 1 通过装备 2 通过自己学习
    public static void f_CreateMagicData(MonsterPoolDT tMonsterPoolDT)
    {
        // Fills the four magic slots in priority order: equipment first, then the learned magics
        // in m_iMagic1..4, then the NPC row's defaults. Each flag marks a slot as taken so later
        // sources leave it alone, and m_RoleMagic is reset first so each call rebuilds from
        // scratch.
        bool bGetMagic1 = false;
        bool bGetMagic2 = false;
        bool bGetMagic3 = false;
        bool bGetMagic4 = false;
        int[] aData = null;
        tMonsterPoolDT.m_RoleMagic.f_Reset();
        
        if ( tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT != null &&
            tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT.EffectElse != string.Empty)
        {
            // EffectElse holds #-separated entries of slot;magicId. For example, 2;500#4;600 puts
            // magic 500 in slot 2 and 600 in slot 4, each with that slot's attack animation,
            // leaving slots 1 and 3 to the later sources.
            string[] aDataList = ccMath.f_String2ArrayString(tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT.EffectElse, "#");
            for (int i = 0; i < aDataList.Length; i++)
            {
                aData = ccMath.f_String2ArrayInt(aDataList[i], ";");
                int iLeader = 0;
                // A slot number outside 1..4 still adds the magic, with animation 0, and marks no
                // slot.
                if (aData[0] == 1)
                {
                    bGetMagic1 = true;
                    iLeader = tMonsterPoolDT.m_GameNpcDT.iAttackAnimation1;
                }
                else if (aData[0] == 2)
                {
                    bGetMagic2 = true;
                    iLeader = tMonsterPoolDT.m_GameNpcDT.iAttackAnimation2;
                }
                else if (aData[0] == 3)
                {
                    bGetMagic3 = true;
                    iLeader = tMonsterPoolDT.m_GameNpcDT.iAttackAnimation3;
                }
                else if (aData[0] == 4)
                {
                    bGetMagic4 = true;
                    iLeader = tMonsterPoolDT.m_GameNpcDT.iAttackAnimation4;
                }

                // Equipment entries are added even when an earlier entry used the same slot; the
                // flags only stop the study and default passes.
                tMonsterPoolDT.m_RoleMagic.f_Add(aData[1], aData[0], iLeader, EM_MagicGetWay.Equipment);
            }
        }

        // A learned magic is added only for a slot that equipment left free.
        if (tMonsterPoolDT.m_iMagic1 > 0 && bGetMagic1 == false)
        {
            tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_iMagic1, 1, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation1, EM_MagicGetWay.Study);
            bGetMagic1 = true;
        }
        if (tMonsterPoolDT.m_iMagic2 > 0 && bGetMagic2 == false)
        {
            tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_iMagic2, 2, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation2, EM_MagicGetWay.Study);
            bGetMagic2 = true;
        }
        if (tMonsterPoolDT.m_iMagic3 > 0 && bGetMagic3 == false)
        {
            tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_iMagic3, 3, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation3, EM_MagicGetWay.Study);
            bGetMagic3 = true;
        }
        if (tMonsterPoolDT.m_iMagic4 > 0 && bGetMagic4 == false)
        {
            tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_iMagic4, 4, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation4, EM_MagicGetWay.Study);
            bGetMagic4 = true;
        }


        // Table defaults fill the remaining slots; slot 4 takes iSpellH rather than a fourth magic
        // id field.
        if (bGetMagic1 == false)
        {
            tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_GameNpcDT.iMagicId1, 1, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation1, EM_MagicGetWay.Default);
        }
        if (bGetMagic2 == false)
        {
            tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_GameNpcDT.iMagicId2, 2, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation2, EM_MagicGetWay.Default);
        }
        if (bGetMagic3 == false)
        {
            tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_GameNpcDT.iMagicId3, 3, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation3, EM_MagicGetWay.Default);
        }
        if (bGetMagic4 == false)
        {
            tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_GameNpcDT.iSpellH, 4, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation4, EM_MagicGetWay.Default);
        }

        // DestroyMagic
        if (tMonsterPoolDT.m_GameNpcDT.iDieMagic > 0)
        {
            // The death magic row is stored on the NPC row object; a missing id asserts and leaves
            // it null, and an id of 0 or less clears it.
            tMonsterPoolDT.m_GameNpcDT.DieMagicDT = glo_Main.GetInstance().m_SC_Pool.m_MagicSC.f_Get(tMonsterPoolDT.m_GameNpcDT.iDieMagic);
            if (tMonsterPoolDT.m_GameNpcDT.DieMagicDT == null)
            {
                MessageBox.ASSERT("没有找到死亡技能：" + tMonsterPoolDT.m_GameNpcDT.iDieMagic);
            }
        }
        else
        {
            tMonsterPoolDT.m_GameNpcDT.DieMagicDT = null;
        }
    }

    //--------------------------------------------------------------------------------
    // 当前角色寻路区域的一个除不阻挡的位置 
    public static Vector3 f_GetRandIsPosRang(PathManagerComponent tCurPathManager, Vector3 Pos, int iTileLen)
    {
        // Picks a free cell next to Pos. iTileLen 0 returns Pos unchanged, and any other value
        // just enables the search. Up to five random draws each pick one of the eight neighbours
        // of Pos's cell, the same neighbour can come up more than once, and the first unblocked
        // one is returned as that cell's position. If all five draws hit blocked cells, Pos comes
        // back.
        if (iTileLen == 0)
        {
            return Pos;
        }

        Vector3 Return_Vec = Pos;
        Vector3 CenterPos = StaticValue.m_CurPathGridComponent.GetCell2IndexXY(Pos);
        int iRand = 0;
        int Indexx = (int)CenterPos.x; 
        int Indexy = (int)CenterPos.y;

        for (int i = 0; i < 5; i++)
        {
            // The integer overload of Random.Range excludes the upper bound, so iRand runs from 1
            // to 8: values 1 to 4 are the side neighbours, 5 to 8 the diagonals.
            iRand = UnityEngine.Random.Range(1, 9);
            if (iRand == 1)
            {
                Indexx = (int)CenterPos.x + 1;
                Indexy = (int)CenterPos.y;
                if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY(Indexx, Indexy))
                {
                    Return_Vec = StaticValue.m_CurPathGridComponent.f_GetCellIndexXY2Pos(Indexx, Indexy);
                    return Return_Vec;
                }
            }
            else if (iRand == 2)
            {
                Indexx = (int)CenterPos.x - 1;
                Indexy = (int)CenterPos.y;
                if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY(Indexx, Indexy))
                {
                    Return_Vec = StaticValue.m_CurPathGridComponent.f_GetCellIndexXY2Pos(Indexx, Indexy);
                    return Return_Vec;
                }
            }
            else if (iRand == 3)
            {
                Indexx = (int)CenterPos.x;
                Indexy = (int)CenterPos.y + 1;
                if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY(Indexx, Indexy))
                {
                    Return_Vec = StaticValue.m_CurPathGridComponent.f_GetCellIndexXY2Pos(Indexx, Indexy);
                    return Return_Vec;
                }
            }
            else if (iRand == 4)
            {
                Indexx = (int)CenterPos.x;
                Indexy = (int)CenterPos.y - 1;
                if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY(Indexx, Indexy))
                {
                    Return_Vec = StaticValue.m_CurPathGridComponent.f_GetCellIndexXY2Pos(Indexx, Indexy);
                    return Return_Vec;
                }
            }
            else if (iRand == 5)
            {
                Indexx = (int)CenterPos.x + 1;
                Indexy = (int)CenterPos.y + 1;
                if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY(Indexx, Indexy))
                {
                    Return_Vec = StaticValue.m_CurPathGridComponent.f_GetCellIndexXY2Pos(Indexx, Indexy);
                    return Return_Vec;
                }
            }
            else if (iRand == 6)
            {
                Indexx = (int)CenterPos.x - 1;
                Indexy = (int)CenterPos.y + 1;
                if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY(Indexx, Indexy))
                {
                    Return_Vec = StaticValue.m_CurPathGridComponent.f_GetCellIndexXY2Pos(Indexx, Indexy);
                    return Return_Vec;
                }
            }
            else if (iRand == 7)
            {
                Indexx = (int)CenterPos.x - 1;
                Indexy = (int)CenterPos.y - 1;
                if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY(Indexx, Indexy))
                {
                    Return_Vec = StaticValue.m_CurPathGridComponent.f_GetCellIndexXY2Pos(Indexx, Indexy);
                    return Return_Vec;
                }
            }
                else if (iRand == 8)
                {
                    Indexx = (int)CenterPos.x + 1;
                    Indexy = (int)CenterPos.y - 1;
                    if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY(Indexx, Indexy))
                    {
                        Return_Vec = StaticValue.m_CurPathGridComponent.f_GetCellIndexXY2Pos(Indexx, Indexy);
                        return Return_Vec;
                    }
                }


         }

        return Pos;

        
    }

    //--------------------------------------------------------------------------------
    public static bool f_RoleStudyMagic(MonsterPoolDT tMonsterPoolDT, int iIndex, int iMagicId)
    {
        // Changes one learned magic slot and saves the hero. A positive id removes the slot's
        // previous magic by id and adds the new one as Study; 0 or less removes whatever sits in
        // that slot and zeroes the field. For example, index 3 with id 0 clears slot 3. Indexes
        // outside 1..4 return false without saving.
        if (iIndex == 1)
        {
            if (iMagicId > 0)
            {
                tMonsterPoolDT.m_RoleMagic.f_Remove(tMonsterPoolDT.m_iMagic1);

                tMonsterPoolDT.m_iMagic1 = iMagicId;
                tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_iMagic1, iIndex, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation1, EM_MagicGetWay.Study);
            }
            else
            {
                tMonsterPoolDT.m_RoleMagic.f_RemoveForIndex(iIndex);
                tMonsterPoolDT.m_iMagic1 = 0;
            }


        }
        else if (iIndex == 2)
        {
            if (iMagicId > 0)
            {
                tMonsterPoolDT.m_RoleMagic.f_Remove(tMonsterPoolDT.m_iMagic2);

                tMonsterPoolDT.m_iMagic2 = iMagicId;
                tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_iMagic2, iIndex, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation2, EM_MagicGetWay.Study);
            }
            else
            {
                tMonsterPoolDT.m_RoleMagic.f_RemoveForIndex(iIndex);
                tMonsterPoolDT.m_iMagic2 = 0;
            }
        }
        else if (iIndex == 3)
        {
            if (iMagicId > 0)
            {
                tMonsterPoolDT.m_RoleMagic.f_Remove(tMonsterPoolDT.m_iMagic3);

                tMonsterPoolDT.m_iMagic3 = iMagicId ;
                tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_iMagic3, iIndex, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation3, EM_MagicGetWay.Study);
            }
            else
            {
                tMonsterPoolDT.m_RoleMagic.f_RemoveForIndex(iIndex);
                tMonsterPoolDT.m_iMagic3 = 0;
            }
        }
        else if (iIndex == 4)
        {
            if (iMagicId > 0)
            {
                tMonsterPoolDT.m_RoleMagic.f_Remove(tMonsterPoolDT.m_iMagic4);
                tMonsterPoolDT.m_iMagic4 = iMagicId;
                tMonsterPoolDT.m_RoleMagic.f_Add(tMonsterPoolDT.m_iMagic4, iIndex, tMonsterPoolDT.m_GameNpcDT.iAttackAnimation4, EM_MagicGetWay.Study);
            }
            else
            {
                tMonsterPoolDT.m_RoleMagic.f_RemoveForIndex(iIndex);
                tMonsterPoolDT.m_iMagic4 = 0;
            }
        }
        else
        {
            return false;
        }

        // The slots are saved through the hero pool only when the index was valid.
        StaticValue.m_HeroPool.f_SaveMonsterInfor(tMonsterPoolDT, true);

        return true;
    }

    //----------------------------------------------------------------
    // 检查满中
    public static bool f_CheckHpIsFull(MonsterPoolDT tMonsterPoolDT)
    {
        // HP at or above the computed max HP counts as full.
        if (tMonsterPoolDT.m_iHp >= RolePropertyTools.f_GetMaxHP(tMonsterPoolDT))
        {
            return true;
        }
        return false;
    }

    //----------------------------------------------------------------
    // 检查满中
    public static bool f_Add(MonsterPoolDT tMonsterPoolDT)
    {
        // Performs the same check as f_CheckHpIsFull.
        if (tMonsterPoolDT.m_iHp >= RolePropertyTools.f_GetMaxHP(tMonsterPoolDT))
        {
            return true;
        }
        return false;
    }

    //----------------------------------------------------------------
    // 杀死角色获得的HP 
    public static int f_KillMonster2Attack(MonsterPoolDT tMonsterPoolDT)
    {
        // Returns 0 and changes nothing; f_RoleLostBlood calls it on every true result of
        // f_LostBlood.
        return 0;
    }

    //----------------------------------------------------------------
    // 杀死角色获得的HP 
    public static void f_KillMonster2Attack_Reset(MonsterPoolDT tMonsterPoolDT)
    {
        // Only heroes have m_iKill2FP cleared; other role types are left alone.
        if (tMonsterPoolDT.m_Role_Type == EM_ROLE_TYPE.HERO)
        {
            tMonsterPoolDT.m_HeroExtendDataDT.m_iKill2FP = 0;
        }
    }


    //----------------------------------------------------------------
    // 立刻复活
    public static void f_ReBirth(MonsterPoolDT tMonsterPoolDT)
    {
        // Only the rebirth timer changes here; HP and state are not touched.
        tMonsterPoolDT.m_fRebirthTime = ConstCode.NUM_NULL;

    }


    //----------------------------------------------------------------
    // 满血
    public static void f_FullHP(MonsterPoolDT tMonsterPoolDT)
    {
        // Sets HP straight to the computed max HP without going through a controller.
        tMonsterPoolDT.m_iHp = RolePropertyTools.f_GetMaxHP(tMonsterPoolDT);
    }




    //--------------------------------------------------------------------------------
    //杀死角色
    public static void f_KillMonster(MonsterPoolDT tMonsterPoolDT)
    {
        // Dead or missing roles are skipped, and so are living roles without a scene object, since
        // f_Die runs on the controller. This path calls f_Die(false), while buff deaths call
        // f_Die(true).
        if (f_CheckNpcIsDie(tMonsterPoolDT) == true)
        {
            return;
        }

        RoleControl hRoleControl = RoleTools.f_GetRoleControl(tMonsterPoolDT);
        if (hRoleControl != null)
        {
            hRoleControl.f_Die(false);
        }
    }

    //--------------------------------------------------------------------------------
    //是否在施法前摇状态
    public static bool f_CheckIsMagicWait(MonsterPoolDT tMonsterPoolDT)
    {

        // True only for the five magicattackingwait states.
        if (tMonsterPoolDT.m_State == PlayerState.magicattackingwait1)
        {
            return true;
        }

        if (tMonsterPoolDT.m_State == PlayerState.magicattackingwait2)
        {
            return true;
        }

        if (tMonsterPoolDT.m_State == PlayerState.magicattackingwait3)
        {
            return true;
        }

        if (tMonsterPoolDT.m_State == PlayerState.magicattackingwait4)
        {
            return true;
        }

        if (tMonsterPoolDT.m_State == PlayerState.magicattackingwait5)
        {
            return true;
        }


        return false;
    }
    //--------------------------------------------------------------------------------
    //是否在施法前摇状态
    public static bool f_CheckIsMagicAttacking(MonsterPoolDT tMonsterPoolDT)
    {
        // True for the five magicattacking states and also for the wait states checked by
        // f_CheckIsMagicWait.
        if (tMonsterPoolDT.m_State == PlayerState.magicattacking1)
        {
            return true;
        }

        if (tMonsterPoolDT.m_State == PlayerState.magicattacking2)
        {
            return true;
        }

        if (tMonsterPoolDT.m_State == PlayerState.magicattacking3)
        {
            return true;
        }

        if (tMonsterPoolDT.m_State == PlayerState.magicattacking4)
        {
            return true;
        }

        if (tMonsterPoolDT.m_State == PlayerState.magicattacking5)
        {
            return true;
        }

        if (f_CheckIsMagicWait(tMonsterPoolDT))
        {
            return true;
        }

        return false;
    }
}
