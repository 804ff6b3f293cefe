/*
 * Runs one role's skill cast as a small state machine kept in _EM_MagicStatic. f_MagicAttack
 * stores the target, skill and use position in the shared _MagicPoolDT, starts the role's slot
 * animation and enters Magic_AttackMovie. When the animation's frame event calls
 * f_MagicMovieFrameEventComplete, the cast either fires at once or enters Magic_Wait. In
 * Magic_Wait, f_Update counts down the casting time, sometimes with a warning area shown, before
 * Attack fires. Attack chooses which monsters or buildings get a magic ball and hands each one to
 * the role. f_MagicCompleteReset returns to Magic_Complete and clears the stored cast, which
 * f_IsAttacking and f_CheckIsMagic2 read.
 */
using System.Collections.Generic;
using UnityEngine;


public class MagicPool
{
    /// <summary>
    /// Holds the cast in progress: target monster or building, skill, use position and way.
    /// f_MagicAttack fills it, StartMagicAttackWait may rewrite the position and monster target,
    /// and f_MagicCompleteReset nulls the references again.
    /// </summary>
    MagicPoolDT _MagicPoolDT = new MagicPoolDT();

    bool _bAttacking = false;
    /// <summary>
    /// Current phase of the cast. It starts as Magic_Complete and moves through AttackMovie,
    /// optionally Wait, then Ball or back to Complete.
    /// </summary>
    EM_MagicStatic _EM_MagicStatic;
    RoleControl m_hRoleControl;
    /// <summary>
    /// Seconds left in the wait phase. StartMagicAttackWait sets it from the skill's fCastingTime
    /// and UpdateMagicWaitFrame lowers it each frame; -99 means no wait has run yet.
    /// </summary>
    float m_fCastingTime = -99;

    /// <summary>
    /// Starts idle with no skill or target stored, so f_IsAttacking returns false until
    /// f_MagicAttack is called.
    /// </summary>
    public MagicPool(RoleControl hRoleControl)
    {
        m_hRoleControl = hRoleControl;
        _EM_MagicStatic = EM_MagicStatic.Magic_Complete;
        _MagicPoolDT.m_BeAttackBuildInfor = null;
        _MagicPoolDT.m_BeAttackMonsterPoolDT = null;
        _MagicPoolDT.m_MagicDT = null;

    }

    void SetState(EM_MagicStatic tEM_MagicStatic)
    {
        _EM_MagicStatic = tEM_MagicStatic;
    }

    /// <summary>
    /// Must be called once per frame by the owner. Only the wait phase needs per-frame work; the
    /// other phases advance through calls and animation events.
    /// </summary>
    public void f_Update()
    {
        if (_EM_MagicStatic == EM_MagicStatic.Magic_Wait)
        {
            UpdateMagicWaitFrame();
        }

    }

    public void f_Destory()
    {
 
    }

    /// <summary>
    /// Returns false when no skill is stored, when the stored skill is slot 1, or when the state is
    /// finished; in every other case it returns true.
    /// </summary>
    public bool f_IsAttacking()
    {
        if (_MagicPoolDT.m_MagicDT == null)
        {
            return false;
        }   

        if (_MagicPoolDT.m_MagicDT.iIndex == 1)
        {
            return false;
        }


        // Comparing with 0 also treats the enum's zero value as not attacking, alongside
        // Magic_Complete.
        if (_EM_MagicStatic == EM_MagicStatic.Magic_Complete || _EM_MagicStatic == 0)
        {
            return false;
        }



        return true;
    }


    #region 神器

