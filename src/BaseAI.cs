/*
 * Runs one role's AI each frame. A BaseAI owns a condition pool and an action pool that are linked
 * to each other, and f_Update ticks conditions and then actions after several gates. The gates are
 * the enable flag, the role's lock flag, a disabled AI type, a timed Sleep lock, a five-second
 * blacklist timer and a short walk-find timer. The pools also receive this object, so the AI
 * status, look-at targets, random path target and NPC walk positions are shared through it.
 * Callers start map walks with f_MapWalk2XY, push events with f_PushActive and forward navigation
 * success to the action pool.
 */
using UnityEngine;

using System.Collections.Generic;
public class BaseAI
{
    /// <summary>
    /// Counts down in f_Update while walk-find is on. It is 0.5 seconds when set and -99 once it
    /// has expired.
    /// </summary>
    float m_fWalkFindTime = 0f;
    bool m_bWalkFind = false;
    public void f_SetWalkFind(bool bWalkFind)
    {
        m_bWalkFind = bWalkFind;
        if (bWalkFind)
        {
            m_fWalkFindTime = 0.5f;
        }
        else
        {
            m_fWalkFindTime = 0f;
        }
    }
    public bool f_IsWalkFind()
    {
        return m_bWalkFind;
    }
    List<EM_AIStatic> m_aWaitActList = new List<EM_AIStatic>();
    //========================下面是战斗开始自动AI相关的变量================================
    public int m_iMAaxWaitSleepTime = 20;
    //看着自己属于哪个MonsterPoolDT宠物
    public MonsterPoolDT m_LookAtMonsterPoolDT = null;
    //看着自己属于哪个建筑物
    public BuildInfor m_LookAtBuildInfor = null;
    //当前随机点
    public stRandPath m_TargetRandPath = null;

    AIConditionPool _AIConditionPool = null;
    AIActivePool _AIActivePool = null;
    //当前人物的状态
    EM_AIStatic _EM_AIStatic = EM_AIStatic.Wait;
    //自动移动到某个点
    public Vector3 AutoMove2Pos;
    //上个npc转向位置下标
    public int m_iDoNpcWalkPosIndex = 0;
    //npc可通过自动寻路到达的转向位置
    public int[] m_aNpcWalkPos;

    //显示动作完成后清除动作，如果是采集，就切换为无动作,boss不做清除,暂时改为无动作
    bool m_bRunFinish = false;
    //强制走回去
    bool m_bGoHomeing = false;
    //正在战斗
    bool m_bIsBattle = false;
    //ai锁定时间
    float m_fLoackAISleepTime = 5;
    float m_fSleepTimeForGotoRandPosAndDefend = 0.3f;
    //人物控制
    RoleControl m_hRoleControl = null;
    //导航完成
    bool m_bNavRequestCompleted = false;
    int m_iGotoPosAndDefend = 0;
    List<MagicDT> m_aMagicDTList = new List<MagicDT>();
	//自己所在屏幕坐标
    float fDis;
    MonsterPoolDT tBeAttackMonsterPoolDT;
    bool m_bEnable = true;
    //用来清楚黑名单
    float m_ClearBlackTime;
    List<int> m_aBlackObj = new List<int>();
    //================数据构造和伏构==================
    public BaseAI(RoleControl hRoleControl)
    {
        m_hRoleControl = hRoleControl;
        // Each pool is built with the role and this AI, then handed the other pool, so both must
        // exist before either is linked.
        _AIConditionPool = new AIConditionPool(m_hRoleControl, this);
        _AIActivePool = new AIActivePool(m_hRoleControl, this);
        _AIActivePool.f_SetCondition(_AIConditionPool);
        _AIConditionPool.f_SetActive(_AIActivePool);
        m_bNavRequestCompleted = true;
        f_SetRoleStatic(EM_AIStatic.Wait);
        m_TargetRandPath = null;
        // Replaces the initializer value of 20 with a random value from ccMath between 33 and 60.
        m_iMAaxWaitSleepTime = ccMath.f_GetRand(33, 60);
    }
    static int iKeyIndex = 100000;
    public static int f_CreateKeyId()
    {
        // Ids start at 100001 and keep rising. After 1000001 is returned the counter is above
        // 1000000 and restarts, so the next call gives 100001 again and ids repeat after a full
        // cycle.
        if (iKeyIndex > 1000000)
        {
            iKeyIndex = 100000;
        }

        return ++iKeyIndex;
    }
    //重新打开AI
    public void f_Enabled()
    {
        m_bEnable = true;
    }
    //关闭AI
    public void f_Disabled()
    {
        m_bEnable = false;
    }

