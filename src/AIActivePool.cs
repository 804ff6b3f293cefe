/*
 * Drives one role's AI actions: each update asks the condition pool for the current condition and
 * turns it into a concrete action such as walking, sleeping, waiting or casting a skill. Most
 * movement actions go through f_Walk2XY, which starts an asynchronous path request whose outcome
 * returns in CallBack_Walk2XY. The role's AI state in BaseAI is set when a request starts and read
 * again when it finishes, so the callback can tell which action failed. ForceSleep is the common
 * fallback: it clears the auto-move target, locks the AI for a while and makes the role wait.
 */
using System;
using System.Collections.Generic;
using SimpleAI.Navigation;
using ccU3DEngine;
using UnityEngine;
public class AIActivePool
{
    private AIConditionPool _AIConditionPool;
    /// <summary>
    /// While this pool holds any entries, f_Update does nothing, so no new condition is dispatched.
    /// f_Reset empties it.
    /// </summary>
    ccBasePool _ActivePool = new ccBasePool("AIActivePoolDT", false);
    private List<MagicDT> m_aMagicDTList = new List<MagicDT>();
    BaseAI _BaseAI;
    RoleControl m_hRoleControl;//和它关联的角色

    AIConditionPoolDT tAIConditionPoolDT;
    /// <summary>
    /// Keeps the most recent non-null condition that DispCondition dispatched. It is not cleared
    /// when a later update finds no condition.
    /// </summary>
    AIConditionPoolDT _LastAIConditionPoolDT;
    public AIActivePool(RoleControl hRoleControl, BaseAI tBaseAI)
    {
        m_hRoleControl = hRoleControl;
        _BaseAI = tBaseAI;
    }
    public void f_SetCondition(AIConditionPool tAIConditionPool)
    {
        _AIConditionPool = tAIConditionPool;
    }
    public void f_Reset()
    {
        _ActivePool.f_Clear(); ;
    }
    public void f_Update()
    {
        if (_ActivePool.f_Count() > 0)
        {
            return;
        }
        DispCondition();
    }