    /// <summary>
    /// Fires an item-based skill directly. It first resolves and caches the icon data for ACTc,
    /// ACThit and ACTb on the MagicDT, skipping strings that MagicTools.f_CheckIsMagic2 accepts. It
    /// then calls Attack with bSetStatic false, so the pool's state, animation and wait phase are
    /// left untouched. Always returns true.
    /// </summary>
    public bool f_MagicAttackForGoods(MonsterPoolDT tBeAttackMonsterPoolDT,
                                            BuildInfor tBeAttackBuildInfor,
                                            MagicDT tMagicDT, Vector3 tUsePos)
    {
        //预处理图标
        if (tMagicDT.m_MagicPngDT_ACTc == null && !MagicTools.f_CheckIsMagic2(tMagicDT.ACTc))
        {
            // ACTc can hold several ids separated by ";", and only the first one is looked up:
            // "12;15" gives 12. ACTb below is handled the same way.
            int[] _JBuffC1 = ccMath.f_String2ArrayInt(tMagicDT.ACTc, ";");
            tMagicDT.m_MagicPngDT_ACTc = glo_Main.GetInstance().m_SC_Pool.m_MagicPngSC.f_Get(_JBuffC1[0]);


        }


        if (tMagicDT.m_MagicPngDT_ACThit == null && !MagicTools.f_CheckIsMagic2(tMagicDT.ACThit))
        {
            // ACThit is read as a single integer, not as a ";" list.
            tMagicDT.m_MagicPngDT_ACThit = glo_Main.GetInstance().m_SC_Pool.m_MagicPngSC.f_Get(ccMath.atoi(tMagicDT.ACThit));

        }

        if (tMagicDT.m_MagicPngDT_ACTb == null && !MagicTools.f_CheckIsMagic2(tMagicDT.ACTb))
        {
            int[] _JBuffC1 = ccMath.f_String2ArrayInt(tMagicDT.ACTb, ";");
            tMagicDT.m_MagicPngDT_ACTb = glo_Main.GetInstance().m_SC_Pool.m_MagicPngSC.f_Get(_JBuffC1[0]);
        }


        // Writes -99 into the caller's MagicDT so it matches none of the slot 1–4 checks used
        // elsewhere. Later uses of the same object see this value too.
        tMagicDT.iIndex = -99;
        Attack(tBeAttackMonsterPoolDT, tBeAttackBuildInfor, tMagicDT, tUsePos, false);
        return true;
    }

    #endregion