    //主角换场景重置AI时用

    public void f_Reset()
    {
        _EM_AIStatic = EM_AIStatic.Sleep;
        m_aWaitActList.Clear();
        // Picks the random path nearest the role's current position on the current map.
        f_UpdateNearRandPath();
        m_bRunFinish = false;
        m_LookAtMonsterPoolDT = null;
        m_LookAtBuildInfor = null;
        f_Wait();
        m_bNavRequestCompleted = true;
        // SetAutoMove2Pos reads Length, so it must not get null. Here it restarts the
        // walk-position index at 0.
        if(m_aNpcWalkPos != null)
            SetAutoMove2Pos(m_aNpcWalkPos);
    }
    //重置AI到空闲状态，用在播完动作和跳完关卡
    public void f_ResetWait()
    {
        m_hRoleControl.f_Wait(false);
    }
    //杀死AI
    public void f_Die()
    {
        _EM_AIStatic = EM_AIStatic.Die;
        m_LookAtMonsterPoolDT = null;
        m_LookAtBuildInfor = null;
        // Only attack-type monsters lose their random path target on death; other roles keep
        // theirs.
        if (m_hRoleControl.f_Get_MonsterPoolDT().m_AI_Type == EM_AI_TYPE.ATTACK && m_hRoleControl.f_Get_MonsterPoolDT().m_Role_Type == EM_ROLE_TYPE.MONSTER)
        {
            m_TargetRandPath = null;
        }
    }
    //每帧更新
    public void f_Update()
    {
        // The gates run in this order: enable flag, role lock, disabled AI type, then the Sleep
        // lock. Any one of them skips the blacklist timer and both pools for this frame.
        if (!m_bEnable) return;
        if(m_hRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_bLock)
            return;
        if (m_hRoleControl.f_Get_MonsterPoolDT().m_AI_Type == EM_AI_TYPE.DISABLE)
            return;
        if (CheckLockAI()) return;
        
        UpdateBlack();

        // Walk-find ends about 0.5 seconds after it is set. Once the timer drops below zero, the
        // flag is cleared and the role goes back to Wait before the pools run.
        if (f_IsWalkFind())
        {
            m_fWalkFindTime -= Time.deltaTime;
            if (m_fWalkFindTime < 0)
            {
                f_SetWalkFind(false);
                m_fWalkFindTime = -99f;
                f_Wait();
            }
        }
        _AIConditionPool.f_Update();
        _AIActivePool.f_Update();


    }
    //更新色块
    public void f_UpdateNearRandPath()
    {
        m_TargetRandPath = StaticValue.m_CurMapMain.f_GetNearRandPath(m_hRoleControl.transform.position);
    }
    //帮助建设
    public void f_HelpBuild(RoleControl tRoleControl)
    {
      
    }
    //设置AI为空闲状态
    public void f_Wait()
    {
        f_SetRoleStatic(EM_AIStatic.Wait);
        m_hRoleControl.f_Wait(false);
    }
    bool CheckLockAI()
    {
        // While in Sleep the lock timer counts down. When it goes below zero the AI returns to
        // Wait and this frame is no longer blocked, so f_LockAI(3) holds the AI for about three
        // seconds of frames.
        if (_EM_AIStatic == EM_AIStatic.Sleep)
        {
            m_fLoackAISleepTime -= Time.deltaTime;
            if (m_fLoackAISleepTime < 0)
            {
                f_Wait();
                return false;
            }
            return true;
        }

        return false;
    }
    /// <summary>
    /// 锁定 AI，
    ///！请一定要使用这个方法！如果直接修改 m_bEnable = false， 如果AI一直得不到开锁，那主角就会永远得不到AI的任务指派了
    ///！如果不能锁在3秒以内的，请自行修改这里的 f_LockAI 方法！
    /// </summary>
    public void f_LockAI(float iTime = 3)
    {
        // CheckLockAI releases the Sleep state only when this timer runs out. A plain m_bEnable
        // change has no such release.
        m_fLoackAISleepTime = iTime;
        f_SetRoleStatic( EM_AIStatic.Sleep);
    }