    /************************************************************************/
    /* 处理AI条件。下面逻辑采用优先级运算                                   */
    /************************************************************************/
    void DispCondition()
    {
        // The running condition has priority. The default condition is used only when none is
        // running and the AI is in the Wait state. If both are null the update does nothing.
        tAIConditionPoolDT = _AIConditionPool.f_GetCondition_Run();
        if (tAIConditionPoolDT == null && _BaseAI.f_GetRoleStatic() == EM_AIStatic.Wait)
        {
            tAIConditionPoolDT = _AIConditionPool.f_GetCondition_Default();
        }
        if (tAIConditionPoolDT == null)
        {
            return;
        }
        _LastAIConditionPoolDT = tAIConditionPoolDT;
        //死局
        if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.Impasse)
        {
            ForceSleep(3f);
        }
        //转向建筑
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.ChangeLookAtBuild)
        {
            GotoRole(_BaseAI.m_LookAtBuildInfor.m_hBuildHandler.transform.position);
        }
        //转向角色
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.ChangeLookAtNpc)
        {
            GotoRole(_BaseAI.m_LookAtMonsterPoolDT.m_RoleObj.transform.position);
        }
        //行走随机点
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.GotoNextRandPath)
        {
            GotoNextRandPath();
        }
        //回家
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.GoHome)
        {
            f_GoHome();
        }
        //休眠
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.Sleep)
        {
            ForceSleep(0.5f);
        }
        //驱赶进入休眠
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.DisperseSleep)
        {
            // Sleep length is random within 0.2 to 0.5 seconds.
            ForceSleep(ccMath.f_GetRand(0.2f, 0.5f));
        }
        //等待
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.Wait)
        {
            _BaseAI.f_Wait();
        }
        //等待技能CD
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.WaitMagicCD)
        {
            ForceSleep(0.3f);
        }
        //攻击
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.Attack)
        {
            f_MagicAttack(tAIConditionPoolDT);
        }
        //寻路目的地
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.AutuMove2Pos)
        {
            DoAutuMove2Pos();
        }
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.UpdateAutuMove2Pos)
        {
            UpdateNextAutoMove2Pos();
        }
        //随机走动
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.RandWalk)
        {
            RandWalk();
        }
        //驱散
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.Disperse)
        {
            DoDisperse();
        }
        //坐标移动
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.GotoXY)
        {
            // For GotoXY and BattleForceWalk2XY, m_oData1 holds a boxed Vector3 rather than a
            // monster, so the meaning of each data slot depends on the condition type.
            GotoRole((Vector3)tAIConditionPoolDT.m_oData1);
        }
        else if (tAIConditionPoolDT.m_EM_AICondition == EM_AICondition.BattleForceWalk2XY)
        {
            BattleForceWalk2XY((Vector3)tAIConditionPoolDT.m_oData1);
        }
    }
    void BattleForceWalk2XY(Vector3 DestPos)
    {
        //逻辑到指定点后，sleep一段时间，再赶回寻路点驱散
        if (f_Walk2XY(DestPos, ConstCode.RoleLimitDis, 3))
        {
            _BaseAI.f_SetRoleStatic(EM_AIStatic.BattleForceWalk2XY);
        }
        else
        {
            ForceSleep(1f);
        }
    }
    public void DoDisperse()
    {
        //处于就近寻路点状态，已经到达了设定位置。则寻路到随机位置并sleep一段时间后切回wait
        Vector3 DestPos = BaseAITools.f_GetRandPos(m_hRoleControl.f_GetPos(), 0.5f);
        // Picks a point within 0.5 of the role's own position, so the role only shuffles slightly
        // aside.
        if (f_Walk2XY(DestPos, ConstCode.RoleLimitDis, FindPathConst.FINDTYPE_AUTOMOVE2POS))
        {
            _BaseAI.f_SetRoleStatic(EM_AIStatic.Disperse);
        }
        else
        {
            ForceSleep(1f);
        }
    }
    //不断更新坐标点，从第二个点开始
    void UpdateNextAutoMove2Pos()
    {
        // Once the waypoint index has run past the end of m_aNpcWalkPos, the last auto-move target
        // becomes the role's new defend position. Otherwise the next waypoint is snapped to a free
        // map position and stored as AutoMove2Pos, and the index advances. In both cases the role
        // only waits here, and a later condition performs the actual move.
        if (_BaseAI.m_aNpcWalkPos.Length <= _BaseAI.m_iDoNpcWalkPosIndex)
        {
            m_hRoleControl.f_ChangeMonsterDefendPos(_BaseAI.AutoMove2Pos);
            _BaseAI.f_Wait();     //寄宿npc不需要回去了，也不知道回哪去
        }
        else
        {
            Vector3 DestPos = StaticValue.m_CurMapMain.f_GetFreePos(_BaseAI.m_aNpcWalkPos[_BaseAI.m_iDoNpcWalkPosIndex]);
            DestPos.y = ConstCode.MONSTER_Y;
            _BaseAI.AutoMove2Pos = DestPos;
            _BaseAI.m_iDoNpcWalkPosIndex++;
            _BaseAI.f_Wait();
        }
    }
    private void DoAutuMove2Pos()
    {
        // Adds up to 0.5 of random spread around AutoMove2Pos.
        Vector3 DestPos = BaseAITools.f_GetRandPos(_BaseAI.AutoMove2Pos, 0.5f);
        if (f_Walk2XY(DestPos, ConstCode.RoleLimitDis, FindPathConst.FINDTYPE_AUTOMOVE2POS))
        {
            _BaseAI.f_SetRoleStatic(EM_AIStatic.AutuMove2Pos);
        }
        else
        {
            ForceSleep(1f);
        }
    }
    /// <summary>
    /// Always returns true. A dead monster target in m_oData1 is checked first. The building in
    /// m_oData2 is checked only when m_oData1 is null. A dead target makes the role wait instead of
    /// attacking.
    /// </summary>
    public bool f_MagicAttack(AIConditionPoolDT tAIConditionPoolDT)
    {
        if (tAIConditionPoolDT.m_oData1 != null)
        {
            if (RoleTools.f_CheckNpcIsDie((MonsterPoolDT)tAIConditionPoolDT.m_oData1))
            {
                _BaseAI.f_Wait();
                return true;
            }
        }
        else if (tAIConditionPoolDT.m_oData2 != null)
        {
            if (RoleTools.f_CheckBuildIsDie((BuildInfor)tAIConditionPoolDT.m_oData2))
            {
                _BaseAI.f_Wait();
                return true;
            }
        }
        _BaseAI.f_SetRoleStatic(EM_AIStatic.Battle);
        // Slot 1 must be a MonsterPoolDT or null, slot 2 a BuildInfor or null, and slot 3 a
        // MagicDT or null. Slot 4 must hold a boxed Vector3, because unboxing null to a struct
        // throws.
        m_hRoleControl.f_MagicAttack((MonsterPoolDT)tAIConditionPoolDT.m_oData1, (BuildInfor)tAIConditionPoolDT.m_oData2, (MagicDT)tAIConditionPoolDT.m_oData3, (Vector3)tAIConditionPoolDT.m_oData4);
        return true;
    }
    public bool f_GoHome()
    {
        // Returns false without moving when the hero's stop or lock flag is set, or when the role
        // is dead.
        if (m_hRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_bStop || m_hRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_bLock)//如果武将驻守或引诱状态下，没有回家
        {
            return false;
        }
        if (RoleTools.f_CheckNpcIsDie(m_hRoleControl))
        {
            return false;
        }
        Vector3 DestPos = m_hRoleControl.f_Get_MonsterPoolDT().m_DefendPos;
        // The home target is the stored defend position plus up to 0.5 of random spread, with y
        // forced to the monster height.
        DestPos = BaseAITools.f_GetRandPos(DestPos, 0.5f);
        DestPos.y = ConstCode.MONSTER_Y;

        if (f_Walk2XY(DestPos, ConstCode.RoleLimitDis, FindPathConst.FINDTYPE_AUTOMOVE2POS))
        {
            _BaseAI.f_SetRoleStatic(EM_AIStatic.GoHome);
            return true;
        }
        else
        {
            ForceSleep(1f);
        }
        return false;
    }
    /// <summary>
    /// The iTime value is passed to f_LockAI. DispCondition uses 0.2 to 3 seconds, and failed path
    /// requests use 6.
    /// </summary>
    private void ForceSleep(float iTime = 1)
    {
        _BaseAI.f_ResetAutoMove2Pos();
        _BaseAI.f_LockAI(iTime);
        m_hRoleControl.f_Wait(false);
    }
    /// <summary>
    /// Holds the distance to the random-path target. The value -99 marks that it has not been
    /// measured yet during the current GotoNextRandPath call.
    /// </summary>
    float fDis = -99f;
    //到下一个寻路点。如果是最后一个点，则到第一个点，不是最后一个点，到最近的那个点
    private void GotoNextRandPath()
    {
        int FixPathPoint = 0;
        Vector3 DestPos;
        fDis = -99f;
        // With no target yet, the nearest random path point is taken and its distance is measured
        // further down.
        if (_BaseAI.m_TargetRandPath == null)
        {
            _BaseAI.m_TargetRandPath = StaticValue.m_CurMapMain.f_GetNearRandPath(m_hRoleControl.transform.position);
        }
        else
        {
            FixPathPoint = _BaseAI.m_TargetRandPath.m_iId;
            //检查目的地错误
            int Way = m_hRoleControl.f_GetWay();
            // If the side ("way") of the target point differs from the role's own, the target
            // moves to the next path point, or to the last one when there is no next.
            int DestWay = ccMath.f_CheckPointIsWay(m_hRoleControl.transform.position, _BaseAI.m_TargetRandPath.m_oRandPath.position);
            if (Way != DestWay)
            {
                //如果不是最后一个点
                stRandPath IsHaveNextRandPath_stRandPath = StaticValue.m_CurMapMain.f_GetNextRandPath(_BaseAI.m_TargetRandPath.m_iId);
                if (IsHaveNextRandPath_stRandPath != null)
                {
                    _BaseAI.m_TargetRandPath = StaticValue.m_CurMapMain.f_GetNextRandPath(_BaseAI.m_TargetRandPath.m_iId); ;
                }
                else
                {
                    _BaseAI.m_TargetRandPath = StaticValue.m_CurMapMain.f_GetLastRandPath();
                }
            }

            //体检目的地距离
            fDis = Vector3.Distance(m_hRoleControl.transform.position, _BaseAI.m_TargetRandPath.m_oRandPath.position);
            // Within 1 unit of the target, the next path point is taken. This can become null, and
            // fDis still holds the distance to the previous point.
            if (fDis < 1f)
            {
                _BaseAI.m_TargetRandPath = StaticValue.m_CurMapMain.f_GetNextRandPath(_BaseAI.m_TargetRandPath.m_iId);
            }
        }
        if (_BaseAI.m_TargetRandPath == null)
        {
            //Ai理论上不可能到达这里。
            ForceSleep(1f);
            return;
        }
        if (fDis == -99f)
        {
            fDis = Vector3.Distance(m_hRoleControl.transform.position, _BaseAI.m_TargetRandPath.m_oRandPath.position);
        }

        // When the target is the path point with id 999 and the role is within 1 unit, the role
        // sleeps for 3 seconds instead of walking.
        if (_BaseAI.m_TargetRandPath.m_iId == 999 && fDis <= 1f)
        {
            ForceSleep(3f);
            return;
        }
        else
        {
            // Random.Range with int arguments excludes the maximum, so the spread is 0, 1 or 2.
            int iFanWeiJianGe = UnityEngine.Random.Range(0, 3);

            DestPos = RoleTools.f_GetRandIsPosRang(StaticValue.m_CurPathManager, _BaseAI.m_TargetRandPath.m_oRandPath.position, iFanWeiJianGe);
            if (StaticValue.m_CurPathGridComponent.f_CheckPosIsBlock(DestPos))
            {
                ForceSleep(2f);
                return;
            }
            // Uses the replan interval as the stop distance. If the walk fails, f_Walk2XY has
            // already put the role to sleep.
            if (f_Walk2XY(DestPos, GloData.glo_fReplanInterval, FindPathConst.FINDTYPE_GOTORANDWALK))
            {
                _BaseAI.f_SetRoleStatic(EM_AIStatic.GotoNextRandPath);
            }
        }
    }

    /// <summary>
    /// Runs when an asynchronous path request from f_Walk2XY completes. The walk-find flag is
    /// cleared before anything else, so it is reset even for a destroyed or dead role.
    /// </summary>
    void CallBack_Walk2XY(System.Object obj)
    {
        _BaseAI.f_SetWalkFind(false);
        //如果寻路完毕了，或者被销毁了。
        if (m_hRoleControl == null)
        {
            //角色被销毁了、
            return;
        }
        else if (RoleTools.f_CheckNpcIsDie(m_hRoleControl.f_Get_MonsterPoolDT()))
        {
            return;
        }
        PathRequest PathResult = (PathRequest)obj;
        // On failure, the branch depends on the state set when the walk began. For AutuMove2Pos,
        // the failed waypoint is skipped without sleeping. The other states fall through to a
        // 6-second sleep.
        if (PathResult.m_iResult == ConstCode.FAIL)
        {
            string Name = _BaseAI.f_GetRoleStatic().ToString();
            if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.GotoNextRandPath)
            {
                //寻路失败，里云最近的
                stRandPath stRandPath1 = BaseAITools.f_UpdateNearRandPath(m_hRoleControl.transform.position);
                // If the nearest point equals the current target, retrying would repeat the same
                // failure, so the first path point is used instead.
                if (stRandPath1.m_iId != _BaseAI.m_TargetRandPath.m_iId)
                {
                    _BaseAI.m_TargetRandPath = stRandPath1;
                }
                else
                {
                    MessageBox.DEBUG("更新最近的寻路点失败，建议在场景里增加过度性寻路点");
                    _BaseAI.m_TargetRandPath = StaticValue.m_CurMapMain.f_GetFirstRandPath();
                }
            }
            else if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Walk2ViewObj)
            {
                // A view target that cannot be reached goes on the blacklist, by monster id or by
                // building id.
                if (_BaseAI.m_LookAtMonsterPoolDT != null)
                {
                    _BaseAI.f_AddBlack(_BaseAI.m_LookAtMonsterPoolDT.m_iId);
                }
                else if (_BaseAI.m_LookAtBuildInfor != null)
                {
                    _BaseAI.f_AddBlack(_BaseAI.m_LookAtBuildInfor.m_iBuildId);
                }
            }
            else if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.AutuMove2Pos)
            {
                _BaseAI.m_iDoNpcWalkPosIndex++;
                _BaseAI.f_Wait();
                return;
            }
            //其他寻路失败。

            ForceSleep(6f);
            return;
        }
        // A successful auto-move request starts the role's walk. A successful request without
        // m_bAutoMove does nothing here.
        if (PathResult.m_bAutoMove == true && PathResult.m_iResult == ConstCode.SUCESS)
        {
            m_hRoleControl.f_Walk();
            return;
        }
    }
    /// <summary>
    /// Handles arrival. In noob mode a move-success message is sent first. For Walk2DefendPos the
    /// current position is saved as the defend position. The role always returns to waiting.
    /// </summary>
    public void OnNavigationRequestSucceeded()
    {
        //如果是引导任务
        if (PlayerTools.f_CheckNoobModeState())
        {
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.NOOB_MOVETOPOSTIONSUCC, m_hRoleControl.f_Get_MonsterPoolDT());
        }
        if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.GotoNextRandPath)
        {
        }
        else if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.Walk2DefendPos)
        {
            RoleTools.f_SaveDefendPos(m_hRoleControl.f_Get_MonsterPoolDT(), m_hRoleControl.transform.position);
        }
        else if (_BaseAI.f_GetRoleStatic() == EM_AIStatic.ForceWalk2XY)
        {
            m_hRoleControl.f_MapWalk2XYSuc();
        }

        _BaseAI.f_Wait();
    }

    public void OnNavigationRequestFailed()
    {



    }

    private bool GotoRole(Vector3 Pos)
    {
        float fDis = Vector3.Distance(Pos, m_hRoleControl.transform.position);//如果距离太短，则休眠1秒后LOOKATE
        // When the target is already closer than RoleLimitDis, the role is locked for one second.
        // It still goes on to start the walk below.
        if (ConstCode.RoleLimitDis > fDis)
        {
            ForceSleep(1);
        }
        // The destination is spread randomly by up to RoleLimitDis around the target, so several
        // roles approaching the same target do not pick one identical point.
        Vector3 KillPos = BaseAITools.f_GetRandPos(Pos, ConstCode.RoleLimitDis);

        if (f_Walk2XY(KillPos, ConstCode.RoleLimitDis, 3))
        {
            _BaseAI.f_SetRoleStatic(EM_AIStatic.Walk2ViewObj);
            return true;
        }
        else
        {
            ForceSleep(1f);
            //寻路失败之后，在寻路的逻辑中已经add了黑名单，这里不需要重复判断
        }
        return false;
    }

    #region 行为处理，静态行为要在静态多入，这里面自处理
    /// <summary>
    /// 节点寻路
    /// </summary>
    /// <param name="Pos"></param>
    /// <returns></returns>
    public bool f_Walk2XY(Vector3 Pos, float fStopLimitDis, int iFindPathConst = 3)
    {
        // Y is forced to the monster height before the block check, so the check and the request
        // use the same point.
        Pos.y = ConstCode.MONSTER_Y;

        //如果目的地没有路
        m_hRoleControl.f_GetSteeringAgentComponent().StopSteering();
        // A blocked destination is never requested. The role sleeps for one second and false is
        // returned.
        if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlock(Pos))
        {
            // Returns true only when the navigation agent accepts the request. The walk-find flag
            // then stays set until CallBack_Walk2XY clears it.
            if (m_hRoleControl.f_GetNavigationAgentComponent().MoveToPosition(Pos, GloData.glo_fReplanInterval, true, new CallBack_Path(CallBack_Walk2XY), iFindPathConst, false, fStopLimitDis))
            {
                _BaseAI.f_SetWalkFind(true);
                return true;
            }
            else
            {
                ForceSleep(1f);
            }
        }
        else
        {
            ForceSleep(1f);
        }
        return false;
    }

    /// <summary>
    /// Always returns false, whether or not the walk started.
    /// </summary>
    private bool RandWalk()
    {
        float JianGe = 0;
        int id = -99;
        // Both branches draw a direction from 0 to 7, and JianGe stays 0, so the final offset
        // below adds nothing.
        if (m_hRoleControl.f_GetRangSize() == 1f)
        {
            JianGe = 0;
            id = UnityEngine.Random.Range(0, 8);
        }
        else
        {
            id = UnityEngine.Random.Range(0, 8);
        }


        Vector3 RandDestPos = m_hRoleControl.f_GetPos();
        RandDestPos.y = ConstCode.MONSTER_Y;


        // Each id moves one unit to one of the eight neighbouring cells. For example, id 4 from
        // (10, y, 5) gives (11, MONSTER_Y, 4).
        if (id == 0)
        {
            RandDestPos.z = RandDestPos.z - 1;
        }
        else if (id == 1)
        {
            RandDestPos.x = RandDestPos.x + 1;
        }
        else if (id == 2)
        {
            RandDestPos.z = RandDestPos.z + 1;
        }
        else if (id == 3)
        {
            RandDestPos.x = RandDestPos.x - 1;
        }
        else if (id == 4)
        {
            RandDestPos.x = RandDestPos.x + 1;
            RandDestPos.z = RandDestPos.z - 1;
        }
        else if (id == 5)
        {
            RandDestPos.x = RandDestPos.x - 1;
            RandDestPos.z = RandDestPos.z + 1;
        }
        else if (id == 6)
        {
            RandDestPos.x = RandDestPos.x - 1;
            RandDestPos.z = RandDestPos.z - 1;
        }
        else if (id == 7)
        {
            RandDestPos.x = RandDestPos.x + 1;
            RandDestPos.z = RandDestPos.z + 1;
        }

        RandDestPos.x = RandDestPos.x + JianGe;
        RandDestPos.z = RandDestPos.z + JianGe;

        f_Walk2XY(RandDestPos, GloData.glo_fReplanInterval, 3);
        return false;
    }
    #endregion
}