    /// <summary>
    /// Begins a cast. The new skill and target are stored and the state is set first, so the later
    /// frame event and wait phase read this cast. Returns true.
    /// </summary>
    public bool f_MagicAttack(MonsterPoolDT tBeAttackMonsterPoolDT,
                                            BuildInfor tBeAttackBuildInfor,
                                            MagicDT tMagicDT, Vector3 tUsePos,
                                            int iWay = 0,
                                            bool bForce = false)
    {
        SetState(EM_MagicStatic.Magic_AttackMovie);
        _MagicPoolDT.m_BeAttackBuildInfor = tBeAttackBuildInfor;
        _MagicPoolDT.m_BeAttackMonsterPoolDT = tBeAttackMonsterPoolDT;
        _MagicPoolDT.m_MagicDT = tMagicDT;
        _MagicPoolDT.m_UsePos = tUsePos;
        _MagicPoolDT.iWay = iWay;

        int iAttackAnimation = tMagicDT.iAttackAnimation;
        int iMagid = -99;

        // BasicType 0 forces animation 0 and skips every slot branch, so iMagid stays -99 and no
        // role attack animation is started here.
        if(tMagicDT.BasicType ==0)
        {
            iAttackAnimation = 0;
        }
        else if (tMagicDT.iIndex == 1)
        {
            // Slots 1–4 each play their own attack call with a magic id taken from the role's
            // GameNpcDT; slot 4 uses iSpellH_H. Any other index leaves iMagid at -99.
            iMagid = m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iMagicId1_H;
            m_hRoleControl.f_MagicAttack1(iAttackAnimation, iMagid);
        }
        else if (tMagicDT.iIndex == 2)
        {
            iMagid = m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iMagicId2_H;
            m_hRoleControl.f_MagicAttack2(iAttackAnimation, iMagid);
        }
        else if (tMagicDT.iIndex == 3)
        {
            iMagid = m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iMagicId3_H;
            m_hRoleControl.f_MagicAttack3(iAttackAnimation, iMagid);
        }
        else if (tMagicDT.iIndex == 4)
        {
            iMagid = m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iSpellH_H;
            m_hRoleControl.f_MagicAttack4(iAttackAnimation, iMagid);
        }


        if (MagicTools.f_CheckIsSunmmon(tMagicDT) == true)
        {
            // Summon skills swap the use position for a random point within fEffectRange of
            // tUsePos on the current path. The range is cut to an int, so 2.7 becomes 2.
            _MagicPoolDT.m_UsePos = RoleTools.f_GetRandIsPosRang(StaticValue.m_CurPathManager,
                                                tUsePos, (int)tMagicDT.fEffectRange);

        }

        //战斗占位置
        if (tBeAttackBuildInfor !=null && 
            tBeAttackBuildInfor.m_hBuild !=null)
        {
            // Only runs when the building target has an m_hBuild; the caster is passed to that
            // building's f_Help.
            tBeAttackBuildInfor.m_hBuild.f_Help(m_hRoleControl);

        }


        //把自己随机的CD重新打算
        m_hRoleControl.f_Get_MonsterPoolDT().m_RoleMagic.f_ResetMagicCDTime(m_hRoleControl, tMagicDT.iIndex);


        //角色朝向转动目标方向移动 方向转法
        if (tBeAttackMonsterPoolDT != null)
        {
            // The vector points from the target to the caster. A positive x means the target is on
            // the left, so the role faces left; an equal x keeps the current facing.
            Vector3 _MoveDir = (m_hRoleControl.transform.position - tBeAttackMonsterPoolDT.m_RoleObj.transform.position);
            if (_MoveDir.x > 0)
            {
                m_hRoleControl.f_ChangeFace2Left();
            }
            else if (_MoveDir.x == 0)
            {

            }
            else
            {
                m_hRoleControl.f_ChangeFace2Right();
            }
        }

        if (tBeAttackBuildInfor != null)
        {

            // When both a monster and a building are given, this check runs last, so the building
            // decides the final facing.
            Vector3 _MoveDir = (m_hRoleControl.transform.position - tBeAttackBuildInfor.m_hBuildHandler.transform.position);
            if (_MoveDir.x > 0)
            {
                m_hRoleControl.f_ChangeFace2Left();
            }
            else if (_MoveDir.x == 0)
            {

            }
            else
            {
                m_hRoleControl.f_ChangeFace2Right();
            }

        }

    
        StartPlayMagicMovie();
        // Fires at once only with no casting time and with iMagid still -99, as happens for
        // BasicType 0. Otherwise the cast goes on when the animation's frame event arrives.
        if (tMagicDT.fCastingTime == 0 &&
            iMagid == -99)
        {
            Attack(_MagicPoolDT.m_BeAttackMonsterPoolDT, _MagicPoolDT.m_BeAttackBuildInfor,
                _MagicPoolDT.m_MagicDT, _MagicPoolDT.m_UsePos);
        }

        return true;
    }

    /// <summary>
    /// Clears the cast and puts the AI back into its wait state. Always returns true.
    /// </summary>
    public bool f_CancelMagicAttack()
    {
        f_MagicCompleteReset();
        m_hRoleControl.f_GetBaseAI().f_ResetWait();
        return true;
    }

    #region MagicAttackMovie
    void StartPlayMagicMovie()
    {
        SetState(EM_MagicStatic.Magic_AttackMovie);
    }

    /// <summary>
    /// Called from the attack animation's frame event. It does nothing if the caster is dead or the
    /// state is no longer Magic_AttackMovie, so a late or repeated event cannot start a second
    /// wait.
    /// </summary>
    public void f_MagicMovieFrameEventComplete()
    {
        if (RoleTools.f_CheckNpcIsDie(m_hRoleControl.f_Get_MonsterPoolDT()))
        {
            return;
        }

        if (_EM_MagicStatic == EM_MagicStatic.Magic_AttackMovie)
        {
            StartMagicAttackWait();
        }
    }

