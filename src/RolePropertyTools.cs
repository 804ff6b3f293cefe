/*
 * Static helpers that read and change a role's combat stats, always working from its
 * MonsterPoolDT, either directly or through RoleControl.f_Get_MonsterPoolDT. Getters combine up to
 * three sources: the table row m_GameNpcDT, the running modifiers in m_HeroExtendDataDT, and buff
 * totals from m_RoleBuff. Most change methods add a delta to an m_HeroExtendDataDT field instead
 * of setting it, so an effect is undone by calling again with the negated value. Damage formulas
 * are strings whose FP, PP and LV tokens are replaced by numbers before ccMath evaluates them.
 */
using System;
using UnityEngine;

public class RolePropertyTools
{
    public RolePropertyTools()
    {

    }

    /// <summary>
    /// Adds base iFP, extended m_iFP and kill-earned m_iKill2FP: 100 + 20 + 5 gives 125. In debug
    /// mode it also copies the kill part into the RoleControl's m_iFP when one is found. The
    /// returned sum is the same either way.
    /// </summary>
    public static int f_GetFP(MonsterPoolDT tMonsterPoolDT)
    {
        int iFP = tMonsterPoolDT.m_GameNpcDT.iFP + tMonsterPoolDT.m_HeroExtendDataDT.m_iFP
            + tMonsterPoolDT.m_HeroExtendDataDT.m_iKill2FP;
        if (GloData.m_bDebug)
        {
            RoleControl tRoleControl = RoleTools.f_GetRoleControl(tMonsterPoolDT);
            if (tRoleControl != null)
            {
                tRoleControl.m_iFP = tMonsterPoolDT.m_HeroExtendDataDT.m_iKill2FP;
            }
        }
        return iFP;
    }

    /// <summary>
    /// Same sum as the MonsterPoolDT overload, without the debug side effect.
    /// </summary>
    public static int f_GetFP(RoleControl tRoleControl)
    {
        int iFP = tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iFP + tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_iFP
             + tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_iKill2FP;
        return iFP;
    }

    /// <summary>
    /// The buff contribution depends on iFB, which is passed through unchanged to f_GetBufAttack.
    /// </summary>
    public static int f_GetAttackNum(RoleControl tRoleControl,int iMagicAttackNum, int iFB)
    {
        int iAttackNum = 0;
        iAttackNum = iMagicAttackNum + tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_GetBufAttack(iFB);
        return iAttackNum;
    }

    public static float f_GetExtendAttackNum(RoleControl tRoleControl, int iFP, int iMagicProperty, int iBeAttackRoleProperty)
    {
        float iAttackNum = 0;
        iAttackNum = tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_GetExtendAttackNum(iFP, iMagicProperty, iBeAttackRoleProperty);
        return iAttackNum;
    }
    /// <summary>
    /// iAttackType is passed by ref, so the buff code can change the caller's attack type. The
    /// initial 1 is always overwritten.
    /// </summary>
    public static float f_GetMultipleNum(RoleControl tRoleControl, ref int iAttackType)
    {
        float fMultipleNum = 1;
        fMultipleNum = tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_GetMultipleNum(ref iAttackType);
        return fMultipleNum;
    }

    /// <summary>
    /// Starts from 1 and multiplies in each attack-add HP listener whose threshold is above the
    /// current HP, then multiplies by the buff level. Example: listeners (500, 1.2) and (200, 1.5)
    /// with HP 300 give 1.2; with buff level 1.1 the result is 1.32. A role exactly at a threshold
    /// gets no boost, and a null listener list leaves only the buff level.
    /// </summary>
    public static float f_GetAttackLevelNum(RoleControl tRoleControl)
    {
        float fAttackLevelNum = 1;

        if (tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen != null)
        {
            for (int i = 0; i < tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen.Count; i++)
            {
                if (tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen[i].m_iCommand == (int)EM_HPLISTEN_COMMAND.CHANGE_ATTACK_ADD
                    || tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen[i].m_iCommand == (int)EM_HPLISTEN_COMMAND.CHANGE_BASICATTACK_ADD)
                {
                    if (RolePropertyTools.f_GetHP(tRoleControl.f_Get_MonsterPoolDT()) < tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen[i].m_iHP)
                    {
                        fAttackLevelNum *= tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen[i].m_fAttackLevelNum;
                    }
                }
            }
        }      

        float fAttackLevelNum2 = 0;
        fAttackLevelNum2 = tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_GetAttackLevelNum();
        return fAttackLevelNum2 * fAttackLevelNum;
    }