//性能精简后，这些对象做一个池子
public class AIConditionPoolDT : ccU3DEngine.BasePoolDT
{
    /// <summary>
    /// The key id is drawn from BaseAI.f_CreateKeyId on every construction, so each condition
    /// object gets its own id from that generator.
    /// </summary>
    public AIConditionPoolDT(EM_AICondition tEM_AICondition, EM_ConditionLv tEM_ConditionLv, object oData1 = null, object oData2 = null, object oData3 = null, object oData4 = null)
    {
        iId = BaseAI.f_CreateKeyId();
        m_EM_AICondition = tEM_AICondition;
        m_EM_ConditionLv = tEM_ConditionLv;
        m_oData1 = oData1;
        m_oData2 = oData2;
        m_oData3 = oData3;
        m_oData4 = oData4;
    }
    public EM_AICondition m_EM_AICondition;
    /// <summary>
    /// The level is kept in the inherited integer field _iData1 and cast back to the enum on read.
    /// </summary>
    public EM_ConditionLv m_EM_ConditionLv
    {
        get { return (EM_ConditionLv)_iData1; }
        set { _iData1 = (int)value; }
    }
    /// <summary>
    /// In the Attack condition the four slots are monster, building, skill and position. GotoXY and
    /// BattleForceWalk2XY put a Vector3 in this first slot.
    /// </summary>
    public object m_oData1;//param 地图怪物的ai行为以及武将行为，1代表怪物行为，2备用
    public object m_oData2;//param 2代表建筑行为
    public object m_oData3;//param 技能
    public object m_oData4;//param 坐标
}