    //设置处理NPC位置坐标
    public void f_SetAutoMove2Pos(string strNpcWalkPos)
    {
        // An empty string clears the walk positions. Any other string is parsed with ';' as the
        // separator, and the index restarts.
        if(strNpcWalkPos == string.Empty)
        {
            m_aNpcWalkPos = null;
            return;
        }
        m_aNpcWalkPos = ccMath.f_String2ArrayInt(strNpcWalkPos,";");
        SetAutoMove2Pos(m_aNpcWalkPos);
    }
    
    //伏构npc位置坐标
    private void SetAutoMove2Pos(int[] aData)
    {
        m_aNpcWalkPos = aData;
        // An empty array keeps the previous index; a non-empty one restarts it at 0.
        if (m_aNpcWalkPos.Length == 0)
        {
            return;
        }
        m_iDoNpcWalkPosIndex = 0;      
    }
    public void f_ResetAutoMove2Pos()
    {
        // Only resets the goto-and-defend counter; the NPC walk positions and their index stay as
        // they are.
        m_iGotoPosAndDefend = 0;
    }
    //获取人物状态
    public EM_AIStatic f_GetRoleStatic()
    {
        return _EM_AIStatic;
    }
    //设置阿凡同状态
    public void f_SetRoleStatic(EM_AIStatic tEM_AIStatic)
    {
        _EM_AIStatic = tEM_AIStatic;
    }
    //战斗完成
    public void f_BattleComplete()
    {
        f_Wait();
    }
    #region 寻路回调方法
    public void OnNavigationRequestSucceeded()
    {
        _AIActivePool.OnNavigationRequestSucceeded();
    }
    public void OnNavigationRequestFailed()
    {
  
    }
    //开始地图寻路
    public int f_MapWalk2XY(Vector3 Pos, int iFindType, float fStopLimitDis = .0f)
    {
        // The walk is refused when the role is stopped, locked or dead. The caller gets
        // ConstCode.FAIL and the AI state does not change.
        if (m_hRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_bStop || m_hRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_bLock)
        {
            return ConstCode.FAIL;
        }

        if (RoleTools.f_CheckNpcIsDie(m_hRoleControl))
        {
            return ConstCode.FAIL;
        }

        // The argument order differs from this method's: the stop distance comes before the find
        // type.
        bool bb = _AIActivePool.f_Walk2XY(Pos, fStopLimitDis, iFindType);
        if (bb)
        {
            // An accepted walk drops both look-at targets and sets ForceWalk2XY, so no pet or
            // building stays targeted during the forced walk.
            m_LookAtMonsterPoolDT = null;
            m_LookAtBuildInfor = null;
            f_SetRoleStatic(EM_AIStatic.ForceWalk2XY);
            return ConstCode.SUCESS;
        }
        return ConstCode.FAIL;
    }
    //检查是否在名单内
    public bool f_CheckIsInBlack(int iId)
    {
        // Checks the list in order, one entry at a time; an id that was added twice still matches.
        foreach (int a in m_aBlackObj)
        {
            if (a == iId)
                return true;
        }
        return false;
    }
    
    //黑名单超过一定时间自动清除
    void UpdateBlack()
    {
        // Time only builds up on frames that pass f_Update's gates. After more than 5 seconds the
        // whole list is dropped at once, so an id stays listed for anything from one frame to
        // about 5 seconds.
        m_ClearBlackTime += Time.deltaTime;
        if (m_ClearBlackTime > 5)
        {
            m_ClearBlackTime = 0;
            m_aBlackObj.Clear();
        }
    }
    public void f_AddBlack(int iId)
    {
        // There is no duplicate check, and the list only shrinks when UpdateBlack clears it.
        m_aBlackObj.Add(iId);
    }


    #endregion 寻路回调方法
    //设置一个指定的色块为目标
    public void f_SetRandPath(int iId)
    {
        m_TargetRandPath = StaticValue.m_CurMapMain.f_GetRandPath(iId);
    }
    //发布AI事件
    public void f_PushActive(EM_AICondition tEM_AICondition, EM_ConditionLv tEM_ConditionLv, object oData1 = null, object oData2 = null, object oData3 = null, object oData4 = null)
    {
        // Forwards to the condition pool with up to four optional payloads, which default to null.
        _AIConditionPool.f_PushActive(tEM_AICondition, tEM_ConditionLv, oData1, oData2, oData3, oData4);
    }
}
