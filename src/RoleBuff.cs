/*
 * Keeps the buffs active on one role (m_ParentRoleControl) and drives their visuals, timers and
 * stat queries. The add entry points look up or receive a BuffDT, skip duplicates by Id, and route
 * by iEffectShowType to an f_AddBufForXXX method, which starts the matching visual and stores a
 * clone through SaveBuf. f_Update must run every frame. It counts down delays and lifetimes with
 * Time.deltaTime, applies periodic damage through RoleTools, and removes expired or out-of-range
 * buffs, pairing RemoveEffect with a list removal. The f_Get... and f_Check... methods scan each
 * stored buff's m_aBuffHarmDT entries by Id to build multipliers, sums or random rolls for combat
 * code. f_SetRoleControl must be called before adding buffs, because effects and damage go through
 * the parent role.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleBuff
{
    /// <summary>
    /// 限制玩家数据范围
    /// </summary>
    int m_iId;

    /// <summary>
    /// 透明度效果实例
    /// </summary>
    BufEffectMain m_BufEffectMain;

    /// <summary>
    /// 光环
    /// </summary>
    AureoleMain m_AureoleMain;

    /// <summary>
    /// 301 BUF
    /// </summary>
    AureoleMain m_BufEffectMain301;

    /// <summary>
    /// 特效数据
    /// </summary>
    int m_iPlayBufIndex;

    /// <summary>
    /// 特效的列表
    /// </summary>
    List<BuffDT> m_List = new List<BuffDT>();

    /// <summary>
    /// 管理器
    /// </summary>
    RoleControl m_ParentRoleControl;

    /// <summary>
    /// Sets only the id. The parent role must still be given through f_SetRoleControl.
    /// </summary>
    public RoleBuff(int iId)
    {
        f_SetInfor(iId);
    }

    /// <summary>
    /// 设置守护对象信息
    /// </summary>
    /// <param name="iId"></param>
    public void f_SetInfor(int iId)
    {
        m_iId = (iId * 10 + 1);
    }

    /// <summary>
    /// 设置当前管理器
    /// </summary>
    /// <param name="tRoleControl"></param>
    public void f_SetRoleControl(RoleControl tRoleControl)
    {
        m_ParentRoleControl = tRoleControl;
    }

    /// <summary>
    /// 增加BUFF
    /// </summary>
    /// <param name="iBufId"></param>
    public void f_AddBuf(RoleControl tRoleControl, int iBufId)
    {
        MagicDT tMagicDT = null;

        // Template from the shared pool. SaveBuf stores a clone, so timers are written to the copy
        // and not to this template.
        BuffDT tBuffDT = glo_Main.GetInstance().m_SC_Pool.m_BuffSC.f_Get(iBufId);

        //update at 2012年7月16日 : START
        //检测当前是否有相同BUF
        if (f_CheckHaveThisBuf(tBuffDT.Id))
        {
            // A repeated Id is simply ignored here. This overload has no replace path and no
            // immunity check.
            return;
        }

        // 101特效为随机特效 301为NPC脚下任意特效
        if (tBuffDT.iEffectShowType == 101)
        {
            // Show types other than 0, 101, 201–205 and 301 match no branch, so nothing is stored.
            f_AddBufFor101(tRoleControl, tMagicDT, tBuffDT, true);
        }
        else if (tBuffDT.iEffectShowType == 301)
        {
            f_AddBufFor301(tRoleControl, tMagicDT, tBuffDT, true);
        }
        else if (tBuffDT.iEffectShowType >= 201 && tBuffDT.iEffectShowType <= 205)
        {
            f_AddBufFor20X(tRoleControl, tMagicDT, tBuffDT, true);
        }
        else if (tBuffDT.iEffectShowType == 0)
        {
            f_AddBufFor0(tRoleControl, tMagicDT, tBuffDT, true);
        }
        //update at 2012年7月16日 : END
    }

    /// <summary>
    /// 增加BUFF
    /// </summary>
    /// <param name="tBuffDT"></param>
    public void f_AddBuf(RoleControl tRoleControl, MagicDT tMagicDT, BuffDT tBuffDT)
    {
        //update at 2012年7月16日 : START
        //检测当前是否有相同BUF
        if (f_CheckHaveThisBuf(tBuffDT.Id))
        {
            //  清除主动方 对方的BUFF
            if (tBuffDT.iEffectShowType == 301)
            {
                // For 301 and 201–205 the existing copy is replaced: its effect and data are
                // removed so the add below starts fresh. For example, reapplying a 203 buff
                // restarts its timers.
                f_RemoveBufData(tBuffDT.Id);
            }
            else if (tBuffDT.iEffectShowType >= 201 && tBuffDT.iEffectShowType <= 205)
            {
                f_RemoveBufData(tBuffDT.Id);
            }
            else
            {
                // Any other show type already present keeps the old copy, and the new one is
                // dropped.
                return;
            }
        }

        // 是否 免疫
        if (CheckImmnue(tBuffDT))
        {
            // Immunity is checked after the replace step, so an immune role still loses its old
            // 301 or 20X copy.
            return;
        }

        // 101特效为随机特效 301为NPC脚下任意特效
        if (tBuffDT.iEffectShowType == 101)
        {
            f_AddBufFor101(tRoleControl, tMagicDT, tBuffDT, true);
        }
        else if (tBuffDT.iEffectShowType == 301)
        {
            f_AddBufFor301(tRoleControl, tMagicDT, tBuffDT, true);   
        }
        else if (tBuffDT.iEffectShowType >= 201 && tBuffDT.iEffectShowType <= 205)
        {
            f_AddBufFor20X(tRoleControl, tMagicDT, tBuffDT, true);
        }
        else if (tBuffDT.iEffectShowType == 0)
        {
            f_AddBufFor0(tRoleControl, tMagicDT, tBuffDT, true);
        }
        //update at 2012年7月16日 : END
    }

    /// <summary>
    /// 是否免疫该类型 BUFF
    /// </summary>
    /// <returns><c>true</c>, if immnue was checked, <c>false</c> otherwise.</returns>
    /// <param name="tBuffDT">即将到达精灵的 BUFF</param>
    private bool CheckImmnue(BuffDT tBuffDT)
    {
        // With no buffs, nothing can grant immunity.
        if (m_List == null)
        {
            return false;
        }
        /// 检测当前是否 免疫该类型
        for (int i = 0; i < m_List.Count; i++)
        {
            BuffDT tShuxingDT = m_List[i];
            if (tShuxingDT == null)
            {
                continue;
            }
            //免疫buff
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                // Harm Id 51 lists in aData the buff classes it blocks. For example, aData
                // {"3","5"} blocks an incoming buff whose iClass is 5.
                if (tBuffHarmDT.Id == 51)
                {
                    if (tBuffHarmDT.aData == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < tBuffHarmDT.aData.Length; j++)
                    {
                        int iBuffImmue = ccMath.atoi(tBuffHarmDT.aData[j]);
                        if (iBuffImmue == tBuffDT.iClass)
                        {
                            // One match anywhere is enough, and the scan stops there.
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 保存BUF
    /// </summary>
    /// <param name="tRoleControl"></param>
    /// <param name="tMagicDT"></param>
    /// <param name="tBuffDT"></param>
    private BuffDT SaveBuf(RoleControl tRoleControl, MagicDT tMagicDT, BuffDT tBuffDT)
    {
        BuffDT tcBuffDT = tBuffDT.Clone();
        tcBuffDT.m_RoleControl = tRoleControl;
        tcBuffDT.m_MagicDT = tMagicDT;
        // Lifetime starts at the configured fTime. f_Update counts it down for types 2, 3 and 5.
        tcBuffDT.m_iLiveTime = tcBuffDT.fTime;
        // 存活计时
        tcBuffDT.m_iSleepTime = 0f;
        // Attack power is taken from the source role when the buff is added, not when it hits.
        tcBuffDT._iAttackFP = RolePropertyTools.f_GetFP(tRoleControl.f_Get_MonsterPoolDT());
        m_List.Add(tcBuffDT);

        /// 修改成实时计算 start
        RoleTools.f_CalcRealTimeBuf(m_ParentRoleControl, tcBuffDT);
        /// 修改成实时计算 end
        CreateEffect(tcBuffDT);
        // -99 marks "delay finished". f_Update counts any other value down and applies the first
        // hit once it drops below zero. DelayTime 0 applies the hit here at once, while DelayTime
        // 0.5 waits about half a second.
        tcBuffDT.m_fDelayTime = tcBuffDT.DelayTime;
        if (tcBuffDT.m_fDelayTime <= 0)
        {
            tcBuffDT.m_fDelayTime = -99;
            //执行伤害（buf）
            if (tcBuffDT.iType != 1)
            {
                // Type 1 is skipped here because f_Update applies its single hit and then removes
                // it.
                RoleTools.f_CalcBufAttackDamage(m_ParentRoleControl, tcBuffDT); 
            }
        }
        return tcBuffDT;
    }

    /// <summary>
    /// 增加BUFF
    /// </summary>
    public void f_AddBufFor0(RoleControl tRoleControl, MagicDT tMagicDT, BuffDT tBuffDT, bool bSave = true)
    {
        //检测当前是否有相同BUF
        if (f_CheckHaveThisBuf(tBuffDT.Id))
        {
            return;
        }

        if (bSave)
        {
            // With bSave false only the duplicate check runs.
            BuffDT tcBuffDT = SaveBuf(tRoleControl, tMagicDT, tBuffDT);
        }
    }

    /// <summary>
    /// 增加BUFF
    /// </summary>
    public void f_AddBufFor101(RoleControl tRoleControl, MagicDT tMagicDT, BuffDT tBuffDT, bool bSave = true)
    {
        // Has no duplicate check of its own; the f_AddBuf entry points have already done it.
        if (bSave)
        {
            BuffDT tcBuffDT = SaveBuf(tRoleControl, tMagicDT, tBuffDT);
        }
    }

    /// <summary>
    /// 增加BUFF(50X 人物身上光环特效)
    /// </summary>
    public void f_AddBufFor50X(RoleControl tRoleControl, MagicDT tMagicDT, BuffDT tBuffDT, bool bIsMe, bool bSave = true)
    {
        if (f_CheckHaveThisBuf(tBuffDT.Id))
        {
            return;
        }

        if (bIsMe)
        {
            // The own aureole is created only when bIsMe is true, and is kept in m_AureoleMain so
            // RemoveEffect can remove it.
            m_AureoleMain = m_ParentRoleControl.f_CreateAureole(tBuffDT.iAureoleShow_My);
        }
        // The other-side aureole is shown on the source role tRoleControl, whereas f_AddBufFor40X
        // shows it on the parent.
        tRoleControl.f_OtherAureole_Show(tBuffDT.iAureoleShow_Other);
        if (bSave)
        {
            SaveBuf(tRoleControl, tMagicDT, tBuffDT);
        }
    }

    /// <summary>
    /// 增加BUFF(40X 人物身上光环特效)
    /// </summary>
    public void f_AddBufFor40X(RoleControl tRoleControl, MagicDT tMagicDT, BuffDT tBuffDT, bool bIsMe, bool bSave = true)
    {
        if (f_CheckHaveThisBuf(tBuffDT.Id))
        {
            return;
        }
        m_ParentRoleControl.f_OtherAureole_Show(tBuffDT.iAureoleShow_Other);
        if (bSave)
        {
            SaveBuf(tRoleControl, tMagicDT, tBuffDT);
        }
    }

    /// <summary>
    /// 增加BUFF(301)
    /// </summary>
    public void f_AddBufFor301(RoleControl tRoleControl, MagicDT tMagicDT, BuffDT tBuffDT, bool bSave = true)
    {
        if (f_CheckHaveThisBuf(tBuffDT.Id))
        {
            return;
        }
        // Without a parent no 301 effect can be created, so the buff is not stored either.
        if (m_ParentRoleControl == null)
        {
            return;
        }
        //如果当前已经存在BUF不做任何修改
        m_BufEffectMain301 = m_ParentRoleControl.f_CreateBufEffect301(tMagicDT, tBuffDT);

        if (bSave)
        {
            SaveBuf(tRoleControl, tMagicDT, tBuffDT);
        }
    }

    /// <summary>
    /// 增加BUFF(20X 怪物精灵颜色)
    /// </summary>
    public void f_AddBufFor20X(RoleControl tRoleControl, MagicDT tMagicDT, BuffDT tBuffDT, bool bSave = true)
    {
        if (f_CheckHaveThisBuf(tBuffDT.Id))
        {
            return;
        }
        if(m_ParentRoleControl == null)
        {
            return;
        }
        // The show type itself (201–205) is passed as the color code. RemoveEffect later passes 0.
        m_ParentRoleControl.f_SetBufSpriteColor(tBuffDT.iEffectShowType);
        if (bSave)
        {
            SaveBuf(tRoleControl, tMagicDT, tBuffDT);
        }
    }

    /// <summary>
    /// 检测当前BUF列表里是否有同样BUF
    /// </summary>
    /// <returns><c>true</c>, if have this buf was checked, <c>false</c> otherwise.</returns>
    public bool f_CheckHaveThisBuf(int iBufId)
    {
        if (m_List == null)
        {
            return false;
        }
        // Matches by Id only.
        BuffDT tShuxingDT = m_List.Find(p => p.Id == iBufId);
        if (tShuxingDT == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 清除不刷新界面的BUFF数据
    /// </summary>
    /// <param name="iBufId"></param>
    public void f_RemoveBufData(int iBufId)
    {
        // If the Id is absent, RemoveEffect receives null and only logs a debug message.
        BuffDT tShuxingDT = m_List.Find(p => p.Id == iBufId);
        RemoveEffect(tShuxingDT);
        m_List.Remove(tShuxingDT);
        tShuxingDT = null;
    }

    /// <summary>
    /// 清除BUFF
    /// </summary>
    /// <param name="iBufId"></param>
    public void f_RemoveBuf(int iBufId)
    {
        BuffDT tShuxingDT = m_List.Find(p => p.Id == iBufId);
        // Unlike f_RemoveBufData, an absent Id skips RemoveEffect entirely.
        if (tShuxingDT != null)
        {
            RemoveEffect(tShuxingDT);
        }
        m_List.Remove(tShuxingDT);
        tShuxingDT = null;
    }

    /// <summary>
    /// 清除BUFF
    /// </summary>
    /// <param name="iType"></param>
    public void f_RemoveBufForType(int iType)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].iClass == iType)
            {
                RemoveEffect(m_List[i]);
                m_List[i] = null;
                m_List.RemoveAt(i);
                // Setting i to -1 makes the loop restart at index 0 after each removal. For
                // example, classes [2,5,2] with iType 2 remove index 0, then index 1 of [5,2],
                // leaving [5].
                i = -1;
            }
        }
    }

    /// <summary>
    /// 本地角色BUF添加效果
    /// </summary>
    /// <param name="tBuffDT"></param>
    private void CreateEffect(BuffDT tBuffDT)
    {
        // Only 101 buffs use the shared player. Other show types get their visuals in the
        // f_AddBufForXXX methods.
        if (tBuffDT.iEffectShowType != 101)
        {
            return;
        }
        if (m_BufEffectMain == null)
        {
            m_iPlayBufIndex = 0;
            // Created lazily on the first 101 buff, with the completion listener registered once
            // at that point.
            m_BufEffectMain = m_ParentRoleControl.f_CreateBufEffect();
            m_BufEffectMain.AddEventListener(MessageDef.PLAYSPRITECOMPLETE, OnPlayComplete);
        }

        if (tBuffDT.m_EffectDT == null)
        {
            // The effect record is looked up once and cached on the buff for later calls.
            tBuffDT.m_EffectDT = glo_Main.GetInstance().m_SC_Pool.m_EffectSC.f_Get(tBuffDT.EffectID);
        }
        m_BufEffectMain.f_Add(tBuffDT.m_EffectDT);
    }

    /// <summary>
    /// Re-shows the visual for a buff without storing it; f_Update uses it for the mount HP
    /// listeners.
    /// </summary>
    public void CreateEffect(RoleControl tRoleControl, BuffDT tBuffDT)
    {
        // 101特效为随机特效 301为NPC脚下任意特效
        if (tBuffDT.iEffectShowType == 101)
        {
            f_AddBufFor101(tRoleControl, null, tBuffDT, false);
        }
        else if (tBuffDT.iEffectShowType == 301)
        {
            // Creates a 301 effect only when none is held, so calls repeated every frame do not
            // stack effects.
            if (m_BufEffectMain301 == null)
            {
                m_BufEffectMain301 = m_ParentRoleControl.f_CreateBufEffect301(null, tBuffDT);
            }
        }
        else if (tBuffDT.iEffectShowType >= 201 && tBuffDT.iEffectShowType <= 205)
        {
            m_ParentRoleControl.f_SetBufSpriteColor(tBuffDT.iEffectShowType);
        }
        else if (tBuffDT.iEffectShowType == 0)
        {
            f_AddBufFor0(tRoleControl, null, tBuffDT, false);
        }
    }

    private void RemoveEffect(BuffDT tBuffDT)
    {
        // This call runs before the null test, so a null buff is still passed to RoleTools.
        RoleTools.f_RemoveCommandData(m_ParentRoleControl, tBuffDT);

        if (tBuffDT == null)
        {
            MessageBox.DEBUG("清除BUF出现异常" + m_ParentRoleControl.f_Get_MonsterPoolDT().m_iId, 0);
            return;
        }
        //移除光环特效
        if (tBuffDT.iAureoleShow_Other >= 401 && tBuffDT.iAureoleShow_Other <= 404)
        {
            // Aureoles 401–404 return right after being hidden. The show-type steps and the
            // own-aureole step below are therefore skipped for such buffs.
            m_ParentRoleControl.f_OtherAureole_UnShow(tBuffDT.iAureoleShow_Other);
            return;
        }
        else if (tBuffDT.iEffectShowType == 0)
        {
            // Type 0 has no visual to undo, and it also returns before the own-aureole step.
            return;
        }
        else if (tBuffDT.iEffectShowType == 101)
        {
            if (m_BufEffectMain != null)
            {
                // Removes only this buff's EffectID. The shared player stays alive for other 101
                // buffs.
                m_BufEffectMain.f_Remove(tBuffDT.EffectID);
            }
        }
        else if (tBuffDT.iEffectShowType == 301)
        {
            if (m_BufEffectMain301 != null)
            {
                m_BufEffectMain301.f_Remove();
                m_BufEffectMain301 = null;
            }
            else
            {
                MessageBox.DEBUG("301 NPC脚下特效（以特效资源显示）错误", 0);
            }
        }
        else if (tBuffDT.iEffectShowType >= 201 && tBuffDT.iEffectShowType <= 205)
        {
            // Code 0 restores the default sprite color.
            m_ParentRoleControl.f_SetBufSpriteColor(0);
        }

        if (tBuffDT.iAureoleShow_My > 0)
        {
            if (tBuffDT.m_RoleControl == null)
            {
                return;
            }
            else if (m_AureoleMain != null && tBuffDT.m_RoleControl.f_Get_MonsterPoolDT().m_iId == m_ParentRoleControl.f_Get_MonsterPoolDT().m_iId)
            {
                // The own aureole is removed only when the buff's source is the parent itself,
                // compared by monster pool id.
                m_AureoleMain.f_Remove();
            }
        }
    }

    //-------------------玩家的特效播放完成.------------------------------

    private void OnPlayComplete(FLEventBase e)
    {
        // Reads the event payload as EventRetDT; a payload of another type would throw
        // InvalidCastException.
        EventRetDT ret = (EventRetDT)e.oRetData;
    }

    //-------------------计算倒计时-------------------
    private float CalcLiveTime(float iLiveTime)
    {
        // -99 means the lifetime never expires. The int cast truncates toward zero, so -99.4 also
        // counts as the marker while -100.2 does not.
        if ((int)iLiveTime == -99)
        {

        }
        else
        {
            iLiveTime -= Time.deltaTime;
        }
        return iLiveTime;
    }

    private void DoFristBufAttackDamage()
    {

    }

    #region BUFF每帧更新

    /// <summary>
    /// 更新BUFF
    /// </summary>
    public void f_Update(RoleControl tRoleControl, bool bForceDoing = false)
    {
        // m_List is null only after f_Destory.
        if (m_List == null)
        {
            return;
        }
        for (int i = 0; i < m_List.Count; i++)
        {
            BuffDT tBuffData = m_List[i];
            if (tBuffData == null)
            {
                continue;
            }
            //计算buf延时时间
            if (tBuffData.m_fDelayTime != -99)
            {
                // While a delay is pending, the first hit fires on the frame after the countdown
                // passes below zero, and the value is then locked at -99.
                if (tBuffData.m_fDelayTime < 0)
                {
                    tBuffData.m_fDelayTime = -99;
                    //执行buff攻击（一次）
                    RoleTools.f_CalcBufAttackDamage(m_ParentRoleControl, tBuffData);
                    //运行过的一次性BUF,直接移除。
                    if (tBuffData.iType == 1)
                    {
                        RemoveEffect(tBuffData);
                        f_RemoveBufData(tBuffData.Id);
                    }
                }
                else
                {
                    tBuffData.m_fDelayTime -= Time.deltaTime;
                }
                // While delaying, the type logic and range check below are skipped for this buff.
                continue;
            }
            // Time since the last tick. Each type branch resets it when it fires.
            m_List[i].m_iSleepTime += Time.deltaTime;

            //按伤害来的BUFF
            if (tBuffData.iType == 4)
            {
                // Type 4 ticks once more than 0.3 s has passed, or at once when bForceDoing is
                // set. At 60 fps that is about every 19 frames.
                if (m_List[i].m_iSleepTime > 0.3f || bForceDoing)
                {
                    m_List[i].m_iSleepTime = 0;
                    // A true result skips the range check for this buff this frame.
                    if (RoleTools.f_CalcBufAttackDamage(m_ParentRoleControl, m_List[i]))
                    {
                        continue;
                    }
                }
            }
            else if (tBuffData.iType == 1)
            {
                //执行一此后就销毁
                BuffDT tcBuffDT = m_List[i];
                RoleTools.f_CalcBufAttackDamage(m_ParentRoleControl, m_List[i]);
                // The removal runs only while the list still has entries after the damage call.
                if (m_List.Count > 0)
                {
                    RemoveEffect(tcBuffDT);
                    f_RemoveBufData(tcBuffDT.Id);
                }
                // Returns after the removal, so the remaining buffs and the mount HP block wait
                // until the next frame. This also stops the loop from running on with an index
                // into a changed list.
                return;
            }

            //按时间来的BUFF，查找对象并进行处理
            else if (tBuffData.iType == 2 || tBuffData.iType == 5)
            {
                m_List[i].m_iLiveTime = CalcLiveTime(m_List[i].m_iLiveTime);
                // Ticks each time more than fPreSec has built up. For example, fPreSec 1 with
                // fTime 5 ticks roughly once a second until the lifetime runs out.
                if (m_List[i].m_iSleepTime > m_List[i].fPreSec)
                {
                    m_List[i].m_iSleepTime = 0;

                    if (RoleTools.f_CalcBufAttackDamage(m_ParentRoleControl, m_List[i]))
                    {
                        // A true result from the damage call ends this frame's update, including
                        // the mount HP block.
                        return;
                    }
                }
                // A -99 lifetime never expires here; any other value below zero removes the buff.
                if (m_List[i].m_iLiveTime != -99 && m_List[i].m_iLiveTime < 0)
                {
                    BuffDT DieBuffDT = m_List[i];
                    RemoveEffect(DieBuffDT);
                    f_RemoveBufData(DieBuffDT.Id);
                    return;
                }
            }
            else if (tBuffData.iType == 3)
            {
                // Type 3 deals no periodic damage; it only ages and expires.
                m_List[i].m_iLiveTime = CalcLiveTime(m_List[i].m_iLiveTime);
                if (m_List[i].m_iSleepTime > 1f)
                {
                    m_List[i].m_iSleepTime = 0;
                }
                if (m_List[i].m_iLiveTime != -99 && m_List[i].m_iLiveTime < 0)
                {
                    BuffDT DieBuffDT = m_List[i];
                    RemoveEffect(DieBuffDT);
                    f_RemoveBufData(DieBuffDT.Id);
                    return;
                }
            }

            //检测有效范围
            if (tBuffData.iEffect == 1)
            {
                // This range rule applies only when iEffect is 1. The buff ends when its source
                // dies, unless iDieHaveRun is 1, or when the source leaves range.
                if (RoleTools.f_CheckNpcIsDie(m_List[i].m_RoleControl))
                {
                    if (tBuffData.iDieHaveRun == 1)
                    {
                        continue;
                    }
                    RemoveEffect(m_List[i]);
                    f_RemoveBufData(m_List[i].Id);
                    return;
                }

                // A buff whose source is the parent itself has no range limit.
                if (m_ParentRoleControl.f_Get_MonsterPoolDT().m_iId != 
                    m_List[i].m_RoleControl.f_Get_MonsterPoolDT().m_iId)
                {
                    float fData = Vector3.Distance(m_ParentRoleControl.transform.position, m_List[i].m_RoleControl.transform.position);
                    // Distance between the two transforms is compared with the casting magic's
                    // fEffectRange. For example, range 5 and distance 5.2 remove the buff.
                    if (fData > m_List[i].m_MagicDT.fEffectRange)
                    {
                        RemoveEffect(m_List[i]);
                        f_RemoveBufData(m_List[i].Id);
                        return;
                    }
                }
            }
        }

        // 用于马的BUFF生命变更
        if (m_ParentRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen != null)
        {
            // Runs after the buff loop unless an earlier return ended this frame's update. For
            // commands 20 and 21 the listener's buff visual is shown while HP is under m_iHP and
            // hidden otherwise. Neither path adds to or removes from m_List.
            for (int i = 0; i < m_ParentRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen.Count; i++)
            {
                // 坐骑Buff 类型逻辑
                if (m_ParentRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen[i].m_iCommand == 20
                    || m_ParentRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen[i].m_iCommand == 21)
                {
                    // For example, HP 300 against an m_iHP of 500 shows the buff, and HP 500 or
                    // more hides it.
                    if (RolePropertyTools.f_GetHP(tRoleControl.f_Get_MonsterPoolDT()) < tRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen[i].m_iHP)
                    {
                        // 加Buff
                        CreateEffect(tRoleControl,
                            m_ParentRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen[i].m_BuffDT);
                    }
                    else
                    {
                        // 去Buff
                        RemoveEffect(m_ParentRoleControl.f_Get_MonsterPoolDT().m_HeroExtendDataDT.m_aHPListen[i].m_BuffDT);
                    }
                }
            }
        }
    }

    #endregion BUFF每帧更新

    /// <summary>
    /// 复位
    /// </summary>
    public void f_Reset()
    {
        // Buffs with iDieHaveRun 1 survive a reset. After each removal the scan restarts from
        // index 0.
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].iDieHaveRun == 1)
            {
                continue;
            }
            RemoveEffect(m_List[i]);
            m_List[i] = null;
            m_List.RemoveAt(i);
            i = -1;
        }
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void f_Clear()
    {
        // The update step resets i to 0, so each pass takes the head and the loop ends only when
        // the list is empty.
        for (int i = 0; i < m_List.Count; i = 0)
        {
            RemoveEffect(m_List[i]);
            m_List[i] = null;
            m_List.RemoveAt(i);
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void f_Destory()
    {
        // f_Reset leaves iDieHaveRun buffs and their effects in place before the list is dropped.
        // After this, methods without a null guard on m_List, such as f_Reset and f_Clear, throw
        // NullReferenceException.
        f_Reset();
        m_BufEffectMain = null;
        m_AureoleMain = null;
        m_BufEffectMain301 = null;
        m_List = null;
        m_ParentRoleControl = null;
    }

    /// <summary>
    /// 获取BUF攻击数值
    /// </summary>
    /// <param name="iFB"></param>
    public int f_GetBufAttack(int iFB)
    {
        int iNum = 0;
        return iNum;
    }

    /// <summary>
    /// 获取扩展攻击数值
    /// </summary>
    /// <param name="iFP"></param>
    public float f_GetExtendAttackNum(int iFP, int iMagicProperty, int iBeAttackRoleProperty)
    {
        float fNum = 0;
        int iOldId = 0;
        float fData = 1f;
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 27)
                {
                    // strData1 of harm Id 27 is parsed as a property id. The pool maps it, with
                    // the defender's property, to a multiplier.
                    iOldId = ccMath.atoi(tBuffHarmDT.strData1);
                    fData = glo_Main.GetInstance().m_SC_Pool.m_PropertySC
                        .f_GetMagic2RoleProperty(iOldId, iBeAttackRoleProperty);
                    // Contributions add up. For example, two Id 27 entries worth 40 and 60 with
                    // multipliers 1 and 0.5 sum to 70.
                    fNum += RolePropertyTools.f_CalcFP(tBuffHarmDT.strData2, iFP) * fData;
                }
            }
        }
        return fNum;
    }

    /// <summary>
    /// 获取倍数 并给出 伤害类型
    /// </summary>
    /// <param name="iAttackType">0普通 1 暴击</param>
    public float f_GetMultipleNum(ref int iAttackType)
    {
        float fNumber = 1;
        iAttackType = 0;
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 26)
                {//倍数攻击
                    float fPro = ccMath.atof(tBuffHarmDT.strData1);
                    // Each Id 26 entry rolls on its own, with strData1 as the chance.
                    if (ccMath.f_CheckRandIsOK_0_1(fPro))
                    {
                        // Successful rolls compound. Factors 2 and 1.5 both succeeding give 3.0,
                        // and iAttackType becomes 1 if any roll succeeds.
                        fNumber *= ccMath.atof(tBuffHarmDT.strData2);
                        iAttackType = 1;
                    }
                }
            }
        }
        return fNumber;
    }

    /// <summary>
    /// 获取Hp百分比加成
    /// </summary>
    public float f_GetHealthNum()
    {
        if (m_List == null)
        {
            return 1;
        }
        // Factors multiply from 1. Id 9 and 39 entries of 1.2 and 1.1 give 1.32, and no entries
        // give 1.
        float fData = 1f;
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 9 ||
                    tBuffHarmDT.Id == 39)
                {//HP最大值百分比加成
                    float fPro = ccMath.atof(tBuffHarmDT.strData1);
                    fData *= fPro;
                }
            }
        }
        return fData;
    }

    /// <summary>
    /// 获取攻击力百分比加成
    /// </summary>
    public float f_GetAttackLevelNum()
    {
        if (m_List == null)
        {
            return 1;
        }
        // Same multiplicative rule as f_GetHealthNum, for harm Id 23.
        float fData = 1f;
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 23)
                {//攻击力最大值百分比加成
                    float fPro = ccMath.atof(tBuffHarmDT.strData1);
                    fData *= fPro;
                }
            }
        }
        return fData;
    }

    /// <summary>
    /// 获取防御百分比加成
    /// </summary>
    public float f_GetDefendLevelNum()
    {
        if (m_List == null)
        {
            return 1;
        }
        // Same multiplicative rule, for harm Id 24.
        float fData = 1f;
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 24)
                {//防御力最大值百分比加成
                    float fPro = ccMath.atof(tBuffHarmDT.strData1);
                    fData *= fPro;
                }
            }
        }
        return fData;
    }

    /// <summary>
    /// 获取属性防御
    /// </summary>
    /// <param name="iFB">防守防御力</param>
    public float f_GetPropertyDefend(int iFB, int iMagicProperty)
    {
        float fNum = 0;
        if (m_List == null)
        {
            // A null list returns 1, while a list with no matching entry returns 0.
            return 1;
        }
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                // Only Id 41 entries whose strData1 equals the attack's magic property count.
                // Their strData2 values scaled by iFB are summed.
                if (tBuffHarmDT.Id == 41
                    && iMagicProperty == ccMath.atoi(tBuffHarmDT.strData1))
                {
                    fNum = fNum + RolePropertyTools.f_CalcFP(tBuffHarmDT.strData2, iFB);
                }
            }
        }
        return fNum;
    }

    /// <summary>
    /// 防御力增幅
    /// </summary>
    /// <param name="iFB">防御力</param>
    public float f_GetDefend(int iFB)
    {
        float fNum = 0;
        if (m_List == null)
        {
            return 0;
        }
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 40)
                {
                    // Too short a strData1 only raises an assert message; the value is still
                    // calculated.
                    if (tBuffHarmDT.strData1.Length < 2)
                    {
                        MessageBox.ASSERT("Buf攻击伤害有错误 " + tShuxingDT.Id, 0);
                    }
                    fNum = fNum + RolePropertyTools.f_CalcFP(tBuffHarmDT.strData1, iFB);
                }
            }
        }
        return fNum;
    }

    /// <summary>
    /// 是否秒杀
    /// </summary>
    public bool f_CheckIsSecKill()
    {
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 29)
                {
                    float fPor = ccMath.atof(tBuffHarmDT.strData1);
                    // Each Id 29 entry rolls separately, and the first success returns true.
                    if (ccMath.f_CheckRandIsOK_0_1(fPor))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 是否秒杀
    /// </summary>
    public bool f_CheckIsKill()
    {
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 30)
                {
                    // Any Id 30 entry returns true with no roll.
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获取反弹伤害数量
    /// </summary>
    public int f_GetAttackRebound(int iAttackNum)
    {
        if (m_List == null)
        {
            return 0;
        }
        int iNum = 0;
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 33)
                {//反弹伤害
                    float fPro = ccMath.atof(tBuffHarmDT.strData1);
                    if (fPro <= 0)
                    {
                        // The first Id 33 entry with a chance of 0 or less ends the search with 0,
                        // even if later entries could succeed.
                        return 0;
                    }
                    if (ccMath.f_CheckRandIsOK_0_1(fPro))
                    {
                        // The result is truncated. For example, 250 × 0.2 gives 50, and 25 × 0.3
                        // gives 7.
                        iNum = (int)(iAttackNum * ccMath.atof(tBuffHarmDT.strData2));
                        return iNum;
                    }
                }
            }
        }
        return iNum;
    }

    /// <summary>
    /// 获取击杀玩家后盗取玩家HP
    /// </summary>
    /// <param name="iMaxHP"></param>
    public int f_GetKillRoleAwardHP_38(int iMaxHP)
    {
        int iNum = 0;
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 38)
                {
                    // Only the first Id 38 entry counts, with no roll. For example, max HP 1000 ×
                    // 0.05 gives 50.
                    iNum = (int)(iMaxHP * ccMath.atof(tBuffHarmDT.strData1));
                    return iNum;
                }
            }
        }
        return iNum;
    }

    /// <summary>
    /// 获取击杀玩家后盗取玩家HP
    /// </summary>
    /// <param name="iMaxHP"></param>
    public int f_GetKillRoleAwardHP_25(int iMaxHP)
    {
        int iNum = 0;
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                if (tBuffHarmDT.Id == 25)
                {
                    float fPro = ccMath.atof(tBuffHarmDT.strData1);

                    bool bIsOk = false;
                    // A strData1 that parses to the integer 1 is a certain hit. Otherwise it is a
                    // chance compared with a roll between 0.01 and 1, so 0.3 passes on rolls up to
                    // 0.3.
                    if (ccMath.atoi(tBuffHarmDT.strData1) == 1)
                    {
                        bIsOk = true;
                    }
                    else
                    {
                        float fPor = ccMath.f_GetRand(0.01f, 1f);
                        if (fPor <= fPro)
                        {
                            bIsOk = true;
                        }
                    }
                    if (bIsOk == true)
                    {
                        // The first successful entry decides the result, and failed entries let
                        // the scan continue.
                        iNum = (int)(iMaxHP * ccMath.atof(tBuffHarmDT.strData2));
                        return iNum;
                    }
                }
            }
        }
        return iNum;
    }

    /// <summary>
    /// 获取击杀玩家后盗取玩家HP
    /// </summary>
    /// <param name="iAttackNum"></param>
    public int f_GetKillRoleAwardHP_33(int iAttackNum)
    {
        int iNum = 0;
        foreach (BuffDT tShuxingDT in m_List)
        {
            foreach (BuffHarmDT tBuffHarmDT in tShuxingDT.m_aBuffHarmDT)
            {
                // Reads harm Id 36. The first match returns f_CalcFP of strData1 scaled by
                // iAttackNum.
                if (tBuffHarmDT.Id == 36)
                {
                    iNum = RolePropertyTools.f_CalcFP(tBuffHarmDT.strData1, iAttackNum);
                    return iNum;
                }
            }
        }
        return iNum;
    }

}
