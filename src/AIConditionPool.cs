/*
 * Gathers AI conditions for one role and queues them for the AI that consumes them. Each f_Update
 * pass reads the role's state from BaseAI and stops early in battle, forced-walk or go-home
 * states, or while a path is being found. Otherwise it refreshes the look-at targets kept on
 * BaseAI, then runs the Test_ checks in a fixed priority order, and the first check that returns
 * true ends the pass. Checks push AIConditionPoolDT entries into _ConditionPool, and
 * f_GetCondition_Run and f_GetCondition_Default each remove and return one entry. Every push in
 * this class uses EM_ConditionLv.Run, so f_GetCondition_Default only finds entries that outside
 * callers pushed through f_PushActive.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;
using System;
public class AIConditionPool
{
    private AIActivePool _AIActivePool;
    private BaseAI _BaseAI;
    public RoleControl m_hParentRoleControl;
    /// <summary>
    /// Reused scratch list: Test_MagicAttack clears it and refills it by ref, so its contents are
    /// only meaningful during that call.
    /// </summary>
    private List<MagicDT> m_aMagicDTList = new List<MagicDT>();


    /// <summary>
    /// Pending conditions, written only by f_PushActive and removed by the two getters or by
    /// f_Reset. While it holds any entry, f_Update stops right after the magic check.
    /// </summary>
    ccBasePool _ConditionPool = new ccBasePool("AIConditionPoolDT", false, false);
    RoleControl m_hRoleControl;

    int iTeamId = -99;


    /// <summary>
    /// Seconds spent in Wait, counted by Test_RandWalk. It goes back to 0 when the role leaves Wait
    /// and after a RandWalk is pushed.
    /// </summary>
    private float m_fWaitSleepTime = 0;
    /// <summary>
    /// Countdown that throttles the neighbour search in Test_Disperse: the search runs only once
    /// this reaches 0 or below, and then it is re-armed.
    /// </summary>
    private float m_fDisperseSleepTime = 0;//这个关乎AI效率，请特别在意


    /// <summary>
    /// Time summed across attack decisions in SelectPos2Attack, compared with
    /// GloData.glo_fTestDisperseDisTime to decide when to check for a crowding ally.
    /// </summary>
    private float _fBattleForceWalkTimes = 0;
    /// <summary>
    /// f_Update dereferences both the role and the BaseAI on every pass, so neither may be null.
    /// </summary>
    public AIConditionPool(RoleControl hRoleControl,BaseAI tBaseAI)
    {
        m_hRoleControl = hRoleControl;
        _BaseAI = tBaseAI;
       
    }
    public void f_SetActive(AIActivePool tAIActivePool)
    {
        _AIActivePool = tAIActivePool;
    }
    //-------------------------------------------------
    //用来被GC掉
    public void f_Reset()
    {
        m_hParentRoleControl = null;

        iTeamId = -99;
        // Emptying the pool drops all pending conditions, so a reused instance does not replay old
        // ones.
        _ConditionPool.f_Clear();
    }
    /// <summary>
    /// Wraps up to four payload objects in a new entry and saves it. The getters return the first
    /// match in the order f_GetAll gives. Only SelectPos2Attack passes payloads: target monster,
    /// target build, magic and cast position for Attack, or a lone Vector3 destination (boxed into
    /// object) for BattleForceWalk2XY.
    /// </summary>
    public void f_PushActive(EM_AICondition tEM_AICondition, EM_ConditionLv tEM_ConditionLv, object oData1 = null, object oData2 = null, object oData3 = null, object oData4 = null)
    {
        AIConditionPoolDT v = new AIConditionPoolDT(tEM_AICondition, tEM_ConditionLv,oData1,oData2,oData3,oData4);
        _ConditionPool.f_Save(v, false);
    }

    public void f_Update()
    {

        // In these four states none of the checks run, not even the look-at refresh, so stale
        // targets stay on BaseAI until the state changes.
        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Battle ||
              _BaseAI.f_GetRoleStatic() == EM_AIStatic.ForceWalk2XY ||
              _BaseAI.f_GetRoleStatic() == EM_AIStatic.GoHome||
            _BaseAI.f_GetRoleStatic() == EM_AIStatic.BattleForceWalk2XY)
        {
            return;
        }
       
        if (_BaseAI.f_IsWalkFind())
        {
            return;
        }

        // Must run before Test_MagicAttack, which decides from the look-at fields this refreshes.
        UpdateLookAtMonsterInfor();
        // The magic check comes before the pending-pool check, so an Attack or WaitMagicCD can be
        // pushed on top of entries that are already queued.
        if (Test_MagicAttack())
        {
            return;
        }
       
        if (_ConditionPool.f_Count() > 0)
        {
            //如果先加入的是IDle，那么后续的condition就要被带跑节奏了
            return;
        }
     
        if (Test_Disperse())
        {
            return;
        }
     
        if (Test_ViewHaveNpc())
        {
            return;
        }
        
        // Test_Impasse returns false even after it pushes Impasse, so the chain goes on to the
        // later checks in the same pass.
        if (Test_Impasse())
        {
            return;
        }
        if (Test_Walk2DefendPos())
        {
            return;
        }
        if (Test_GotoNextRandPath())
        {
            return;
        }

        if (Test_GoHome())
        {
            return;
        }

        if (Test_RandWalk())
        {
            return;
        }
        if (Test_AutuMove2Pos())
        {
            return;
        }
        if (Test_NeedHelp())
        {
            return;
        }
    }

    /// <summary>
    /// Keeps BaseAI's target fields current. It first clears dead targets, then discards a monster
    /// target with the role's own user id. If no monster is targeted, it picks a new target
    /// according to the role's iAI when glo_bOpenADE is on. In noob mode it reports the chosen
    /// monster.
    /// </summary>
    private void UpdateLookAtMonsterInfor()
    {
        if (_BaseAI.m_LookAtBuildInfor != null)
        {
            // Dead targets are cleared before the state check below, so even Battle or
            // ForceWalk2XY never keep a dead reference.
            if (RoleTools.f_CheckBuildIsDie(_BaseAI.m_LookAtBuildInfor))
            {
                _BaseAI.m_LookAtBuildInfor = null;
            }
        }
        if (_BaseAI.m_LookAtMonsterPoolDT != null)
        {
            if (RoleTools.f_CheckNpcIsDie(_BaseAI.m_LookAtMonsterPoolDT))
            {
                _BaseAI.m_LookAtMonsterPoolDT = null;
            }
        }

        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Battle ||
             _BaseAI.f_GetRoleStatic() == EM_AIStatic.ForceWalk2XY)
        {
            return;
        }

        //First : 试着获取范围内有没有可攻击的怪物
        if (_BaseAI.m_LookAtMonsterPoolDT != null)
        {
            // A target with the same m_iUserId as this role counts as its own side and is dropped,
            // which lets the search below replace it.
            if (_BaseAI.m_LookAtMonsterPoolDT.m_iUserId == m_hRoleControl.f_Get_MonsterPoolDT().m_iUserId)
            {
                _BaseAI.m_LookAtMonsterPoolDT = null;
            }
        }
        // A build is already targeted but no monster is: a monster in view is still looked up, and
        // the build target is kept alongside it.
        if (_BaseAI.m_LookAtMonsterPoolDT == null && _BaseAI.m_LookAtBuildInfor != null)
        {
            _BaseAI.m_LookAtMonsterPoolDT = RoleTools.f_GetNearAttckRole(m_hRoleControl.f_Get_MonsterPoolDT(), 1, RolePropertyTools.f_GetView(m_hRoleControl.f_Get_MonsterPoolDT()), 0);
        }
        else if (_BaseAI.m_LookAtMonsterPoolDT == null && _BaseAI.m_LookAtBuildInfor == null)
        {
            // With glo_bOpenADE, iAI 3 looks only for buildings and iAI 2 only for roles. Every
            // other case tries a role within view first and falls back to the nearest attackable
            // build.
            if (GloData.glo_bOpenADE && m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iAI == 3)
            {
                _BaseAI.m_LookAtBuildInfor = RoleTools.f_GetNearAttckBuild(m_hRoleControl.f_Get_MonsterPoolDT());
            }
            else if (GloData.glo_bOpenADE && m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iAI == 2)
            {
                _BaseAI.m_LookAtMonsterPoolDT = RoleTools.f_GetNearAttckRole(m_hRoleControl.f_Get_MonsterPoolDT(), 1, RolePropertyTools.f_GetView(m_hRoleControl.f_Get_MonsterPoolDT()), 0);
            }
            else
            {
                _BaseAI.m_LookAtMonsterPoolDT = RoleTools.f_GetNearAttckRole(m_hRoleControl.f_Get_MonsterPoolDT(), 1, RolePropertyTools.f_GetView(m_hRoleControl.f_Get_MonsterPoolDT()), 0);
                if (_BaseAI.m_LookAtMonsterPoolDT == null)
                {
                    _BaseAI.m_LookAtBuildInfor = RoleTools.f_GetNearAttckBuild(m_hRoleControl.f_Get_MonsterPoolDT());
                }
              
            }
        }
        if (PlayerTools.f_CheckNoobModeState())
        {
            if (_BaseAI.m_LookAtMonsterPoolDT != null)
            {
                // Payload is "ownId;targetId", for example "12;34" for role 12 looking at role 34.
                String strData = m_hRoleControl.f_Get_MonsterPoolDT().m_iId + ";" + _BaseAI.m_LookAtMonsterPoolDT.m_iId;
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.NOOB_CHECKMAGIC, strData);
            }
        }
    }

    /// <summary>
    /// In Wait, maps the world position to a grid index and pushes Impasse when all four orthogonal
    /// neighbours are blocked. For index (10,5) it checks (10,4), (10,6), (9,5) and (11,5).
    /// Diagonal cells are not checked.
    /// </summary>
    private bool Test_Impasse()
    {
        //如果  “在走路的时候掉到了block”中，造成了后续无法突围
        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Wait)
        {

            Vector3 CurPos = m_hRoleControl.transform.position;
            Vector3 vCurIndex = StaticValue.m_CurPathGridComponent.GetCell2IndexXY(CurPos);

            if (StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY((int)vCurIndex.x, (int)vCurIndex.y - 1)
                && StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY((int)vCurIndex.x, (int)vCurIndex.y + 1)
                && StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY((int)vCurIndex.x - 1, (int)vCurIndex.y)
                && StaticValue.m_CurPathGridComponent.f_CheckPosIsBlockForIndexXY((int)vCurIndex.x + 1, (int)vCurIndex.y))
            {
                f_PushActive(EM_AICondition.Impasse, EM_ConditionLv.Run, null, null, null, null); 
            }
           
        }
        return false;

    }
    /// <summary>
    /// Returns true when it queues either WaitMagicCD or an attack, and either one ends f_Update's
    /// pass. It returns false only when nothing is targeted, or when no usable magic can reach a
    /// target.
    /// </summary>
    private bool Test_MagicAttack()
    {
        //---------------------------- 长
        if (_BaseAI.m_LookAtMonsterPoolDT == null && _BaseAI.m_LookAtBuildInfor == null)
        {//找到的视野范围内没有可攻击的引用
            return false;
        }
        //---------------------------- 中
        m_aMagicDTList.Clear();
        // The local player's own hero uses every ready magic only when both auto-magic flags are
        // on, and otherwise only magic index 1. The player's non-hero units and all other roles
        // use every ready magic.
        if (m_hRoleControl.f_Get_MonsterPoolDT().m_iUserId == StaticValue.m_PlayerDT.m_iUserId)
        {//Player 没开自动技能时只释放1技能
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_Role_Type == EM_ROLE_TYPE.HERO)
            {
                if (GloData.glo_bAutoAICanUseMagic && StaticValue.m_iAutoAI == 1)
                {
                    m_hRoleControl.f_Get_MonsterPoolDT().m_RoleMagic.f_GetCanUseMagic(ref m_aMagicDTList);
                }
                else
                {
                    m_hRoleControl.f_Get_MonsterPoolDT().m_RoleMagic.f_GetCanUseMagicForIndex(1, ref m_aMagicDTList);
                }

            }
            else
            {
                m_hRoleControl.f_Get_MonsterPoolDT().m_RoleMagic.f_GetCanUseMagic(ref m_aMagicDTList);
            }
        }
        else
        {
            m_hRoleControl.f_Get_MonsterPoolDT().m_RoleMagic.f_GetCanUseMagic(ref m_aMagicDTList);

        }
        //---------------------------- 矮
        if (m_aMagicDTList.Count == 0)
        {//都在CD中
            // An empty list means nothing is ready; WaitMagicCD is queued and true blocks every
            // lower check for this pass.
            f_PushActive(EM_AICondition.WaitMagicCD, EM_ConditionLv.Run, null, null, null, null);
            return true;
        }
        // Magics are tried in list order and the first one TestMagicCanAttack accepts wins. A
        // rejected magic may still have replaced the look-at targets that the next magic sees.
        foreach (MagicDT tMagicDT in m_aMagicDTList)
        {
            if (tMagicDT == null)
            {
                continue;
            }

            if (TestMagicCanAttack(tMagicDT))
            {//Run
                return true;
            }
        }
        return false;

    }
    private bool Test_ViewHaveNpc()
    {
        // Only an idle role reacts to what it sees. Any other state leaves the view check to later
        // passes.
        if (_BaseAI.f_GetRoleStatic() != EM_AIStatic.Wait)
        {
            return false;
        }
        // A hero with ATTACK AI type does not chase targets on its own while m_iAutoAI is 0.
        if (StaticValue.m_iAutoAI == 0 && m_hRoleControl.f_Get_MonsterPoolDT().m_AI_Type == EM_AI_TYPE.ATTACK && m_hRoleControl.f_Get_MonsterPoolDT().m_Role_Type == EM_ROLE_TYPE.HERO)
        {
            return false;
        }
        // When both targets are set, the build wins and only ChangeLookAtBuild is queued.
        if (_BaseAI.m_LookAtBuildInfor != null)
        {
            f_PushActive(EM_AICondition.ChangeLookAtBuild, EM_ConditionLv.Run, null, null, null, null);
        }
        else if (_BaseAI.m_LookAtMonsterPoolDT != null)
        {
            f_PushActive(EM_AICondition.ChangeLookAtNpc, EM_ConditionLv.Run, null, null, null, null);
        }
        if (_BaseAI.m_LookAtMonsterPoolDT == null && _BaseAI.m_LookAtBuildInfor == null)
        {
            //什么都没看见
            return false;
        }

        if (_BaseAI.m_LookAtMonsterPoolDT != null)
        {
            if (PlayerTools.f_CheckNoobModeState())
            {
                String strData = m_hRoleControl.f_Get_MonsterPoolDT().m_iId + ";" + _BaseAI.m_LookAtMonsterPoolDT.m_iId;
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.NOOB_CHECKMAGIC, strData);
            }

        }
        return true;
    }
    private bool Test_Walk2DefendPos()
    {
        return false;
    }
    /// <summary>
    /// Drives random-path roaming for roles whose AI type is not DEFEND. Once the role is in Wait
    /// and passes the auto-AI gate, this check always queues a step and returns true.
    /// </summary>
    private bool Test_GotoNextRandPath()
    {
        if (m_hRoleControl.f_Get_MonsterPoolDT().m_AI_Type == EM_AI_TYPE.DEFEND)
        {
            return false;
        }
        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.GotoNextRandPath)
        {
            // f_Wait is called before the Wait test below, so if it puts the AI into Wait, the
            // same pass goes on to queue the next path step.
            if (m_hRoleControl.f_Get_MonsterPoolDT().m_State == PlayerState.waiting)
            {
                //自由并且没有干活
                _BaseAI.f_Wait();
            }
        }
        
        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Wait)
        {
            if (!BaseAITools.f_CheckRoleIsUseAutoAI2(m_hRoleControl))
            {
                return false;
            }
            // No path target yet: queue GotoNextRandPath so one gets chosen.
            if(_BaseAI.m_TargetRandPath==null)
            {
                f_PushActive(EM_AICondition.GotoNextRandPath, EM_ConditionLv.Run, null, null, null, null);
                return true;
            }
           
            // For the path point with id 999, the role keeps walking while it is more than 1 unit
            // away and sleeps once it is closer. At 1.4 units it pushes GotoNextRandPath; at 0.8
            // it pushes Sleep.
            if (_BaseAI.m_TargetRandPath.m_iId == 999)
            {
                //如果自己到达了最后一个rand点，再判断它等下一个怪物过去不
                float fdis = Vector3.Distance(m_hRoleControl.transform.position, _BaseAI.m_TargetRandPath.m_oRandPath.position);
                if (fdis > 1)
                {
                    f_PushActive(EM_AICondition.GotoNextRandPath, EM_ConditionLv.Run, null, null, null, null);
                }
                else
                {
                    f_PushActive(EM_AICondition.Sleep, EM_ConditionLv.Run, null, null, null, null);
                    
                }
            }
            else
            {
                f_PushActive(EM_AICondition.GotoNextRandPath, EM_ConditionLv.Run, null, null, null, null);
            }
            
            return true;
        }
        return false;
    }
   
   
    private bool Test_NeedHelp()
    {
        return false; 
    }
    /// <summary>
    /// For roles whose AI type is not ATTACK, in Wait with walk positions left, it snaps the
    /// current position to a free cell and stores it on BaseAI. It then queues a move, or an
    /// in-place update once the role is close. It returns false after pushing, so Test_NeedHelp
    /// still runs.
    /// </summary>
    private bool Test_AutuMove2Pos()
    {
        if (m_hRoleControl.f_Get_MonsterPoolDT().m_AI_Type == EM_AI_TYPE.ATTACK)
        {
            return false;
        }

        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Wait)
        {//移动到指定点
            if (_BaseAI.m_aNpcWalkPos == null)
            {
                return false;
            }
            // An index at or past the array length means every walk position is already done.
            if (_BaseAI.m_aNpcWalkPos.Length <= _BaseAI.m_iDoNpcWalkPosIndex)
            {
                return false;
            }
            _BaseAI.AutoMove2Pos = StaticValue.m_CurMapMain.f_GetFreePos(_BaseAI.m_aNpcWalkPos[_BaseAI.m_iDoNpcWalkPosIndex]);

            float DISX = m_hRoleControl.transform.position.x - _BaseAI.AutoMove2Pos.x;
            float DISZ = m_hRoleControl.transform.position.z - _BaseAI.AutoMove2Pos.z;
            // Tolerance is 0.3 per axis on x and z, and y is ignored. With dx 0.2 and dz -0.4 the
            // role is still outside the tolerance, so AutuMove2Pos is queued.
            if (DISX > 0.3 || DISX < -0.3 || DISZ > 0.3 || DISZ < -0.3)
            {
                f_PushActive(EM_AICondition.AutuMove2Pos, EM_ConditionLv.Run, null, null, null, null);
            }
            else
            {
                f_PushActive(EM_AICondition.UpdateAutuMove2Pos, EM_ConditionLv.Run, null, null, null, null);
            }
        }
        return false;
    }
    
    /// <summary>
    /// Sends a non-ATTACK role back to m_DefendPos when it has strayed too far. This does not
    /// happen while it is already moving to a walk position, already going home, or still has walk
    /// positions left. That mirrors the guard in Test_AutuMove2Pos, so the two checks never both
    /// act.
    /// </summary>
    private bool Test_GoHome()
    {
        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.AutuMove2Pos || _BaseAI.f_GetRoleStatic() == EM_AIStatic.GoHome )
        {
            return false;
        }
        if (_BaseAI.m_aNpcWalkPos != null && _BaseAI.m_aNpcWalkPos.Length > _BaseAI.m_iDoNpcWalkPosIndex)
        {
            return false;
        }
        if (m_hRoleControl.f_Get_MonsterPoolDT().m_AI_Type == EM_AI_TYPE.ATTACK)
        {
            return false;
        }

        float fHomeDis = Vector3.Distance(m_hRoleControl.f_Get_MonsterPoolDT().m_DefendPos, m_hRoleControl.transform.position);
        // Within ConstCode.RoleLimitDis of home the role is never sent back.
        if (fHomeDis < ConstCode.RoleLimitDis)
        {
            return false;
        }

        // The threshold is the role's view, or the parent build's Range when the role has one.
        float fUseView = RolePropertyTools.f_GetView(m_hRoleControl);
        if (m_hRoleControl.f_GetParentBuild() != null)
        {
            fUseView = m_hRoleControl.f_GetParentBuild().f_GetBuildInfor().m_BuildDT.Range;
        }
        // A zero view or range turns going home off. This test comes before the floor below, so
        // the floor never raises a zero.
        if (fUseView == 0)
        {
            return false;
        }
        if (fUseView < GloData.glo_fNeedGoHomeDis)
        {//太近了govome也没太大意义
            // Short views are raised to glo_fNeedGoHomeDis. With a view of 5 and a floor of 8, the
            // threshold is 8: a role 10 units from home goes home, and one 7 units away does not.
            fUseView = GloData.glo_fNeedGoHomeDis;
        }
     
        if (fUseView < fHomeDis)
        {
            // Targets are cleared before GoHome. f_Update returns early in GoHome, so no new
            // target is picked until that state ends.
            _BaseAI.m_LookAtMonsterPoolDT = null;
            _BaseAI.m_LookAtBuildInfor = null;
            f_PushActive(EM_AICondition.GoHome, EM_ConditionLv.Run, null, null, null, null);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Spreads out roles that bunch up. It is skipped in noob mode and throttled by
    /// m_fDisperseSleepTime. A moving role queues DisperseSleep, and an idle one queues Disperse,
    /// but only when the nearest role within glo_fTestDisperseDis is itself neither sleeping nor
    /// waiting.
    /// </summary>
    private bool Test_Disperse()
    {
        if (PlayerTools.f_CheckNoobModeState())
        {
            return false;
        }
        if (m_fDisperseSleepTime > 0)
        {
            // The countdown only advances on passes that reach this check, so time spent returning
            // earlier in f_Update does not count toward it.
            m_fDisperseSleepTime -= UnityEngine.Time.deltaTime;
            return false;
        }
        // Re-armed for 0.5 to 1 second before the search, whether or not anything is then pushed.
        m_fDisperseSleepTime = UnityEngine.Random.Range(0.5f, 1f);
        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Walk2ViewObj ||
            _BaseAI.f_GetRoleStatic() == EM_AIStatic.Walk2DefendPos ||
            _BaseAI.f_GetRoleStatic() == EM_AIStatic.GotoNextRandPath||
            _BaseAI.f_GetRoleStatic() == EM_AIStatic.AutuMove2Pos||
            _BaseAI.f_GetRoleStatic() == EM_AIStatic.RandWalk)
        {
            //自己在移动
            MonsterPoolDT oRP = RoleTools.f_GetNearRoleForDis(m_hRoleControl.f_Get_MonsterPoolDT(), GloData.glo_fTestDisperseDis);
            if (oRP != null)
            {
                if (RoleTools.f_GetRoleControl(oRP).f_GetBaseAI().f_GetRoleStatic() != EM_AIStatic.Sleep && RoleTools.f_GetRoleControl(oRP).f_GetBaseAI().f_GetRoleStatic() != EM_AIStatic.Wait)
                {
                    f_PushActive(EM_AICondition.DisperseSleep, EM_ConditionLv.Run, null, null, null, null);
                    return true;
                }
            }

        }
        else if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Wait)
        {
            //自己已经静止
            MonsterPoolDT oRP = RoleTools.f_GetNearRoleForDis(m_hRoleControl.f_Get_MonsterPoolDT(), GloData.glo_fTestDisperseDis);
            if (oRP != null)
            {
                if (RoleTools.f_GetRoleControl(oRP).f_GetBaseAI().f_GetRoleStatic() != EM_AIStatic.Sleep && RoleTools.f_GetRoleControl(oRP).f_GetBaseAI().f_GetRoleStatic() != EM_AIStatic.Wait)
                {

                    f_PushActive(EM_AICondition.Disperse, EM_ConditionLv.Run, null, null, null, null);
                    return true;
                }
            }
        }
        return false;

    }
   /// <summary>
   /// Queues RandWalk after the role has idled longer than _BaseAI.m_iMAaxWaitSleepTime. It is
   /// skipped in noob mode and for roles with a zero range size.
   /// </summary>
   private bool Test_RandWalk()
    {
        if (PlayerTools.f_CheckNoobModeState())
        {
            return false;
        }
        if (m_hRoleControl.f_GetRangSize() == 0)
        {
            //这货根本就不来这里的，所以不也不让他到处乱跑了
            return false;
        }
        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Wait)
        {
            // Only passes that reach this check add time. With a limit of 3 at 60 frames a second,
            // about 181 uninterrupted passes are needed.
            m_fWaitSleepTime += UnityEngine.Time.deltaTime;
        }
        else
        {
            m_fWaitSleepTime = 0;
        }

        if (m_fWaitSleepTime > _BaseAI.m_iMAaxWaitSleepTime)
        {
            m_fWaitSleepTime = 0;
            f_PushActive(EM_AICondition.RandWalk, EM_ConditionLv.Run, null, null, null, null);
            return true;
        }
        return false;

    }
   
    /// <summary>
    /// Final step of every attack decision, and the only place that queues Attack. Outside noob
    /// mode it periodically checks for a nearby role of the same user id. When one is found, it
    /// queues a short BattleForceWalk2XY sidestep instead of the attack.
    /// </summary>
    private void SelectPos2Attack(MonsterPoolDT tBeAttackMonsterPoolDT,BuildInfor tBeAttackBuildInfor,MagicDT tMagicDT,Vector3 tUsePos)
    {
        //如果新手模式中不需要disperse
        if(PlayerTools.f_CheckNoobModeState())
        {
            _fBattleForceWalkTimes += Time.deltaTime;
           
            f_PushActive(EM_AICondition.Attack, EM_ConditionLv.Run, tBeAttackMonsterPoolDT, tBeAttackBuildInfor, tMagicDT,tUsePos);
            return;
        }

        
        _fBattleForceWalkTimes += Time.deltaTime;
        // A glo_fTestDisperseDisTime below -99 makes the check run on every call. Otherwise it
        // runs once the summed time passes that limit.
        if (GloData.glo_fTestDisperseDisTime < -99 || _fBattleForceWalkTimes > GloData.glo_fTestDisperseDisTime)
        {
            // The timer restarts whenever the check runs, whether or not a sidestep follows.
            _fBattleForceWalkTimes = 0;
            MonsterPoolDT oRP = RoleTools.f_GetNearRoleForDis(m_hRoleControl.f_Get_MonsterPoolDT(), GloData.glo_fTestDisperseDis);
            if (oRP != null)
            {
                // The nearby role must share this role's user id, so only same-side crowding
                // causes the sidestep.
                if (oRP.m_iUserId == m_hRoleControl.f_Get_MonsterPoolDT().m_iUserId)
                {
                    // Picks a random point near the current position, passing 0.5f and -99 to
                    // f_GetRandPos.
                    Vector3 mMagicPos = BaseAITools.f_GetRandPos(m_hRoleControl.transform.position,0.5f,-99);
                    f_PushActive(EM_AICondition.BattleForceWalk2XY, EM_ConditionLv.Run, mMagicPos, null, null, null);
                    return;
                }
            }
        }
        f_PushActive(EM_AICondition.Attack, EM_ConditionLv.Run, tBeAttackMonsterPoolDT, tBeAttackBuildInfor, tMagicDT, tUsePos);
    }


    /// <summary>
    /// Decides whether one magic can be cast now and queues it through SelectPos2Attack. Casting
    /// type 3 always fires. Types 5 and 2 with zero casting range compare fEffectRange to the
    /// current target. All other magics branch on iAI and fCastingRange, searching for a new target
    /// when the current one fails. Those searches overwrite BaseAI's look-at fields even when the
    /// result is false.
    /// </summary>
    private bool TestMagicCanAttack(MagicDT tMagicDT)
    {
        float fdis = 0;

        if (tMagicDT.CastingType == 3)//"移动位置(3):"
        {//因为这个优先级是最高的，所以如果现在可用，立即使用

            SelectPos2Attack(null, null, tMagicDT, m_hRoleControl.transform.position);
            return true;
        }

        // The comparisons are strict: with fEffectRange 4 and a target exactly 4 units away,
        // nothing is cast.
        if (tMagicDT.CastingType == 5 && tMagicDT.fCastingRange == 0)//"以自己为中心施法(5):"
        {//以自己为圆心施放
            // A monster target is checked before a build; a build is used only when no monster is
            // targeted.
            if(_BaseAI.m_LookAtMonsterPoolDT!=null)
            {
                fdis = Vector3.Distance(_BaseAI.m_LookAtMonsterPoolDT.m_RoleObj.transform.position, m_hRoleControl.transform.position);
                if (tMagicDT.fEffectRange > fdis)
                {
                    SelectPos2Attack(null, null, tMagicDT, m_hRoleControl.transform.position);
                    return true;
                }
            }
            else if(_BaseAI.m_LookAtBuildInfor!=null)
            {
                if(_BaseAI.m_LookAtBuildInfor.m_hBuildHandler==null)
                {
                    return false;
                }
                fdis = Vector3.Distance(_BaseAI.m_LookAtBuildInfor.m_hBuildHandler.transform.position, m_hRoleControl.transform.position);
                if (tMagicDT.fEffectRange > fdis)
                {
                    SelectPos2Attack(null, null, tMagicDT, m_hRoleControl.transform.position);
                    return true;
                }
            }
           
            return false;
        }
        if (tMagicDT.CastingType == 2 && tMagicDT.fCastingRange == 0)
        {//"点目标施法(2):"
            if (_BaseAI.m_LookAtMonsterPoolDT != null)
            {
                fdis = Vector3.Distance(_BaseAI.m_LookAtMonsterPoolDT.m_RoleObj.transform.position, m_hRoleControl.transform.position);
                if (tMagicDT.fEffectRange > fdis)
                {
                    SelectPos2Attack(null, null, tMagicDT, m_hRoleControl.transform.position);
                    return true;
                }
            }
            else if (_BaseAI.m_LookAtBuildInfor != null)
            {
                if (_BaseAI.m_LookAtBuildInfor.m_hBuildHandler == null)
                {
                    return false;
                }
                fdis = Vector3.Distance(_BaseAI.m_LookAtBuildInfor.m_hBuildHandler.transform.position, m_hRoleControl.transform.position);
                if (tMagicDT.fEffectRange > fdis)
                {
                    SelectPos2Attack(null, null, tMagicDT, m_hRoleControl.transform.position);
                    return true;
                }
            }
            return false;
        }

        // With glo_bOpenADE and iAI 3 only buildings are attacked, using fCastingRange rather than
        // fEffectRange.
        if (GloData.glo_bOpenADE && m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iAI == 3)
        {
            //防守AI
            if (_BaseAI.m_LookAtBuildInfor != null)
            {
                fdis = Vector3.Distance(_BaseAI.m_LookAtBuildInfor.m_hBuildHandler.transform.position, m_hRoleControl.transform.position);
                if (tMagicDT.fCastingRange > fdis)
                {
                    SelectPos2Attack(null, _BaseAI.m_LookAtBuildInfor, tMagicDT, m_hRoleControl.transform.position);
                    return true;
                }
            }
            //找最近的可以攻击的Build
            _BaseAI.m_LookAtBuildInfor = RoleTools.f_GetNearAttckBuild(m_hRoleControl.f_Get_MonsterPoolDT());
            if (_BaseAI.m_LookAtBuildInfor != null)
            {
                if (_BaseAI.m_LookAtBuildInfor.m_hBuildHandler == null)
                {
                    return false;
                }
                fdis = Vector3.Distance(_BaseAI.m_LookAtBuildInfor.m_hBuildHandler.transform.position, m_hRoleControl.transform.position);
                if (tMagicDT.fCastingRange > fdis)
                {
                    SelectPos2Attack(null, _BaseAI.m_LookAtBuildInfor, tMagicDT, m_hRoleControl.transform.position);
                    return true;
                }
            }
        }
        else if (GloData.glo_bOpenADE && m_hRoleControl.f_Get_MonsterPoolDT().m_GameNpcDT.iAI == 2)
        {
            //判断当前仇恨框中的对象是否符合“技能范围，技能目标，技能使用者” 防止切换攻击对象后造成的距离异常
            if (_BaseAI.m_LookAtMonsterPoolDT != null)
            {
                fdis = Vector3.Distance(_BaseAI.m_LookAtMonsterPoolDT.m_RoleObj.transform.position, m_hRoleControl.transform.position);
                if (tMagicDT.fCastingRange > fdis)
                {
                    SelectPos2Attack(_BaseAI.m_LookAtMonsterPoolDT, null, tMagicDT, m_hRoleControl.transform.position);
                    return true;
                }
            }
            //攻击AI,找射程内的主攻对象
            if (tMagicDT.iAckRoleType == 1 || tMagicDT.iAckRoleType == 2)
            {
                _BaseAI.m_LookAtMonsterPoolDT = RoleTools.f_GetNearAttckRole(m_hRoleControl.f_Get_MonsterPoolDT(), tMagicDT.iAckRoleType, -99, 0);
            }
            else
            {
                MessageBox.ASSERT("技能使用对象类型错误:" + tMagicDT.Id + "-" + tMagicDT.strName);
            }
            
            if (_BaseAI.m_LookAtMonsterPoolDT == null)
            {
                return false;
            }
            fdis = Vector3.Distance(_BaseAI.m_LookAtMonsterPoolDT.m_RoleObj.transform.position, m_hRoleControl.transform.position);
            if (tMagicDT.fCastingRange > fdis)
            {
                
                SelectPos2Attack(_BaseAI.m_LookAtMonsterPoolDT, null, tMagicDT, m_hRoleControl.transform.position);
                return true;
            }
        }
        else
        {
            //判断当前仇恨框中的对象是否符合“技能范围，技能目标，技能使用者” 防止切换攻击对象后造成的距离异常
            if (_BaseAI.m_LookAtMonsterPoolDT != null)
            {
                bool bUse = false;
                // iAttackTarget 1 accepts only MONSTER targets, 2 only HERO targets, and any other
                // value accepts both.
                if (tMagicDT.iAttackTarget == 1)
                {
                    if (_BaseAI.m_LookAtMonsterPoolDT.m_Role_Type == EM_ROLE_TYPE.MONSTER)
                    {
                        bUse = true;

                    }
                }
                else if (tMagicDT.iAttackTarget == 2)
                {
                    if (_BaseAI.m_LookAtMonsterPoolDT.m_Role_Type == EM_ROLE_TYPE.HERO)
                    {
                        bUse = true;
                    }
                }
                else
                {
                    bUse = true;
                }
                if (bUse)
                {
                    // The empty branches reject a side mismatch: iAckRoleType 2 needs a target
                    // with the same user id, and 1 needs a different one. A rejected target skips
                    // the range test and falls through to the search below.
                    if (tMagicDT.iAckRoleType == 2 && _BaseAI.m_LookAtMonsterPoolDT.m_iUserId != m_hRoleControl.f_Get_MonsterPoolDT().m_iUserId)//技能使用者是自己方，但是对象不是自己方
                    {

                    }
                    else if (tMagicDT.iAckRoleType == 1 && _BaseAI.m_LookAtMonsterPoolDT.m_iUserId == m_hRoleControl.f_Get_MonsterPoolDT().m_iUserId)
                    {

                    }
                    else
                    {
                        fdis = Vector3.Distance(_BaseAI.m_LookAtMonsterPoolDT.m_RoleObj.transform.position, m_hRoleControl.transform.position);
                        if (tMagicDT.fCastingRange > fdis)
                        {

                            SelectPos2Attack(_BaseAI.m_LookAtMonsterPoolDT, null, tMagicDT, m_hRoleControl.transform.position);
                            return true;
                        }
                    }

                }
            }

            //根据有效射程找目标
            _BaseAI.m_LookAtMonsterPoolDT = RoleTools.f_GetNearAttckRole(m_hRoleControl.f_Get_MonsterPoolDT(), tMagicDT.iAckRoleType, -99, tMagicDT.iAttackTarget);
            if (_BaseAI.m_LookAtMonsterPoolDT != null)
            {
                fdis = Vector3.Distance(_BaseAI.m_LookAtMonsterPoolDT.m_RoleObj.transform.position, m_hRoleControl.transform.position);
                if (tMagicDT.fCastingRange > fdis)
                {
                    SelectPos2Attack(_BaseAI.m_LookAtMonsterPoolDT, null, tMagicDT, m_hRoleControl.transform.position);
                    return true;

                }

            }
            // An existing build target is held to the same side rules. A mismatch returns false at
            // once, with no build search.
            if (_BaseAI.m_LookAtBuildInfor != null && _BaseAI.m_LookAtBuildInfor.m_hBuildHandler != null)
            {
                if (tMagicDT.iAckRoleType == 2 && _BaseAI.m_LookAtBuildInfor.m_iUserId != m_hRoleControl.f_Get_MonsterPoolDT().m_iUserId)//技能使用者是自己方，但是对象不是自己
                {
                    return false;
                }
                else if (tMagicDT.iAckRoleType == 1 && _BaseAI.m_LookAtBuildInfor.m_iUserId == m_hRoleControl.f_Get_MonsterPoolDT().m_iUserId)
                {
                    return false;
                }
                else
                {
                    fdis = Vector3.Distance(_BaseAI.m_LookAtBuildInfor.m_hBuildHandler.transform.position, m_hRoleControl.transform.position);
                    if (tMagicDT.fCastingRange > fdis)
                    {
                        SelectPos2Attack(null, _BaseAI.m_LookAtBuildInfor, tMagicDT, m_hRoleControl.transform.position);
                        return true;
                    }
                }
            }


            //找最近的可以攻击的Build
            _BaseAI.m_LookAtBuildInfor = RoleTools.f_GetNearAttckBuild(m_hRoleControl.f_Get_MonsterPoolDT());
            if (_BaseAI.m_LookAtBuildInfor != null)
            {
                if (_BaseAI.m_LookAtBuildInfor.m_hBuildHandler == null)
                {
                    return false;
                }
                fdis = Vector3.Distance(_BaseAI.m_LookAtBuildInfor.m_hBuildHandler.transform.position, m_hRoleControl.transform.position);
                if (tMagicDT.fCastingRange > fdis)
                {
                    SelectPos2Attack(null, _BaseAI.m_LookAtBuildInfor, tMagicDT, m_hRoleControl.transform.position);
                    return true;
                }
            }

        }


        return false;
    }

    //------------------------------------------------------------
    public AIConditionPoolDT f_GetCondition_Default()
    {
        // Removes and returns the first entry whose level is not Run, or null when there is none.
        // It returns right after the delete, so the loop never goes on after the pool has changed.
        List<BasePoolDT> mBaseAIConditionPoolDT = _ConditionPool.f_GetAll();
        // The cast in foreach holds because f_PushActive is the only code that saves into this
        // private pool.
        foreach (AIConditionPoolDT v in mBaseAIConditionPoolDT)
        {
            if (v.m_EM_ConditionLv != EM_ConditionLv.Run)
            {
                _ConditionPool.f_Delete((int)v.iId);
                return v;
            }
        }
        return null;
    }
    public AIConditionPoolDT f_GetCondition_Run()
    {
        // Removes and returns the first Run entry, or null when there is none. Every condition
        // this class pushes qualifies, and once the pool is empty, f_Update's lower checks can run
        // again.
        List<BasePoolDT> mBaseAIConditionPoolDT = _ConditionPool.f_GetAll();
        foreach (AIConditionPoolDT v in mBaseAIConditionPoolDT)
        {
            if (v.m_EM_ConditionLv == EM_ConditionLv.Run)
            {

                _ConditionPool.f_Delete((int)v.iId);
                return v;
            }
        }
        return null;


    }

}