    void StartMagicAttackWait()
    {
        // If the cast was cleared before the event arrived, the pool resets and the AI goes back
        // to waiting instead of firing.
        if (_MagicPoolDT.m_MagicDT == null)
        {
            f_MagicCompleteReset();
            m_hRoleControl.f_GetBaseAI().f_ResetWait();
            return;
        }

        // With no casting time the skill fires straight away, and Attack moves the state to
        // Magic_Ball.
        if (_MagicPoolDT.m_MagicDT.fCastingTime == 0)
        {
            Attack(_MagicPoolDT.m_BeAttackMonsterPoolDT, _MagicPoolDT.m_BeAttackBuildInfor,
                _MagicPoolDT.m_MagicDT, _MagicPoolDT.m_UsePos);
            return;
        }

        if (_MagicPoolDT.m_MagicDT.fCastingTime < 0)
        {
            // A negative time only asserts and carries on. m_fCastingTime then starts below zero,
            // so the first UpdateMagicWaitFrame call fires the skill.
            MessageBox.ASSERT("技能等待时间不能为负数" + _MagicPoolDT.m_MagicDT.Id);
        }

        _EM_MagicStatic = EM_MagicStatic.Magic_Wait;

        // Debug output only for the role whose m_iId is 98, and only when a previous wait value is
        // still positive as it is overwritten.
        if (m_hRoleControl.m_iId == 98)
        {
            if (m_fCastingTime > 0)
            {
                MessageBox.DEBUG(m_fCastingTime + " " + "技能等待时间" + _MagicPoolDT.m_MagicDT.Id + " " + _MagicPoolDT.m_MagicDT.fCastingTime);
            }
        }



        m_fCastingTime = _MagicPoolDT.m_MagicDT.fCastingTime;

        // Each slot 1–4 does the same steps. It asserts the role has a wait animation at
        // aMagicWait_Row[slot-1] and enters the matching magicattackingwait state. If the slot's
        // _v flag is 1, it also fixes the use position and shows a warning area.
        if (_MagicPoolDT.m_MagicDT.iIndex == 1)
        {
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.aMagicWait_Row[0] <=0)
            {
                MessageBox.ASSERT("1技能(" + _MagicPoolDT.m_MagicDT.Id + ")有等待时间，角色(" + m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.Id + ")没有等待动作");
            }
            m_hRoleControl.f_SetStateForMagicWait(PlayerState.magicattackingwait1, 0, -99);
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iMagicId1_v == 1)
            {
                if (_MagicPoolDT.m_BeAttackMonsterPoolDT != null)
                {
                    // The use position is frozen at the target's place when the wait starts.
                    // Attack then strikes that spot even if the target moves during the countdown.
                    _MagicPoolDT.m_UsePos = RoleTools.f_GetRoleControl(_MagicPoolDT.m_BeAttackMonsterPoolDT).transform.position;
                }
                else if (_MagicPoolDT.m_BeAttackBuildInfor != null)
                {
                    _MagicPoolDT.m_UsePos = _MagicPoolDT.m_BeAttackBuildInfor.m_hBuildHandler.transform.position;
                }

                _MagicPoolDT.m_BeAttackMonsterPoolDT = null; //警告阶段不能处理具体角色Position


                // The warning is shown for m_fCastingTime seconds. MagicAttackWaitComplete or
                // f_MagicCompleteReset hides it.
                m_hRoleControl.f_ShowWarnRangSize(_MagicPoolDT, m_fCastingTime);

                if (_MagicPoolDT.m_MagicDT.fEffectRange == 0)
                {
                    // The assert only fires after the warning has already been shown with a zero
                    // range.
                    MessageBox.ASSERT("1 有预警技能技能范围为0 " + _MagicPoolDT.m_MagicDT.Id + " " + m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.Id);
                }
            }
        }
        else if (_MagicPoolDT.m_MagicDT.iIndex == 2)
        {
            // Slot 2 follows slot 1, using aMagicWait_Row[1], magicattackingwait2 and the
            // iMagicId2_v flag.
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.aMagicWait_Row[1] <= 0)
            {
                MessageBox.ASSERT("2技能(" + _MagicPoolDT.m_MagicDT.Id + ")有等待时间，角色(" + m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.Id + ")没有等待动作");
            }
            m_hRoleControl.f_SetStateForMagicWait(PlayerState.magicattackingwait2, 0, -99);
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iMagicId2_v == 1)
            {
                if (_MagicPoolDT.m_BeAttackMonsterPoolDT != null)
                {
                    _MagicPoolDT.m_UsePos = RoleTools.f_GetRoleControl(_MagicPoolDT.m_BeAttackMonsterPoolDT).transform.position;
                }
                else if (_MagicPoolDT.m_BeAttackBuildInfor != null)
                {
                    _MagicPoolDT.m_UsePos = _MagicPoolDT.m_BeAttackBuildInfor.m_hBuildHandler.transform.position;
                }

                _MagicPoolDT.m_BeAttackMonsterPoolDT = null; //警告阶段不能处理具体角色Position


                m_hRoleControl.f_ShowWarnRangSize(_MagicPoolDT, m_fCastingTime);

                if (_MagicPoolDT.m_MagicDT.fEffectRange == 0)
                {
                    MessageBox.ASSERT("2 有预警技能技能范围为0 " + _MagicPoolDT.m_MagicDT.Id + " " + m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.Id);
                }
            }
        }
        else if (_MagicPoolDT.m_MagicDT.iIndex == 3)
        {
            // Slot 3 follows slot 1, using aMagicWait_Row[2], magicattackingwait3 and the
            // iMagicId3_v flag.
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.aMagicWait_Row[2] <= 0)
            {
                MessageBox.ASSERT("3技能(" + _MagicPoolDT.m_MagicDT.Id + ")有等待时间，角色(" + m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.Id + ")没有等待动作");
            }
            m_hRoleControl.f_SetStateForMagicWait(PlayerState.magicattackingwait3, 0, -99);
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iMagicId3_v == 1)
            {
                if (_MagicPoolDT.m_BeAttackMonsterPoolDT != null)
                {
                    _MagicPoolDT.m_UsePos = RoleTools.f_GetRoleControl(_MagicPoolDT.m_BeAttackMonsterPoolDT).transform.position;
                }
                else if (_MagicPoolDT.m_BeAttackBuildInfor != null)
                {
                    _MagicPoolDT.m_UsePos = _MagicPoolDT.m_BeAttackBuildInfor.m_hBuildHandler.transform.position;
                }


                _MagicPoolDT.m_BeAttackMonsterPoolDT = null; //警告阶段不能处理具体角色Position


                m_hRoleControl.f_ShowWarnRangSize(_MagicPoolDT, m_fCastingTime);

                if (_MagicPoolDT.m_MagicDT.fEffectRange == 0)
                {
                    MessageBox.ASSERT("3 有预警技能技能范围为0 " + _MagicPoolDT.m_MagicDT.Id + " " + m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.Id);
                }
            }
        }
        else if (_MagicPoolDT.m_MagicDT.iIndex == 4)
        {
            // Slot 4 follows slot 1, using aMagicWait_Row[3], magicattackingwait4 and the
            // iSpellH_v flag.
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.aMagicWait_Row[3] <= 0)
            {
                MessageBox.ASSERT("4技能(" + _MagicPoolDT.m_MagicDT.Id + ")有等待时间，角色(" + m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.Id + ")没有等待动作");
            }
            m_hRoleControl.f_SetStateForMagicWait(PlayerState.magicattackingwait4, 0, -99);
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iSpellH_v == 1)
            {
                if (_MagicPoolDT.m_BeAttackMonsterPoolDT != null)
                {
                    _MagicPoolDT.m_UsePos = RoleTools.f_GetRoleControl(_MagicPoolDT.m_BeAttackMonsterPoolDT).transform.position;
                }
                else if (_MagicPoolDT.m_BeAttackBuildInfor != null)
                {
                    _MagicPoolDT.m_UsePos = _MagicPoolDT.m_BeAttackBuildInfor.m_hBuildHandler.transform.position;
                }


                _MagicPoolDT.m_BeAttackMonsterPoolDT = null; //警告阶段不能处理具体角色Position


                m_hRoleControl.f_ShowWarnRangSize(_MagicPoolDT, m_fCastingTime);
                if (_MagicPoolDT.m_MagicDT.fEffectRange == 0)
                {
                    MessageBox.ASSERT("4 有预警技能技能范围为0 " + _MagicPoolDT.m_MagicDT.Id + " " + m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.Id);
                }

            }
        }
    }

    /// <summary>
    /// Fires once the remaining time drops strictly below zero. With 0.5 s and 0.2 s frames it goes
    /// 0.3, 0.1, then -0.1, firing on the third frame. Attack changes the state away from
    /// Magic_Wait, so f_Update stops calling this afterwards. Always returns true.
    /// </summary>
    bool UpdateMagicWaitFrame()
    {
        m_fCastingTime -= Time.deltaTime;
        if (m_fCastingTime < 0)
        {
            MagicAttackWaitComplete();
        }
        return true;
    }

    void MagicAttackWaitComplete()
    {
        if (_MagicPoolDT.m_MagicDT != null)
        {
            // The warning area is removed before Attack, which uses the stored use position; after
            // a warning phase this is the frozen spot.
            m_hRoleControl.f_UnShowWarnRangSize(_MagicPoolDT.m_MagicDT);
            Attack(_MagicPoolDT.m_BeAttackMonsterPoolDT,
                            _MagicPoolDT.m_BeAttackBuildInfor, _MagicPoolDT.m_MagicDT, _MagicPoolDT.m_UsePos);
        }
        else
        {
            MessageBox.DEBUG("技能信息被非法清除");
        }
    }

    #endregion

    /// <summary>
    /// Sends out the magic balls for a skill. Unless bSetStatic is false it first sets Magic_Ball.
    /// Then one of three paths runs: a positional cast, a single ball when SpellDamage is one empty
    /// string, or one or more balls for each SpellDamage entry.
    /// </summary>
    void Attack(MonsterPoolDT tBeMonsterPoolDT,
                BuildInfor tBuildInfor, MagicDT tMagicDT, Vector3 tUsePos, bool bSetStatic = true)
    {
        bool bIsMagicBall = false;
 
        if (bSetStatic)
        {
            SetState(EM_MagicStatic.Magic_Ball);
        }

        // If a given target is already dead and the skill has no m_bIsReBirth flag, the battle
        // ends and the pool resets without creating any ball.
        if (tBeMonsterPoolDT != null && RoleTools.f_CheckNpcIsDie(tBeMonsterPoolDT) && tMagicDT.m_bIsReBirth == false)
        {
            m_hRoleControl.f_GetBaseAI().f_BattleComplete();
            f_MagicCompleteReset();
            return;
        }


        if (tBuildInfor != null && RoleTools.f_CheckBuildIsDie(tBuildInfor) && tMagicDT.m_bIsReBirth == false)
        {
            m_hRoleControl.f_GetBaseAI().f_BattleComplete();
            f_MagicCompleteReset();
            return;
        }

        // Casting types 2, 3 and 5 create one ball with no target, aimed at a position. After a
        // warning phase the monster target is null, so the frozen position stays. A building
        // target still moves tUsePos onto the building.
        if (tMagicDT.CastingType == 2 ||
        tMagicDT.CastingType == 3 ||
            tMagicDT.CastingType == 5)
        {

            if (tBeMonsterPoolDT != null) //越过警告范围阶段进入攻击阶段
            {
                tUsePos = tBeMonsterPoolDT.m_RoleObj.transform.position;
            }
            else if (tBuildInfor != null)
            {
                tUsePos = tBuildInfor.m_hBuild.transform.position;
            }


            StartMagicAttack(null, null, tMagicDT, 0, 0, tUsePos);
            bIsMagicBall = true;
            
        }
        else if (tMagicDT.SpellDamage.Length == 1 &&
                 tMagicDT.SpellDamage[0] == string.Empty)
        {
            // One ball goes to whichever target is present, with damage type and extra damage both
            // 0.
            if (tBeMonsterPoolDT != null)
            {
                StartMagicAttack(tBeMonsterPoolDT, null, tMagicDT, 0, 0, tUsePos);
            }
            else if (tBuildInfor != null)
            {
                StartMagicAttack(null, tBuildInfor, tMagicDT, 0, 0, tUsePos);
            }
            else
            {
                StartMagicAttack(null, null, tMagicDT, 0, 0, tUsePos);
            }
            bIsMagicBall = true;
            
        }
        else
        {
            // Single-target type 1 with a range but no target is rejected. This is the case left
            // behind when a warning phase has cleared the monster target.
            if (tMagicDT.CastingType == 1 &&
                tMagicDT.fEffectRange > 0 &&
                tBeMonsterPoolDT == null && tBuildInfor == null)
            {

                MessageBox.ASSERT("CastingType==1单体类型不能使用预警产生范围伤害 " + tMagicDT.Id);
                m_hRoleControl.f_GetBaseAI().f_BattleComplete();
                f_MagicCompleteReset();
                return;
            }

            //创建多个技能抛洒对象
            //技能创建一个伤害飞行怪,创建的飞行怪需要记录技能的释放者的ID
            string[] _SpellDamege;
            int iEffectPlay;
            int iSpellDamgeType;
            int iAddDamage = 0 ;
            // Each non-empty entry is "effect;type;value". Given "2;1;50", effect 2 goes to the
            // range queries, type 1 is non-zero, and the extra damage comes from f_GetFPAttack
            // with "50". A type of 0 gives no extra damage.
            for (int i=0;i< tMagicDT.SpellDamage.Length;i++)
            {            
                if (tMagicDT.SpellDamage[i] == string.Empty)
                {
                    continue;
                }

                _SpellDamege = ccMath.f_String2ArrayString(tMagicDT.SpellDamage[i], ";");

                if (_SpellDamege.Length < 3)
                {
                    MessageBox.ASSERT("技能" + tMagicDT.Id + "脚本SpellDamage错误：" + tMagicDT.SpellDamage[i]);
                }

                iEffectPlay = ccMath.atoi(_SpellDamege[0]);
                iSpellDamgeType = ccMath.atoi(_SpellDamege[1]);
                if (iSpellDamgeType == 0)
                {
                    iAddDamage = 0;
                }
                else
                {
                    iAddDamage = RolePropertyTools.f_GetFPAttack(m_hRoleControl, _SpellDamege[2]);
                }
                
                if (tBeMonsterPoolDT != null)
                {
                    //tBeAttackMonsterPoolDT!=null单体类型正好使用
                    if (tMagicDT.fEffectRange == 0)
                    {
                        StartMagicAttack(tBeMonsterPoolDT, null, tMagicDT, iSpellDamgeType, iAddDamage, tUsePos);
                        bIsMagicBall = true;
                    }
                    else
                    {
                        //计算出范围内角色
                        List<MonsterPoolDT> _AIList = RoleTools.f_GetRangEffectRole(m_hRoleControl,
                                                                tBeMonsterPoolDT,
                                                                tMagicDT.fEffectRange,
                                                                iEffectPlay,
                                                                false,
                                                                tMagicDT.iAttackTarget);

                        foreach (MonsterPoolDT _hMonsterPool in _AIList)
                        {
                            StartMagicAttack(_hMonsterPool, null, tMagicDT,
                                iSpellDamgeType, iAddDamage, tUsePos);
                            bIsMagicBall = true;
                        }

                        List<BuildInfor> _BuildList = RoleTools.f_GetRangEffectBuild(m_hRoleControl,
                                                                            tBeMonsterPoolDT,
                                                                            tMagicDT.fEffectRange,
                                                                            iEffectPlay,
                                                                            false,
                                                                            tMagicDT.iAttackTarget);
                        foreach (BuildInfor _hBuildInfor in _BuildList)
                        {
                            StartMagicAttack(null, _hBuildInfor, tMagicDT,
                                             iSpellDamgeType, iAddDamage, tUsePos);
                            bIsMagicBall = true;
                        }
                    }
                }

                // A building target gets its own ball for each entry, on top of any balls created
                // for a monster target in the same entry. Dead buildings are skipped.
                if (tBuildInfor != null)
                {
                    if (RoleTools.f_CheckBuildIsDie(tBuildInfor))
                    {
                        continue;
                    }

                    StartMagicAttack(null, tBuildInfor, tMagicDT, iSpellDamgeType, iAddDamage, tUsePos);
                    bIsMagicBall = true;
                }
            }
        }


        // The sound plays once per Attack call, and only if at least one ball was created and
        // iMagicSound is positive.
        if (bIsMagicBall &&
            tMagicDT.iMagicSound >0)
        {
            SoundPool.GetInstance().f_PlaySound(tMagicDT.iMagicSound, true, -99);
        }     
    }


    /// <summary>
    /// Forwards to the role's f_CreateMagicBall. iOpType carries the damage type and
    /// iMagicAttackNum the extra damage worked out in Attack.
    /// </summary>
    void StartMagicAttack(MonsterPoolDT tBeAttackMonsterPoolDT,
        BuildInfor tBuildInfor, MagicDT tMagicDT, int iOpType, int iMagicAttackNum,Vector3 tUsePos)
    {
        m_hRoleControl.f_CreateMagicBall(tMagicDT, tBeAttackMonsterPoolDT, tBuildInfor, iOpType, iMagicAttackNum,tUsePos);
    }

    /// <summary>
    /// Ends the cast. When a skill is passed whose Id differs from the stored one, the call is
    /// ignored, so finishing an older skill leaves the current cast alone. Passing null always
    /// resets.
    /// </summary>
    public void f_MagicCompleteReset(MagicDT tMagicDT = null)
    {
        if (tMagicDT != null &&
            _MagicPoolDT.m_MagicDT != null &&
           _MagicPoolDT.m_MagicDT.Id !=tMagicDT.Id)
        {
            return;
        }


        // The state is set to complete before the role and AI are told, so any callback into
        // f_IsAttacking already reports false.
        _EM_MagicStatic =  EM_MagicStatic.Magic_Complete;

        if (_MagicPoolDT == null)
        {
            m_hRoleControl.f_UnShowRangSize(null);
            m_hRoleControl.f_UnShowWarnRangSize(null);
        }
        else
        {
            m_hRoleControl.f_UnShowRangSize(_MagicPoolDT.m_MagicDT);
            m_hRoleControl.f_UnShowWarnRangSize(_MagicPoolDT.m_MagicDT);
        }

        // Only for a living caster: it ends the battle if the role is still in a magic-wait state,
        // and it sends the AI back to wait when the role's state is 0 or walking.
        if (RoleTools.f_CheckNpcIsDie(m_hRoleControl) == false)
        {
            if (RoleTools.f_CheckIsMagicWait(m_hRoleControl.f_Get_MonsterPoolDT()))
            {
                m_hRoleControl.f_GetBaseAI().f_BattleComplete();
            }

            if (m_hRoleControl.f_Get_MonsterPoolDT().m_State == 0
                || m_hRoleControl.f_Get_MonsterPoolDT().m_State == PlayerState.walking)
            {
                m_hRoleControl.f_GetBaseAI().f_Wait();
            }
        }

   
        // Clearing the stored cast makes f_IsAttacking false and sends a later frame event down
        // StartMagicAttackWait's reset path.
        _MagicPoolDT.m_BeAttackBuildInfor = null;
        _MagicPoolDT.m_BeAttackMonsterPoolDT = null;
        _MagicPoolDT.m_MagicDT = null;
    }

    /// <summary>
    /// True only while a slot-2 skill is stored. It reads the stored skill, not the state, so it
    /// turns false after f_MagicCompleteReset.
    /// </summary>
    public bool f_CheckIsMagic2()
    {
        if (_MagicPoolDT.m_MagicDT!=null && _MagicPoolDT.m_MagicDT.iIndex == 2)
        {
            return true;
        }

        return false;
    }
}