    public static float f_GetDefendLevelNum(RoleControl tRoleControl)
    {
        float fDefendLevelNum = 0;
        fDefendLevelNum = tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_GetDefendLevelNum();
        return fDefendLevelNum;
    }

    public static float f_GetDefendLevelNum(MonsterPoolDT tMonsterPoolDT)
    {
        float fDefendLevelNum = 0;
        fDefendLevelNum = tMonsterPoolDT.m_RoleBuff.f_GetDefendLevelNum();
        return fDefendLevelNum;
    }

    /// <summary>
    /// Buff defence for iFB plus the flat m_iDefend. f_GetPropertyDefend below uses buffs only and
    /// leaves out m_iDefend.
    /// </summary>
    public static float f_GetDefend(MonsterPoolDT tMonsterPoolDT, int iFB)
    {
        float fDefend = 0;
        fDefend = tMonsterPoolDT.m_RoleBuff.f_GetDefend(iFB) + tMonsterPoolDT.m_HeroExtendDataDT.m_iDefend;
        return fDefend;
    }

    public static float f_GetPropertyDefend(MonsterPoolDT tMonsterPoolDT, int iFB, int iMagicProperty)
    {        
        float fDefend = tMonsterPoolDT.m_RoleBuff.f_GetPropertyDefend(iFB, iMagicProperty);
        return fDefend;
    }

    /// <summary>
    /// The three f_GetFPAttack overloads differ only in how they reach the table row. Each passes
    /// the base iFP and basicLV, not the extended FP, to f_CalcFP.
    /// </summary>
    public static int f_GetFPAttack(RoleControl tRoleControl, string strSpellDamage)
    {
        int iFP = tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iFP;
        int iLV = tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.basicLV;
        return RolePropertyTools.f_CalcFP(strSpellDamage, iFP,iLV);
    }

    public static int f_GetFPAttack(MonsterPoolDT tMonsterPoolDT, string strSpellDamage)
    {
        int iFP = tMonsterPoolDT.m_GameNpcDT.iFP;
        int iLV = tMonsterPoolDT.m_GameNpcDT.basicLV;
        return RolePropertyTools.f_CalcFP(strSpellDamage, iFP, iLV);
    }

    public static int f_GetFPAttack(GameNpcDT tGameNpcDT, string strSpellDamage)
    {
        int iFP = tGameNpcDT.iFP;
        int iLV = tGameNpcDT.basicLV;
        return RolePropertyTools.f_CalcFP(strSpellDamage,iFP,iLV);
    }

    /// <summary>
    /// If the formula contains "PP", the local player's PlayerFP replaces it and "FP" is not
    /// substituted at all. So only one of the two tokens is ever filled in. "FP*2+10" with iFP 50
    /// is evaluated as "50*2+10".
    /// </summary>
    public static int f_CalcFP(string ppSQL, int iFP)
    {
        string strFP = string.Empty;
        if (ppSQL.IndexOf("PP") != -1)
        {
            int iPlayerFP = StaticValue.m_PlayerDT.m_PlayerLvDT.PlayerFP;
            strFP = ppSQL.Replace("PP", iPlayerFP.ToString());
        }
        else
        {
            strFP = ppSQL.Replace("FP", iFP.ToString());
        }
        int iReNum = ccMath.CalcByCalcParenthesesExpression(strFP);
        return iReNum;
    }
    /// <summary>
    /// Like the two-argument version, then also replaces "LV" with the level. "LV*3+FP" with iFP 40
    /// and level 5 becomes "5*3+40".
    /// </summary>
    public static int f_CalcFP( string ppSQL, int iFP,int iLV)
    {
        string strFP = string.Empty;
        if (ppSQL.IndexOf("PP") != -1)
        {
            int iPlayerFP = StaticValue.m_PlayerDT.m_PlayerLvDT.PlayerFP;
            strFP = ppSQL.Replace("PP", iPlayerFP.ToString());
        }
        else
        {
            strFP = ppSQL.Replace("FP", iFP.ToString());
        }
        strFP = strFP.Replace("LV",iLV.ToString());
        int iReNum = ccMath.CalcByCalcParenthesesExpression(strFP);
        return iReNum;
    }

