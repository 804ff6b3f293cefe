/*
 * Holds the skills one role can cast, each stamped with a positive slot index and kept in
 * m_DataList in the order added. f_Add fills the list from the skill config, and f_Update must run
 * every frame with the owning RoleControl to tick timed skills, count cooldowns down and re-apply
 * aura buffs. The query methods pick castable skills by slot, list or distance for AI and UI.
 * f_Attack, f_Attack2 and f_MagicAttackForUI2Me parse a skill's SpellDamage entries, find targets
 * through RoleTools and spawn magic balls via RoleControl. Cooldown changes for the local player's
 * hero are broadcast to the UI through the game message pool.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

public class RoleMagic
{
    int m_iId = 0;
    /// <summary>
    /// Countdown shared by all skills for ReflashMagicBuf; once it reaches zero or below it is
    /// reloaded from intervalTime, so aura buffs are re-applied about every 0.1 seconds.
    /// </summary>
    float interval = 0;
    string[] aBuf = null;
    float intervalTime = 0.1f;
    /// <summary>
    /// Skills in insertion order; lookups by slot or Id return the first match. f_Destory sets it
    /// to null, after which f_Update, f_GetMagicDT and f_GetMagicID return early instead of
    /// dereferencing it.
    /// </summary>
    List<MagicDT> m_DataList = new List<MagicDT>();
    float m_fFpsTime = 1;
    public RoleMagic(int iId)
    {
        f_SetInfor(iId);
    }

    public void f_SetInfor(int iId)
    {
        // Example: iId 7 gives 71.
        m_iId = iId * 10 + 1;
    }

    /// <summary>
    /// Unlike f_Reset this leaves the list null, so the object must not be refilled afterwards.
    /// </summary>
    public void f_Destory()
    {
        m_DataList.Clear();
        m_DataList = null;
    }
    
    public void f_Reset()
    {
        m_DataList.Clear();
    }

    /// <summary>
    /// 将技能加入摇杆技能中，由摇杆技能自动释放。
    /// </summary>
    public bool f_Add(MagicDT tMagicDT , int iIndex)
    {
        // Slot indexes must be positive; slot 0, negatives or a null skill add nothing and return
        // false.
        if (iIndex <= 0 || tMagicDT == null)
        {
            return false;
        }
        tMagicDT.iIndex = iIndex;
        // Seeds the timed-skill countdown with its period; f_Update fires the skill when this
        // drops below zero.
        tMagicDT.fTimeMagicFrame = tMagicDT.iTimeMagic;
        m_DataList.Add(tMagicDT);
        return true;
    }

    public bool f_Add(int iMagicId, int iIndex,int iAttackAnimation, EM_MagicGetWay tEM_MagicGetWay)
    {
        if (iIndex <= 0 || iMagicId <= 0)
        {
            return false;
        }
        // Looks the skill up in the config pool by id; a missing id is reported and nothing is
        // added.
        MagicDT tMagicDT = glo_Main.GetInstance().m_SC_Pool.m_MagicSC.f_Get(iMagicId);
        if (tMagicDT == null)
        {
            MessageBox.ASSERT("没有找到技能：" + iMagicId);
            return false;
        }

        // For each of ACTc, ACThit and ACTb that contains no M and has no resolved image data yet,
        // the matching m_MagicPngDT field is looked up once and cached on the MagicDT. ACTc and
        // ACTb use their first ';'-separated id, e.g. "12;5" gives 12.
        if (MagicTools.f_CheckIsMagic2(tMagicDT.ACTc) == false && tMagicDT.m_MagicPngDT_ACTc == null)
        {
            int[] _iID = ccMath.f_String2ArrayInt(tMagicDT.ACTc, ";");
            tMagicDT.m_MagicPngDT_ACTc = glo_Main.GetInstance().m_SC_Pool.m_MagicPngSC.f_Get(_iID[0]);
        }       
        if (MagicTools.f_CheckIsMagic2(tMagicDT.ACThit) == false && tMagicDT.m_MagicPngDT_ACThit == null && MagicTools.f_CheckIsMagic2(tMagicDT.ACThit) == false)
        {
            // ACThit is parsed as one integer rather than split.
            tMagicDT.m_MagicPngDT_ACThit = glo_Main.GetInstance().m_SC_Pool.m_MagicPngSC.f_Get(ccMath.atoi(tMagicDT.ACThit));
        }
        if (MagicTools.f_CheckIsMagic2(tMagicDT.ACTb) == false && tMagicDT.m_MagicPngDT_ACTb == null)
        {
            int[] _iID = ccMath.f_String2ArrayInt(tMagicDT.ACTb, ";");
            tMagicDT.m_MagicPngDT_ACTb = glo_Main.GetInstance().m_SC_Pool.m_MagicPngSC.f_Get(_iID[0]);
        }      
        
        // Stamps slot, how the skill was obtained, attack animation and timed-skill countdown on
        // the MagicDT returned by the lookup before storing it.
        tMagicDT.iIndex = iIndex;
        tMagicDT.iMagicGetWay = (int)tEM_MagicGetWay;
        tMagicDT.iAttackAnimation = iAttackAnimation;
        tMagicDT.fTimeMagicFrame = tMagicDT.iTimeMagic;
        m_DataList.Add(tMagicDT);
        return true;
    }

    /// <summary>
    /// 获取技能释放距离 如果Id，为之前设置的id
    /// 针对摇杆释放技能中，使用。
    /// </summary>
    public float f_GetRang(int iIndex)
    {
        if (m_DataList.Count == 0)
        {
            return 0;
        }
        // Indexes by list position, not by the stored iIndex: argument 1 reads the first added
        // skill. An argument past the end gives 0; it must be at least 1.
        iIndex--;
        if (iIndex >= m_DataList.Count)
        {
            return 0;
        }
        return m_DataList[iIndex].fCastingRange;
    }

    public int f_GetMagicIndex(int iMagicId)
    {
        // First skill with this Id wins; -1 when none matches.
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].Id == iMagicId)
            {
                return m_DataList[i].iIndex;
            }
        }
        return -1;
    }
    public MagicDT f_GetMagicDT(int iIndex)
    {
        if (m_DataList == null)
        {
            return null;
        }
        if (m_DataList.Count == 0)
        {
            return null;
        }
        // Returns the first skill whose stored slot matches, or null.
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].iIndex == iIndex)
            {
                return m_DataList[i];
            }
        }
        return null;
    }

    public int f_GetMagicID(int iIndex)
    {
        if (m_DataList == null)
        {
            return -1;
        }
        if (m_DataList.Count == 0)
        {
            return -1;
        }
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].iIndex == iIndex)
            {
                return m_DataList[i].Id;
            }
        }
        return -1;
    }

    /// <summary>
    /// 手动摇杆移除技能
    /// </summary>
    public bool f_Remove(int iMagicId)
    {
        // Removes only the first entry with this Id; a second copy of the same skill stays.
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].Id == iMagicId)
            {
                m_DataList.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 手动摇杆移除技能
    /// </summary>
    /// <param name="iIndex">技能序号</param>
    public bool f_RemoveForIndex(int iIndex)
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].iIndex == iIndex)
            {
                m_DataList.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public void f_Update(RoleControl tRoleControl,bool bForce = false)
    {
        if (m_DataList == null)
        {
            return;
        }
        if (m_DataList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < m_DataList.Count; i++)
        {
         
            // Timed skills (iTimeMagic > 0) fire on their own timer and skip the cooldown branch
            // below. Example: iTimeMagic 5 fires about every 5 seconds; a refused cast
            // (f_Attack_TimeMagic false, e.g. in Battle state) retries 1 second later.
            if (m_DataList[i].iTimeMagic > 0)
            {
                m_DataList[i].fTimeMagicFrame -= Time.deltaTime;
                if (m_DataList[i].fTimeMagicFrame < 0)
                {
                    if (f_Attack_TimeMagic(tRoleControl, m_DataList[i]) == false)
                    {
                        m_DataList[i].fTimeMagicFrame = 1;
                    }
                    else
                    {
                        m_DataList[i].fTimeMagicFrame = m_DataList[i].iTimeMagic;
                    }
                }
                continue;
            }
            // Normal skills count their cooldown down; on crossing zero it is clamped to exactly
            // 0, which the usability checks test with ==, and the UI gets a final update.
            if (m_DataList[i].fMagicCDTime > 0)
            {
                m_DataList[i].fMagicCDTime -= Time.deltaTime;
                if (m_DataList[i].fMagicCDTime < 0)
                {
                    m_DataList[i].fMagicCDTime = 0;
                    UpdateMagicTime(tRoleControl, m_DataList[i], true);
                }
                else
                {
                    UpdateMagicTime(tRoleControl, m_DataList[i]);
                }
            }
        }
        // Runs after every frame's cooldown pass; the buff refresh throttles itself unless bForce
        // is set.
        ReflashMagicBuf(tRoleControl, bForce);
    }

    void UpdateMagicTime(RoleControl tRoleControl,MagicDT tMagicDT,bool bForceMsg = false)
    {
        // Only the local player's own hero reports cooldown to the UI; every other role returns
        // here.
        if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId == StaticValue.m_PlayerDT.m_iUserId
           && tRoleControl.f_Get_MonsterPoolDT().m_Role_Type == EM_ROLE_TYPE.HERO)
        {
        }
        else
        {
            return;
        }
      
        float fCoolDown = RolePropertyTools.f_GetMagicCoolDown(tRoleControl, tMagicDT);
        // Remaining fraction of the cooldown: 2.5 s left of 10 s gives 0.25. This is float
        // division, so a zero cooldown yields infinity or NaN rather than an exception.
        float f = tMagicDT.fMagicCDTime / fCoolDown;
        UpdateRoleInforDT tUpdateRoleInforDT = new UpdateRoleInforDT();
        tUpdateRoleInforDT.iRoleId = tRoleControl.f_Get_MonsterPoolDT().m_iId;
        // fData1 carries the slot index so the receiver can tell which skill button the fraction
        // belongs to.
        tUpdateRoleInforDT.fData1 = tMagicDT.iIndex;
        tUpdateRoleInforDT.fData2 = f;
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.UPDATEHEROMAGIC, tUpdateRoleInforDT);
    }

    void ReflashMagicBuf(RoleControl tRoleControl,bool bForce = false)
    {
        // With bForce the refresh runs immediately and the shared countdown is left untouched.
        if (bForce == false)
        {
            interval -= Time.deltaTime;
            if (interval > 0)
            {
                return;
            }
            interval = intervalTime;
        }
        List<MonsterPoolDT> tList = null;
        int i = 0;
        int k = 0;
        foreach (MagicDT _MagicDT in m_DataList)
        {
            if (_MagicDT.aBuff == null)
            {
                continue;
            }
            // aBuff and aTartget are parallel arrays: aTartget[i] selects the target check used
            // for buff i.
            for(i = 0;i < _MagicDT.aBuff.Length ;i++ )
            {
                // Only PutToMe buffs are refreshed here, on every role within fEffectRange of this
                // role that passes the check; other buff kinds are left to other code paths.
                if (_MagicDT.aBuff[i].iEffect == (int)EM_ToolEffect.PutToMe)
                {
                    tList = RoleTools.f_GetRangEffectRole(tRoleControl, tRoleControl.f_Get_MonsterPoolDT(),_MagicDT.fEffectRange, _MagicDT.aTartget[i],false, _MagicDT.iAttackTarget);
                    foreach (MonsterPoolDT tTo in tList)
                    {
                        RoleTools.f_AddBuf50X40X(tRoleControl, tTo, _MagicDT, _MagicDT.aBuff[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取可用技能的List
    /// </summary>
    public void f_GetCanUseMagic(ref List<MagicDT> aMagicDTList)
    {
        // A skill qualifies only when its cooldown is exactly 0, fSucRand is at least 1, it is
        // unlocked, its fCoolDown is non-zero and it is not a timed skill.
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if(m_DataList[i].fMagicCDTime == 0)
            {
                if(m_DataList[i].fSucRand < 1)
                {
                    continue;
                }
                if (m_DataList[i].m_bLockMagic == true)
                {
                    continue;
                }
                if (m_DataList[i].fCoolDown == 0)
                {
                    continue;
                }
                if(m_DataList[i].iTimeMagic > 0)
                {
                    continue;
                }
                aMagicDTList.Add(m_DataList[i]);
            }
        }
        // Results are appended to the caller's list without clearing it, and the whole list,
        // earlier items included, is reversed so later-added skills come first.
        if (aMagicDTList.Count > 1)
        {
            aMagicDTList.Reverse();
        }
    }

    public void f_GetCanUseMagicForIndex(int iIndex,ref List<MagicDT> aMagicDTList )
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            // Same conditions as f_GetCanUseMagic but limited to one slot; adds at most one skill
            // and never reverses.
            if (m_DataList[i].iIndex == iIndex)
            {
                if (m_DataList[i].m_bLockMagic == true)
                {
                    continue;
                }
                if (m_DataList[i].iTimeMagic > 0)
                {
                    continue;
                }
                if (m_DataList[i].fMagicCDTime == 0)
                {
                    if (m_DataList[i].fSucRand < 1)
                    {
                        continue;
                    }
                    if (m_DataList[i].fCoolDown == 0)
                    {
                        continue;
                    }
                    aMagicDTList.Add(m_DataList[i]);
                    break;
                }
            }
        }
    }
    public MagicDT f_GetCanUseMagicForIndex(int iIndex)
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            // Returns the first usable skill in the slot under the same conditions, or null when
            // none passes.
            if (m_DataList[i].iIndex == iIndex)
            {
                if (m_DataList[i].m_bLockMagic == true)
                {
                    continue;
                }
                if (m_DataList[i].iTimeMagic > 0)
                {
                    continue;
                }
                if (m_DataList[i].fMagicCDTime == 0)
                {
                    if (m_DataList[i].fSucRand < 1)
                    {
                        continue;
                    }
                    if (m_DataList[i].fCoolDown == 0)
                    {
                        continue;
                    }
                    return m_DataList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 自动查找技能进行攻击
    /// </summary>
    /// <param name="fDis">距离</param>
    public MagicDT f_AutoSelMagicAttack(float fDis)
    {
        MagicDT tMagicDT = null;
        for (int i = 0; i < m_DataList.Count; i++) 
        {
            // Picks the first skill in list order that is off cooldown, unlocked and whose
            // fCastingRange strictly exceeds fDis; unlike f_GetCanUseMagic it ignores fSucRand,
            // fCoolDown and timed skills. Example: ranges 3 and 6 with fDis 5 select the range-6
            // skill; null when none reaches.
            if(m_DataList[i].fMagicCDTime > 0 || m_DataList[i].m_bLockMagic == true)
            {continue;}
            if (m_DataList[i].fCastingRange > fDis)
            {
                tMagicDT = m_DataList[i];
                break;
            }
        }
        return tMagicDT;
    }

    public void f_SetLockMagic(int iIndex)
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].iIndex == iIndex)
            {
                m_DataList[i].m_bLockMagic = true;
                // Lock and unlock send the same message carrying only the slot index, so listeners
                // must read m_bLockMagic to learn the new state.
                glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.NOOB_UI_SKILL_LOCK, iIndex);
                break;
            }
        }
    }
    public void f_UnSetLockMagic(int iIndex)
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].iIndex == iIndex)
            {
                m_DataList[i].m_bLockMagic = false;
                glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.NOOB_UI_SKILL_LOCK, iIndex);
                break;
            }
        }
    }
    
    /// <summary>
    ///  是否攻击成功
    /// </summary>
    public bool f_Attack_TimeMagic(RoleControl tRoleControl, MagicDT tMagicDT)
    {

        Vector3 tTagPos = tRoleControl.transform.position;
        // Refuses while the AI is in Battle state, which makes f_Update retry after 1 second.
        if (tRoleControl.f_GetBaseAI().f_GetRoleStatic() == EM_AIStatic.Battle)
        {
            return false;
        }
        // Casts at the role's own position with no explicit target.
        return tRoleControl.f_MagicAttack(tRoleControl.f_Get_MonsterPoolDT(), null, tMagicDT, tTagPos, true);
    }

    /// <summary>
    /// 释放技能 技能释放形式中2
    /// </summary>
    public void f_Attack2(RoleControl tRoleControl, MagicDT tMagicDT, Vector3 tUsePos)
    {

        // Casting type 2 first spawns one untargeted ball at tUsePos; the damage entries below
        // still run afterwards.
        if (tMagicDT.CastingType == 2)
        {
            StartMagicAttack(tRoleControl, null, null, tMagicDT, 0, 0, tUsePos);
        }
        RoleControl tBeMonsterRoleControl = null;

        string[] aSpellDamage = null;
        int iCheckType;
        int iOpType;
        int iMagicAttackNum = 0;
        for (int i = 0; i < tMagicDT.SpellDamage.Length; i++)
        {
            if (tMagicDT.SpellDamage[i] == string.Empty)
            {
                continue;
            }
            // Each non-empty SpellDamage entry is "check;op;value": check selects how targets are
            // found, op 0 means no damage number, otherwise value is turned into one by
            // RolePropertyTools.f_GetFPAttack.
            aSpellDamage = ccMath.f_String2ArrayString(tMagicDT.SpellDamage[i], ";");
            if (aSpellDamage.Length < 3)
            {
                MessageBox.ASSERT("技能" + tMagicDT.Id + "脚本SpellDamage错误：" + tMagicDT.SpellDamage[i]);
            }
            iCheckType = ccMath.atoi(aSpellDamage[0]);
            iOpType = ccMath.atoi(aSpellDamage[1]);
            // Only check types 1, 10 and 11 are expected here; other types are reported and still
            // processed.
            if (iCheckType != 10 && iCheckType != 11 && iCheckType != 1)
            {
                MessageBox.ASSERT("技能释放形式2 检测范围不为10和11，" + tMagicDT.Id + "-" + tMagicDT.SpellDamage[i]);
            }

            if (iOpType == 0)
            {
                iMagicAttackNum = 0;
            }
            else
            {
                iMagicAttackNum = RolePropertyTools.f_GetFPAttack(tRoleControl, aSpellDamage[2]) ;
            }

            // Targets are searched around tUsePos, not around the caster, using fEffectRange.
            List<MonsterPoolDT> tList = RoleTools.f_GetRangEffectRole(tRoleControl, tUsePos,  tRoleControl.f_Get_MonsterPoolDT().m_iUserId, tMagicDT.fEffectRange, iCheckType, false, tMagicDT.iAttackTarget);
            // The skill sound plays once per entry when at least one role is hit.
            if (tList.Count > 0 && tMagicDT.iMagicSound > 0)
            {
                SoundPool.GetInstance().f_PlaySound(tMagicDT.iMagicSound, true, -99);
            }
            foreach (MonsterPoolDT _MonsterPoolDT in tList)
            {
                StartMagicAttack(tRoleControl, _MonsterPoolDT, null, tMagicDT, iOpType, iMagicAttackNum, tUsePos);
            }
        }
        // After the damage pass the cooldown restarts for every list entry with this Id and the UI
        // is told.
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].Id == tMagicDT.Id)
            {
                m_DataList[i].fMagicCDTime = RolePropertyTools.f_GetMagicCoolDown(tRoleControl, tMagicDT);
                UpdateMagicTime(tRoleControl, tMagicDT, true);
            }
        }
    }

    public void f_Attack(RoleControl tRoleControl,MonsterPoolDT tBeMonsterPoolDT, BuildInfor tBuildInfor,MagicDT tMagicDT,Vector3 tUsePos)
    {
        // Cooldown starts before anything else, so it is spent even when the cast returns early
        // for an untargeted type or a missing target object.
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].Id == tMagicDT.Id)
            {
                m_DataList[i].fMagicCDTime = RolePropertyTools.f_GetMagicCoolDown(tRoleControl, tMagicDT);
                UpdateMagicTime(tRoleControl, tMagicDT, true);   
            }
        }

        // Types 2, 3 and 5 spawn one untargeted ball at tUsePos and skip SpellDamage entirely.
        if (tMagicDT.CastingType == 2 || tMagicDT.CastingType == 3 || tMagicDT.CastingType == 5)
        {
            StartMagicAttack(tRoleControl, null, null, tMagicDT, 0, 0, tUsePos);
            return;
        }

      
        RoleControl tBeMonsterRoleControl = null;

        if (tBeMonsterPoolDT != null)
        {
            // A target whose pool entry has no scene object aborts the cast after the cooldown has
            // already started.
            if (tBeMonsterPoolDT.m_RoleObj == null)
            {
                MessageBox.DEBUG("eeeeeeeeeeeeee");
                return;
            }
            tBeMonsterRoleControl = tBeMonsterPoolDT.m_RoleObj.GetComponent<RoleControl>();
        }
        // A skill whose only SpellDamage entry is empty behaves like the untargeted types.
        if (tMagicDT.SpellDamage.Length == 1 && tMagicDT.SpellDamage[0] == string.Empty)
        {
            StartMagicAttack(tRoleControl, null, null, tMagicDT, 0, 0, tUsePos);
            return;
        }
        string[] aSpellDamage = null;
        int iCheckType;
        int iOpType;
        int iMagicAttackNum = 0;
        for (int i = 0; i < tMagicDT.SpellDamage.Length; i++)
        {
            if(tMagicDT.SpellDamage[i] == string.Empty)
            {continue;}
            aSpellDamage = ccMath.f_String2ArrayString(tMagicDT.SpellDamage[i], ";");
            if (aSpellDamage.Length < 3)
            {
                MessageBox.ASSERT("技能" + tMagicDT.Id + "脚本SpellDamage错误：" + tMagicDT.SpellDamage[i]);
            }
            iCheckType = ccMath.atoi(aSpellDamage[0]);
            iOpType = ccMath.atoi(aSpellDamage[1]);
            if (iOpType == 0)
            {
                iMagicAttackNum = 0;
            }
            else
            {
                iMagicAttackNum = RolePropertyTools.f_GetFPAttack(tRoleControl, aSpellDamage[2]);
            }

           
            // With a role target, both roles and buildings within fEffectRange of that target are
            // hit; the sound plays once if anything was hit.
            if (tBeMonsterPoolDT != null) 
            {
                //判断是攻击怪或是英雄
                List<MonsterPoolDT> tList = RoleTools.f_GetRangEffectRole(tRoleControl, tBeMonsterRoleControl.f_Get_MonsterPoolDT(), tMagicDT.fEffectRange, iCheckType, false, tMagicDT.iAttackTarget);
                bool a = false;
                foreach (MonsterPoolDT _MonsterPoolDT in tList)
                {
                    a = true;
                    StartMagicAttack(tRoleControl, _MonsterPoolDT, null, tMagicDT, iOpType, iMagicAttackNum, tUsePos);
                }

                List<BuildInfor> tList2 = RoleTools.f_GetRangEffectBuild(tRoleControl, tBeMonsterRoleControl.f_Get_MonsterPoolDT(), tMagicDT.fEffectRange, iCheckType, false, tMagicDT.iAttackTarget);
                foreach (BuildInfor _BuildInfor in tList2)
                {
                    a = true;
                    StartMagicAttack(tRoleControl, null, _BuildInfor, tMagicDT, iOpType, iMagicAttackNum, tUsePos);
                }
                if (a && tMagicDT.iMagicSound > 0)
                {
                    SoundPool.GetInstance().f_PlaySound(tMagicDT.iMagicSound, true, -99);
                }
            }
            // A building target is handled separately within the same entry; a dead building is
            // skipped for this entry only.
            if (tBuildInfor != null)
            {
                if (RoleTools.f_CheckBuildIsDie(tBuildInfor) == true)
                {
                    continue;
                }
                if (tMagicDT.iMagicSound > 0)
                {
                    SoundPool.GetInstance().f_PlaySound(tMagicDT.iMagicSound, true, -99);
                }
                StartMagicAttack(tRoleControl, null, tBuildInfor, tMagicDT, iOpType, iMagicAttackNum, tUsePos);
            }

        }
    }
    /// <summary>
    /// Null role and null building mean RoleControl creates a ball with no target at tUsePos.
    /// </summary>
    private void StartMagicAttack(RoleControl tRoleControl, MonsterPoolDT tBeAttackMonsterPoolDT, BuildInfor tBuildInfor,MagicDT tMagicDT, int iOpType, int iMagicAttackNum, Vector3 tUsePos)
    {
        tRoleControl.f_CreateMagicBall(tMagicDT, tBeAttackMonsterPoolDT, tBuildInfor,iOpType, iMagicAttackNum, tUsePos);
    }

    public float f_GetShowMagicRang(RoleControl tRoleControl, MagicDT tMagicDT)
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].Id == tMagicDT.Id)
            {
                // Slots 1 to 3 map to the NPC's iMagicId1_v to iMagicId3_v and slot 4 to
                // iSpellH_v; any other slot is reported and the search continues, giving 0 if
                // nothing else matches.
                if (m_DataList[i].iIndex == 1)
                {
                    return tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iMagicId1_v;
                }
                else if (m_DataList[i].iIndex == 2)
                {
                    return tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iMagicId2_v;
                }
                else if (m_DataList[i].iIndex == 3)
                {
                    return tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iMagicId3_v;
                }
                else if (m_DataList[i].iIndex == 4)
                {
                    return tRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iSpellH_v;
                }
                else
                {
                    MessageBox.ASSERT("无此序号的技能");
                }
            }
        }
        return 0;
    }

    public void StartMagicAttackForFree(RoleControl tRoleControl, MagicDT tMagicDT)
    {
    }

    /// <summary>
    /// 释放子弹形式
    /// </summary>
    public bool f_MagicAttackForUI2Me(RoleControl tRoleControl, MagicDT tMagicDT,Vector3 tUsePos)
    {
        if(tMagicDT == null)
        {
            return false;
        }
        string[] aSpellDamage = null;
        int iCheckType;
        int iOpType, iMagicAttackNum = 0;
        // Reads only the first SpellDamage entry; an empty entry or fewer than three fields
        // returns false without casting.
        if (tMagicDT.SpellDamage[0] == string.Empty)
        {
            return false;
        }
        aSpellDamage = ccMath.f_String2ArrayString(tMagicDT.SpellDamage[0], ";");
        if (aSpellDamage.Length < 3)
        {
            return false;
        }
        iCheckType = ccMath.atoi(aSpellDamage[0]);
        iOpType = ccMath.atoi(aSpellDamage[1]);
        // op 0 leaves the damage number at 0.
        if (iOpType != 0)
        {
            iMagicAttackNum = RolePropertyTools.f_GetFPAttack(tRoleControl, aSpellDamage[2]);
        }
        //检测非怪物初始方式
        if (iCheckType == (int)EM_Effect_Check.EFFECT_CHECK_TYPE_BY_RANGE
         || iCheckType == (int)EM_Effect_Check.EFFECT_CHECK_TYPE_BY_RANG
         || iCheckType == (int)EM_Effect_Check.EFFECT_CHECK_TYPE_BY_RANG_BUILD)
        {
            //搜索该距离内 怪物
            List<MonsterPoolDT> tList = RoleTools.f_GetRangEffectRole(tRoleControl, tRoleControl.f_Get_MonsterPoolDT(), tMagicDT.fCastingRange, iCheckType,false, tMagicDT.iAttackTarget);
            // Searches around the caster with fCastingRange rather than fEffectRange. The three
            // range check types return true even when no role is found; any other check type
            // returns false.
            if(tList.Count == 0)
            {
                StartMagicAttackForFree(tRoleControl, tMagicDT);
            }
            else
            {
                foreach (MonsterPoolDT _MonsterPoolDT in tList)
                {
                    StartMagicAttack(tRoleControl, _MonsterPoolDT, null, tMagicDT, iOpType, iMagicAttackNum, tUsePos);
                }
            }
            return true;
        }
        return false;
    }

    //用户UI中显示技能距离
    public float f_GetMagic1RangSize()
    {
        // Requires a skill in slot 1: f_GetMagicDT returns null otherwise and reading the field
        // throws NullReferenceException.
        MagicDT tagFightPetMagicDT = this.f_GetMagicDT(1);
        return tagFightPetMagicDT.fCastingRange;
    }

    /// <summary>
    /// Same precondition for slot 2; the value is remaining cooldown seconds, 0 when ready.
    /// </summary>
    public float f_GetMagic2CDTime()
    {
        MagicDT tagFightPetMagicDT = this.f_GetMagicDT(2);
        return tagFightPetMagicDT.fMagicCDTime;
    }

    public float f_GetMagic1CDTime()
    {
        MagicDT tagFightPetMagicDT = this.f_GetMagicDT(1);
        return tagFightPetMagicDT.fMagicCDTime;
    }

    public float f_GetMagic3CDTime()
    {
        MagicDT tagFightPetMagicDT = this.f_GetMagicDT(3);
        return tagFightPetMagicDT.fMagicCDTime;
    }

    public float f_GetMagic4CDTime()
    {
        MagicDT tagFightPetMagicDT = this.f_GetMagicDT(4);
        return tagFightPetMagicDT.fMagicCDTime;
    }

    /// <summary>
    /// General form of the slot getters above, with the same requirement that the slot is filled.
    /// </summary>
    public float f_GetMagicCDTime(int num)
    {
        MagicDT tagFightPetMagicDT = this.f_GetMagicDT(num);
        return tagFightPetMagicDT.fMagicCDTime;
    }

    public void f_ResetMagicCDTime(RoleControl tRoleControl, int iIndex)
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].iIndex == iIndex)
            {
                // Restarts rather than clears the cooldown of every skill in the slot and tells
                // the UI.
                m_DataList[i].fMagicCDTime = RolePropertyTools.f_GetMagicCoolDown(tRoleControl, m_DataList[i]);
                UpdateMagicTime(tRoleControl, m_DataList[i], true);
            }
        }
    }

    //重置所有的技能CD
    public void f_ResetAllMagicCDTime(RoleControl tRoleControl)
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            // Restarts every cooldown without notifying the UI; the following f_Update ticks send
            // updates while they count down.
            m_DataList[i].fMagicCDTime = RolePropertyTools.f_GetMagicCoolDown(tRoleControl, m_DataList[i]);
        }
    }

    public void f_ResetAllMagicCDTimeFull(RoleControl tRoleControl)
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            // Makes every skill ready at once; because the value is already 0, f_Update sends no
            // UI update for these skills.
            m_DataList[i].fMagicCDTime = 0;
        }
    }
    public void f_LoadAllRes()
    {
        string tACT_ACT = string.Empty;
        if(m_DataList == null)
        {
            tACT_ACT = string.Empty;
        }
        foreach (MagicDT _MagicDT in m_DataList)
        {
            // Animation name is the first part of ACTc when it splits on ';' into exactly two
            // parts, e.g. "A;3" gives "A"; strings under two characters or other part counts pass
            // an empty name.
            if (_MagicDT.ACTc.Length < 2)
            {
                tACT_ACT = string.Empty;
            }
            else
            {
                string[] tAct = ccMath.f_String2ArrayString(_MagicDT.ACTc, ";");
                if (tAct.Length != 2)
                {
                    tACT_ACT = string.Empty;
                }
                else
                {
                    tACT_ACT = tAct[0];
                }
            }

            // Hit and bullet resources and frame data are passed on unchanged, once per skill in
            // the list.
            StaticValue.m_AnimationPool.f_LoadMagic(_MagicDT.Id, tACT_ACT, string.Empty + _MagicDT.ACThit, _MagicDT.ACTb, _MagicDT.aFrame);
        }
    }
}