    /// <summary>
    /// Returns only the flat m_iDefend as an int, with no buff part, unlike
    /// f_GetDefend(MonsterPoolDT, int).
    /// </summary>
    public static int f_GetDefend(RoleControl tRoleControl)
    {
        int iDefend = tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_iDefend;
        return iDefend;
    }

    public static float f_GetBaseMoveSpeed(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_GameNpcDT.fMoveSpeed;
    }

    /// <summary>
    /// A stopped role reports 0 whatever its modifiers. Otherwise base plus extension is clamped at
    /// 0: base 3.5 with extension -5 gives 0, not -1.5.
    /// </summary>
    public static float f_GetMoveSpeed(MonsterPoolDT tMonsterPoolDT)
    {
        if (tMonsterPoolDT.m_HeroExtendDataDT.m_bStop)
        {
            return 0;
        }
        float iSpeed = tMonsterPoolDT.m_GameNpcDT.fMoveSpeed + tMonsterPoolDT.m_HeroExtendDataDT.m_iNow_MoveSpeed;        
        if (iSpeed < 0)
        {
            iSpeed = 0;
        }
        return iSpeed;
    }

    public static void f_SetCanMove(MonsterPoolDT tMonsterPoolDT)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_bStop = false;
    }

    public static void f_SetStop(MonsterPoolDT tMonsterPoolDT)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_bStop = true;
    }

    /// <summary>
    /// Accumulates, so a slow of -2 is lifted by a later call with +2.
    /// </summary>
    public static void f_ChangeExtendMoveSpeed(MonsterPoolDT tMonsterPoolDT, float fSpeed)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_iNow_MoveSpeed += fSpeed;
    }

    public static float f_GetView(MonsterPoolDT tMonsterPoolDT)
    { 
        float fView = tMonsterPoolDT.m_GameNpcDT.fViewSize ;
        return fView;
    }

    public static float f_GetView(RoleControl tRoleControl)
    {
        return tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.fViewSize;
    }

    public static EM_ROLE_TYPE f_GetRoleType(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_Role_Type;
    }

    public static EM_ROLE_TYPE f_GetRoleType(RoleControl tRoleControl)
    {
        return tRoleControl.f_Get_MonsterPoolDT().m_Role_Type;
    }

    public static EM_AI_TYPE f_GetAIType(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_AI_Type;
    }

    public static EM_AI_TYPE f_GetAIType(RoleControl tRoleControl)
    {
        return tRoleControl.f_Get_MonsterPoolDT().m_AI_Type;
    }

    /// <summary>
    /// Base cooldown plus the slot's extension: 8 with m_iNow_MagicCDTime2 of -2 gives 6 for slot
    /// 2.
    /// </summary>
    public static float f_GetMagicCoolDown(RoleControl tRoleControl, MagicDT tMagicDT)
    {
        float fExtendTime = f_GetExtendMagicCD(tRoleControl, tMagicDT);
        return tMagicDT.fCoolDown + fExtendTime;
    }

    /// <summary>
    /// Only iIndex 1 to 4 maps to an extension field. Any other index gets no adjustment.
    /// </summary>
    public static float f_GetExtendMagicCD(RoleControl tRoleControl, MagicDT tMagicDT)
    {
        if (tMagicDT.iIndex == 1)
        {
            return tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_iNow_MagicCDTime1;
        }
        else if (tMagicDT.iIndex == 2)
        {
            return tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_iNow_MagicCDTime2;
        }
        else if (tMagicDT.iIndex == 3)
        {
            return tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_iNow_MagicCDTime3;
        }
        else if (tMagicDT.iIndex == 4)
        {            
            return tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_iNow_MagicCDTime4;
        }
        return 0;
    }

    public static int f_GetRoleProperty(RoleControl tRoleControl)
    {
        return tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iProperty;
    }

    public static int f_GetRoleProperty(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_GameNpcDT.iProperty;
    }

    /// <summary>
    /// m_iTmpMaxHp is the timed part set by f_AddHP_Limit and cleared by f_Reset_HP_Limit.
    /// </summary>
    public static int f_GetMaxHP(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_GameNpcDT.HP + tMonsterPoolDT.m_iTmpMaxHp + tMonsterPoolDT.m_HeroExtendDataDT.m_iHP;
    }

    public static int f_GetHP(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_iHp ;
    }

    /// <summary>
    /// Regeneration uses the base table HP, not f_GetMaxHP. Integer math: HP 1000 and HPS 5 give
    /// 1000 * 5 / 250 = 20. A zero HPS sum or zero base HP returns 0.
    /// </summary>
    public static int f_GetRecover(MonsterPoolDT tMonsterPoolDT)
    {
        int iHPS = tMonsterPoolDT.m_HeroExtendDataDT.m_iHPS + tMonsterPoolDT.m_GameNpcDT.HPS;
        
        if (iHPS == 0 || tMonsterPoolDT.m_GameNpcDT.HP == 0)
        {
            return 0;
        }
        return tMonsterPoolDT.m_GameNpcDT.HP * iHPS / 250;
    }

    public static void f_ChangeExtendRecover(MonsterPoolDT tMonsterPoolDT, int iData)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_iHPS += iData;
    }

    public static float f_GetBeHealth(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_HeroExtendDataDT.m_fBeHealth;
    }

    public static void f_ChangeBeHealth(MonsterPoolDT tMonsterPoolDT, float fData)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_fBeHealth += fData;
    }

    public static float f_GetHealthNum(RoleControl tRoleControl)
    {
        float fHealthNum = 1;
        fHealthNum = tRoleControl.f_Get_MonsterPoolDT().m_RoleBuff.f_GetHealthNum();
        return fHealthNum;
    }
    

    public static float f_GetHealth(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_HeroExtendDataDT.m_fHealth;
    }

    /// <summary>
    /// The timed max is the full current max times fData, and the current HP grows by current HP
    /// times fData. With max 1000, HP 800 and fData 0.5, m_iTmpMaxHp becomes 500 and HP becomes
    /// 1200. Only the latest m_iTmpHp is kept, and f_Reset_HP_Limit removes exactly that amount.
    /// </summary>
    public static void f_AddHP_Limit(MonsterPoolDT tMonsterPoolDT, float fData)
    {
        //增加限时的HP         
        tMonsterPoolDT.m_iTmpMaxHp = (int)(RolePropertyTools.f_GetMaxHP(tMonsterPoolDT) * fData);        
        tMonsterPoolDT.m_iTmpHp = (int)(RolePropertyTools.f_GetHP(tMonsterPoolDT) * fData);
        tMonsterPoolDT.m_iHp += tMonsterPoolDT.m_iTmpHp;
        
    }

    public static void f_Reset_HP_Limit(MonsterPoolDT tMonsterPoolDT, float fData)
    {
        //重置限时的HP
        tMonsterPoolDT.m_iHp -= tMonsterPoolDT.m_iTmpHp;
        // Continuing the example: if HP has fallen to 300, subtracting 400 gives -100, which the
        // clamp below raises to 0.
        tMonsterPoolDT.m_iTmpMaxHp = 0;
        tMonsterPoolDT.m_iTmpHp = 0;
        if (tMonsterPoolDT.m_iHp < 0)
        {
            tMonsterPoolDT.m_iHp = 0;
        }        
    }    

    public static void f_ChangeHealth(MonsterPoolDT tMonsterPoolDT, float fData)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_fHealth += fData;
    }

    /// <summary>
    /// Sets the lock flag, drops queued casts, then puts the AI into waiting. The role must have a
    /// RoleControl, because its result is used without a null check.
    /// </summary>
    public static void f_SetLock(MonsterPoolDT tMonsterPoolDT)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_bLock = true;

        //清除施法队列
        RoleTools.f_GetRoleControl(tMonsterPoolDT).f_GetMagicPool().f_CancelMagicAttack();
        //改成等待
        RoleTools.f_GetRoleControl(tMonsterPoolDT).f_GetBaseAI().f_Wait();

        // Only the local player's own hero notifies the UI. Lock and unlock broadcast the same
        // message and -99, so the message alone does not tell which one happened.
        if (tMonsterPoolDT.m_iUserId == StaticValue.m_PlayerDT.m_iUserId && tMonsterPoolDT.m_Role_Type == EM_ROLE_TYPE.HERO)
        {
            glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.NOOB_UI_SKILL_LOCK, -99);
        }
    }

    /// <summary>
    /// Unlike f_SetLock, this leaves the cast queue alone and only clears the flag and resets the
    /// AI to waiting.
    /// </summary>
    public static void f_SetUnLock(MonsterPoolDT tMonsterPoolDT)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_bLock = false;
        RoleTools.f_GetRoleControl(tMonsterPoolDT).f_GetBaseAI().f_Wait();

        if (tMonsterPoolDT.m_iUserId == StaticValue.m_PlayerDT.m_iUserId && tMonsterPoolDT.m_Role_Type == EM_ROLE_TYPE.HERO)
        {
            glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.NOOB_UI_SKILL_LOCK, -99);
        }
    }

    public static int f_GetBaseReBirthTime(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_GameNpcDT.iReviveTime;
    }

    /// <summary>
    /// f_ChangeReBirthTime accumulates into the extension added here, while f_GetBaseReBirthTime
    /// ignores it.
    /// </summary>
    public static int f_GetMaxReBirthTime(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_GameNpcDT.iReviveTime + tMonsterPoolDT.m_HeroExtendDataDT.m_iReviveTime;
    }

    public static void f_ChangeReBirthTime(MonsterPoolDT tMonsterPoolDT, int iData)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_iReviveTime += iData;
    }

    public static float f_GetAllMagicFailRand(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_HeroExtendDataDT.m_fAllMagicFailRand;
    }

    public static void f_ChangeAllMagicFailRand(MonsterPoolDT tMonsterPoolDT, float fData)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_fAllMagicFailRand += fData;
    }

    public static void f_SetLockMagic2(MonsterPoolDT tMonsterPoolDT)
    {
        tMonsterPoolDT.m_RoleMagic.f_SetLockMagic(2);
    }

    public static void f_SetUnLockMagic2(MonsterPoolDT tMonsterPoolDT)
    {
        tMonsterPoolDT.m_RoleMagic.f_UnSetLockMagic(2);
    }

    /// <summary>
    /// The RoleMagic cooldown is truncated to int before adding the slot-2 extension. That is the
    /// same field f_GetExtendMagicCD reads for index 2 and f_ChangeMagic2CDTime adds to.
    /// </summary>
    public static int f_GetMagic2CDTime(MonsterPoolDT tMonsterPoolDT)
    {        
        int iTime = (int)tMonsterPoolDT.m_RoleMagic.f_GetMagic2CDTime();
        return iTime + tMonsterPoolDT.m_HeroExtendDataDT.m_iNow_MagicCDTime2;
    }
    
    public static void f_ChangeMagic2CDTime(MonsterPoolDT tMonsterPoolDT, int iData)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_iNow_MagicCDTime2 += iData;
    }



    /// <summary>
    /// f_GetAttackLevelNum reads the stored listeners whenever it runs.
    /// </summary>
    public static void f_AddHPListen(MonsterPoolDT tMonsterPoolDT, int iCommand,int iHP,float fAttackLevelNum,BuffDT tBuffDT)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.f_AddHPListen(iCommand, iHP,fAttackLevelNum,tBuffDT);
    }

    /// <summary>
    /// Removal is keyed only by command and HP threshold, not by level or buff.
    /// </summary>
    public static void f_RemoveHPListen(MonsterPoolDT tMonsterPoolDT, int iCommand, int iHP)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.f_RemoveHPListen(iCommand, iHP);
    }

    public static bool f_GetInvincible(MonsterPoolDT tMonsterPoolDT)
    {
        return tMonsterPoolDT.m_HeroExtendDataDT.m_bInvincible;
    }

    /// <summary>
    /// The invincible flag is set outright, not counted, so a single f_SetUnInvincible clears it
    /// however many times it was set.
    /// </summary>
    public static void f_SetInvincible(MonsterPoolDT tMonsterPoolDT)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_bInvincible = true;
    }

    public static void f_SetUnInvincible(MonsterPoolDT tMonsterPoolDT)
    {
        tMonsterPoolDT.m_HeroExtendDataDT.m_bInvincible = false;
    }



    
}
