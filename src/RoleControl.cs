/*
 * Drives one map character. f_Create binds it to a MonsterPoolDT, whose hp and state it shares
 * with BaseAI, MagicPool and the buff data. Each unpaused frame, Update then ticks buffs, any
 * delayed appearance, magic, AI and facing. Damage goes through f_LostBlood to f_Die, which either
 * spends a stacked life or stops movement and magic, fires the death spell and map events, and
 * decides whether to count down to f_ReBirth. Sprite animation callbacks end the death and magic
 * states, and magic balls report back through the f_CallBack_MagicBall_ methods C, H and B.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleAI.Navigation;
using SimpleAI.Steering;

//=====================================================================================
//作　用:地图上的角色(英雄、怪物), 由 RoleTools.f_CreateRole 从 StaticValue.m_Model_Role 创建
//       预制体: 根上 RoleControl(m_HPClone 血条模板)、BoxCollider、BeAttack(m_Role = "Role")、NavigationAgentComponent、SteeringAgentComponent,
//       子对象 "Role"(SpriteRenderer、ccSprite) 和 "Rang"(ShowRang)
//=====================================================================================
public class RoleControl : MonoPauseRun
{
    #region 变量
    public int m_iId;                       //角色Id
    public int m_iFP;                       //调试: 击杀获得的FP
    public int m_iTestFB;                   //测试用的附加伤害
    public bool m_bRandPos = true;          //复活时在出生点附近随机位置
    public float m_fSleepShowTime = 2f;     //出场间隔
    public HealthBarManager m_HPClone;      //血条模板

    MonsterPoolDT m_MonsterPoolDT;
    BaseAI m_BaseAI;
    MagicPool m_MagicPool;
    Build m_hParentBuild;

    Transform m_Role;
    ccSprite m_RoleccSprite;
    ShowRang m_ShowRang;
    MagicDT m_ShowRangMagicDT;
    BeAttack m_BeAttack;
    BoxCollider m_BoxCollider;
    NavigationAgentComponent m_NavigationAgentComponent;
    SteeringAgentComponent m_SteeringAgentComponent;
    HealthBarManager m_HpManager;

    /// <summary>
    /// Starts as ConstCode.NUM_NULL until f_SetHaveLive runs. f_Die spends a life only while this
    /// is above 0.
    /// </summary>
    int m_iHaveLive = ConstCode.NUM_NULL;       //堆叠的角色剩余的命
    /// <summary>
    /// Set by f_Die when a revival is due. UpdateReBirth counts down only while it is true, and
    /// OnPlayComplete keeps the dead body visible while it is.
    /// </summary>
    bool m_bWaitReBirth = false;                //死亡后等待复活
    /// <summary>
    /// Set by f_GotoRandPosAndDefend or f_ForceSetGotoRandPosAndDefendSuc, cleared by every
    /// f_Create, and read by f_CheckInitDefendPosSuc.
    /// </summary>
    bool m_bDefendPosSuc = false;
    /// <summary>
    /// Set while the map hides the role. f_ShowRole(false) respects it, and f_ShowRole(true)
    /// ignores it.
    /// </summary>
    bool m_bMapUnShow = false;
    /// <summary>
    /// Seconds left before the role appears, or ConstCode.NUM_NULL when no delay is pending. Update
    /// compares against that value to tell the two apart.
    /// </summary>
    float m_fSleepShow = ConstCode.NUM_NULL;    //延时出场
    int m_iMapBuildId;
    /// <summary>
    /// Passed to the map's die event when the role dies on a battle map.
    /// </summary>
    string m_strBirthPosDieEventData = string.Empty;
    SetWalkPosDT m_WalkPosDT;
    int m_iWay;
    /// <summary>
    /// Position seen on the last frame. UpdateWay compares it with the current position to get
    /// direction, and f_SetPos resets it so a teleport is not read as movement.
    /// </summary>
    Vector3 m_LastPos;

    /// <summary>
    /// Summons owned by this role. They are killed when it dies or is destroyed.
    /// </summary>
    List<MonsterPoolDT> m_aSummonRole = new List<MonsterPoolDT>();
    /// <summary>
    /// Keyed by the aureole show id, so each aureole from another role is shown at most once.
    /// </summary>
    Dictionary<int, AureoleMain> m_aOtherAureole = new Dictionary<int, AureoleMain>();
    #endregion

    #region 创建与销毁
    public void f_Create(Build hParent, MonsterPoolDT tMonsterPoolDT)
    {
        m_hParentBuild = hParent;
        m_MonsterPoolDT = tMonsterPoolDT;
        m_iId = tMonsterPoolDT.m_iId;
        // m_BaseAI is null only on the first call. Child lookups, sprite event hooks, and AI and
        // magic pool creation therefore happen once, and a reused object only resets its AI.
        if (m_BaseAI == null)
        {
            m_Role = transform.FindChild("Role");
            m_RoleccSprite = m_Role.GetComponent<ccSprite>();
            m_RoleccSprite.AddEventListener(MessageDef.PLAYSPRITECOMPLETE, OnPlayComplete);
            m_RoleccSprite.AddEventListener(MessageDef.PLAYSPRITEFRAMEEVENT, OnPlayFrameEvent);
            m_ShowRang = transform.FindChild("Rang").GetComponent<ShowRang>();
            m_ShowRang.f_UnShow();
            m_BeAttack = GetComponent<BeAttack>();
            m_BoxCollider = GetComponent<BoxCollider>();
            m_NavigationAgentComponent = GetComponent<NavigationAgentComponent>();
            m_SteeringAgentComponent = GetComponent<SteeringAgentComponent>();
            m_BaseAI = new BaseAI(this);
            m_MagicPool = new MagicPool(this);
            InitMessage();
        }
        else
        {
            m_BaseAI.f_Reset();
        }

        m_bDefendPosSuc = false;
        m_bWaitReBirth = false;
        // State, rebirth timer and extended data reset on every create. Hp is refilled only when
        // the pool data arrives at 0 or less, so data swapped in through f_ChangeRoleInfor keeps
        // damage it already has.
        m_MonsterPoolDT.m_State = PlayerState.waiting;
        m_MonsterPoolDT.m_fRebirthTime = 0;
        m_MonsterPoolDT.m_HeroExtendDataDT.f_Reset();
        if (m_MonsterPoolDT.m_iHp <= 0)
        {
            RoleTools.f_FullHP(m_MonsterPoolDT);
        }

        GameNpcDT tGameNpcDT = m_MonsterPoolDT.m_GameNpcDT;
        m_RoleccSprite.f_LoadRole(tGameNpcDT.iActId.ToString(), tGameNpcDT.iACTrow, tGameNpcDT.ACTline, tGameNpcDT.m_aAnimFrame,
            tGameNpcDT.DeathEffect, tGameNpcDT.aMagicWait_Row, tGameNpcDT.aMagicWait_FrameS, tGameNpcDT.aMagicWait_FrameE);
        // Syncing m_LastPos here stops the first Update from reading the spawn position as a move.
        m_LastPos = transform.position;
        f_ShowRole(true);
        f_UpdateBlood();
    }

    //从角色池中删除时销毁
    public void f_Destory()
    {
        // The pool data is marked destroy and summons are killed before the object itself is
        // destroyed.
        m_MonsterPoolDT.m_State = PlayerState.destroy;
        f_KillSummonRole();
        Destroy(gameObject);
    }

    //建筑回收它的怪
    public void f_Die2Pool()
    {
        // A role with no parent monster pool is destroyed outright. Otherwise its pool's f_Die
        // handles it.
        if (m_MonsterPoolDT.m_hParentMonsterPool == null)
        {
            f_Destory();
            return;
        }
        m_MonsterPoolDT.m_hParentMonsterPool.f_Die(this);
    }

    void OnDestroy()
    {
        // If f_Create never ran, nothing was set up, so there is nothing to release.
        if (m_MonsterPoolDT == null)
        {
            return;
        }
        // The health bar sits under CustomPanel rather than under this object, so it must be
        // destroyed separately.
        if (m_HpManager != null)
        {
            Destroy(m_HpManager.gameObject);
        }
        // The pool data forgets this object only if it still points here, so an entry already
        // bound to another object is left alone.
        if (m_MonsterPoolDT.m_RoleObj == gameObject)
        {
            m_MonsterPoolDT.m_RoleObj = null;
        }
        // Messages are unregistered only while glo_Main.GetInstance() still returns an instance.
        if (glo_Main.GetInstance() != null)
        {
            UnInitMessage();
        }
    }
    #endregion

    #region 数据
    public MonsterPoolDT f_Get_MonsterPoolDT()
    {
        return m_MonsterPoolDT;
    }

    public BaseAI f_GetBaseAI()
    {
        return m_BaseAI;
    }

    public MagicPool f_GetMagicPool()
    {
        return m_MagicPool;
    }

    public NavigationAgentComponent f_GetNavigationAgentComponent()
    {
        return m_NavigationAgentComponent;
    }

    public SteeringAgentComponent f_GetSteeringAgentComponent()
    {
        return m_SteeringAgentComponent;
    }

    public Build f_GetParentBuild()
    {
        return m_hParentBuild;
    }

    public void f_ClearParentBuild()
    {
        m_hParentBuild = null;
    }

    //换成另一个角色的数据
    public void f_ChangeRoleInfor(MonsterPoolDT tMonsterPoolDT)
    {
        // The new data is bound to this object first. f_Create then reruns with the same parent
        // build and reuses the components already found.
        tMonsterPoolDT.f_SaveRoleObj(gameObject, this);
        f_Create(m_hParentBuild, tMonsterPoolDT);
    }

    public void f_SaveBirthPosDieEventData(int iMapBuildId, string strRevivePoint)
    {
        m_iMapBuildId = iMapBuildId;
        m_strBirthPosDieEventData = strRevivePoint;
    }

    public int f_GetMapBuildId()
    {
        return m_iMapBuildId;
    }

    //堆叠数量大于1的角色带着剩余的命
    public void f_SetHaveLive(int iHaveLive)
    {
        m_iHaveLive = iHaveLive;
    }

    public void f_SaveSummonRole(MonsterPoolDT tMonsterPoolDT)
    {
        m_aSummonRole.Add(tMonsterPoolDT);
    }

    //杀掉之前召唤的角色
    public void f_KillSummonRole()
    {
        foreach (MonsterPoolDT tMonsterPoolDT in m_aSummonRole)
        {
            RoleTools.f_KillMonster(tMonsterPoolDT);
        }
        m_aSummonRole.Clear();
    }

    public bool f_CheckIsInBlack(int iId)
    {
        return m_BaseAI.f_CheckIsInBlack(iId);
    }

    //技能1的施法距离, 0 表示不会攻击
    public float f_GetRangSize()
    {
        return m_MonsterPoolDT.m_RoleMagic.f_GetMagic1RangSize();
    }

    public float f_GetBeHitZ(float ACThit_Y)
    {
        // Interpolates between the foot and head offsets. With fHead 2, fFoot 0.5 and ACThit_Y 1,
        // fd is 1.5 and the result is 1.5 * 1 - 0.5 = 1.
        float fd = m_MonsterPoolDT.m_GameNpcDT.fHead - m_MonsterPoolDT.m_GameNpcDT.fFoot;
        return fd * ACThit_Y - m_MonsterPoolDT.m_GameNpcDT.fFoot;
    }

    public float f_GetHeight()
    {
        return m_RoleccSprite.f_GetHeight();
    }

    public float f_GetWidth()
    {
        return m_RoleccSprite.f_GetWidth();
    }
    #endregion

    #region 每帧更新
    void Update()
    {
        // Nothing runs before f_Create or while the game is paused.
        if (m_MonsterPoolDT == null || IsPaused())
        {
            return;
        }

        // Buffs tick before the death check, so they also run on a dead role.
        m_MonsterPoolDT.m_RoleBuff.f_Update(this);

        // A dead role runs only its revival countdown.
        if (RoleTools.f_CheckNpcIsDie(m_MonsterPoolDT))
        {
            UpdateReBirth();
            return;
        }

        // During a delayed appearance, magic, AI and facing are skipped. When the delay ends, the
        // role is shown even if the map has hidden it.
        if (m_fSleepShow != ConstCode.NUM_NULL)
        {
            m_fSleepShow -= Time.deltaTime;
            if (m_fSleepShow > 0)
            {
                return;
            }
            m_fSleepShow = ConstCode.NUM_NULL;
            f_ShowRole(true);
        }

        m_MonsterPoolDT.m_RoleMagic.f_Update(this);
        m_MagicPool.f_Update();
        m_BaseAI.f_Update();
        UpdateWay();
    }

    //根据移动更新方向和朝向
    void UpdateWay()
    {
        Vector3 tPos = transform.position;
        // A role that has not moved keeps its last way and facing.
        if (tPos == m_LastPos)
        {
            return;
        }
        m_iWay = ccMath.f_CheckPointIsWay(m_LastPos, tPos);
        // Only horizontal motion flips the sprite, so an equal x keeps the current facing.
        if (tPos.x < m_LastPos.x)
        {
            f_ChangeFace2Left();
        }
        else if (tPos.x > m_LastPos.x)
        {
            f_ChangeFace2Right();
        }
        m_LastPos = tPos;
    }

    public int f_GetWay()
    {
        return m_iWay;
    }

    void UpdateReBirth()
    {
        if (!m_bWaitReBirth)
        {
            return;
        }
        m_MonsterPoolDT.m_fRebirthTime -= Time.deltaTime;
        if (m_MonsterPoolDT.m_fRebirthTime > 0)
        {
            // Sends the remaining time as a fraction of the full rebirth time. For example, 3 of
            // 10 seconds left sends 0.3.
            SendDieInfor(m_MonsterPoolDT.m_fRebirthTime / RolePropertyTools.f_GetMaxReBirthTime(m_MonsterPoolDT));
            return;
        }
        // A player hero spends one shared revive and broadcasts the new count. A timed revival
        // always returns to the birth point with maximum hp.
        if (IsPlayerHero())
        {
            StaticValue.m_iRelive--;
            glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.UPDATERELIVE, StaticValue.m_iRelive);
        }
        f_ReBirth(true, RolePropertyTools.f_GetMaxHP(m_MonsterPoolDT));
    }

    bool IsPlayerHero()
    {
        return !IsEnemy() && m_MonsterPoolDT.m_Role_Type == EM_ROLE_TYPE.HERO;
    }

    //英雄死亡倒计时
    void SendDieInfor(float fData)
    {
        if (!IsPlayerHero())
        {
            return;
        }
        UpdateRoleInforDT tUpdateRoleInforDT = new UpdateRoleInforDT();
        tUpdateRoleInforDT.iRoleId = m_iId;
        tUpdateRoleInforDT.fData1 = fData;
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.UPDATEDIEINFOR, tUpdateRoleInforDT);
    }

    public override void OnPauseGame(object data = null)
    {
        base.OnPauseGame(data);
        // Only a walking role is put into waiting by its AI when the game pauses.
        if (m_MonsterPoolDT != null && m_MonsterPoolDT.m_State == PlayerState.walking)
        {
            m_BaseAI.f_Wait();
        }
    }
    #endregion

    #region 显示
    public bool f_IsShowRole()
    {
        return m_Role.gameObject.activeSelf;
    }

    //bForce: 忽略地图设置的隐藏
    public void f_ShowRole(bool bForce)
    {
        if (!bForce && m_bMapUnShow)
        {
            return;
        }
        // Showing also re-enables clicks. The health bar is enabled only if it exists and blood
        // display is on.
        m_Role.gameObject.SetActive(true);
        m_BoxCollider.enabled = true;
        if (m_HpManager != null && StaticValue.m_bShowBlood)
        {
            m_HpManager.f_EnableHealthBar();
        }
    }

    void UnShowRole()
    {
        // m_bMapUnShow is left unchanged, so a delayed appearance can still show a role that the
        // map has not hidden.
        m_Role.gameObject.SetActive(false);
        m_BoxCollider.enabled = false;
        if (m_HpManager != null)
        {
            m_HpManager.f_DisableHealthBar();
        }
    }

    public void f_ShowRoleForMap()
    {
        m_bMapUnShow = false;
        f_ShowRole(false);
    }

    public void f_UnShowRoleForMap()
    {
        m_bMapUnShow = true;
        UnShowRole();
    }

    //按顺序延时出场
    public void f_SleepShow(int iShowIndex)
    {
        UnShowRole();
        // The delay grows with the index. Index 3 with the default 2 seconds appears after 6
        // seconds, and index 0 appears on the next Update.
        m_fSleepShow = iShowIndex * m_fSleepShowTime;
    }

    //该批次的怪物出发
    public void f_CheckMonsterGoBattle(int iCurGoBattleIndex)
    {
        if (m_MonsterPoolDT.m_iBattleIndex != iCurGoBattleIndex)
        {
            return;
        }
        // A role in the current batch cancels any pending delay and appears at once, ignoring map
        // hiding.
        m_fSleepShow = ConstCode.NUM_NULL;
        f_ShowRole(true);
    }

    public void f_ChangeFace2Left()
    {
        m_RoleccSprite.m_bFace = false;
        // Scale x of 1 draws the sprite facing left, and -1 mirrors it to face right. m_bFace
        // records the same choice on the sprite.
        m_Role.localScale = new Vector3(1, 1, 1);
    }

    public void f_ChangeFace2Right()
    {
        m_RoleccSprite.m_bFace = true;
        m_Role.localScale = new Vector3(-1, 1, 1);
    }

    public void f_OpenMouseClick()
    {
        m_BoxCollider.enabled = true;
    }

    public void f_CloseMouseClick()
    {
        m_BoxCollider.enabled = false;
    }

    //20X BUF 精灵颜色, 0 恢复
    public void f_SetBufSpriteColor(int iEffectShowType)
    {
        m_RoleccSprite.f_SetSpriteColor(iEffectShowType);
    }

    //技能预警范围
    public void f_ShowWarnRangSize(MagicPoolDT tMagicPoolDT, float fCastingTime)
    {
        m_ShowRangMagicDT = tMagicPoolDT.m_MagicDT;
        m_ShowRang.f_Show();
        m_ShowRang.transform.position = tMagicPoolDT.m_UsePos;
        if (!IsEnemy())
        {
            m_ShowRang.f_ChangRangType2HeroAttackRang(fCastingTime);
        }
        else
        {
            m_ShowRang.f_ChangRangType2BossAttckRang(fCastingTime);
        }
        m_ShowRang.f_SetRangSize(tMagicPoolDT.m_MagicDT.fEffectRange);
    }

    public void f_UnShowWarnRangSize(MagicDT tMagicDT)
    {
        f_UnShowRangSize(tMagicDT);
    }

    public void f_UnShowRangSize(MagicDT tMagicDT)
    {
        // A given magic hides the range only if it is the one that showed it. A null magic, or no
        // recorded magic, hides the range unconditionally.
        if (tMagicDT != null && m_ShowRangMagicDT != null && tMagicDT.Id != m_ShowRangMagicDT.Id)
        {
            return;
        }
        m_ShowRangMagicDT = null;
        m_ShowRang.f_UnShow();
    }

    //50X 自身光环
    public AureoleMain f_CreateAureole(int iAureoleShow_My)
    {
        return CreateEffectObj(StaticValue.m_Aureole, "Aureole_" + iAureoleShow_My, 0).GetComponent<AureoleMain>();
    }

    //301 脚下特效
    public AureoleMain f_CreateBufEffect301(MagicDT tMagicDT, BuffDT tBuffDT)
    {
        return CreateEffectObj(StaticValue.m_BufEffect301, "BufEffect301_" + tBuffDT.EffectID, 0).GetComponent<AureoleMain>();
    }

    //101 身上轮流播放的BUF特效
    public BufEffectMain f_CreateBufEffect()
    {
        return CreateEffectObj(StaticValue.m_BufEffect, "BufEffect", ConstCode.BufEffect_Y).GetComponent<BufEffectMain>();
    }

    //受其它角色光环影响(40X)
    public void f_OtherAureole_Show(int iAureoleShow_Other)
    {
        // Repeat calls for the same id are ignored until f_OtherAureole_UnShow removes it.
        if (m_aOtherAureole.ContainsKey(iAureoleShow_Other))
        {
            return;
        }
        GameObject tObj = CreateEffectObj(StaticValue.m_Aureole, "Aureole_" + iAureoleShow_Other, 0);
        m_aOtherAureole.Add(iAureoleShow_Other, tObj.GetComponent<AureoleMain>());
    }

    public void f_OtherAureole_UnShow(int iAureoleShow_Other)
    {
        AureoleMain tAureoleMain;
        if (m_aOtherAureole.TryGetValue(iAureoleShow_Other, out tAureoleMain))
        {
            tAureoleMain.f_Remove();
            m_aOtherAureole.Remove(iAureoleShow_Other);
        }
    }

    GameObject CreateEffectObj(GameObject tModel, string strName, float fY)
    {
        // Effects are parented to the role, so they move with it and are destroyed with it. Each
        // is placed fY above the role's origin.
        GameObject tObj = (GameObject)Instantiate(tModel);
        tObj.name = strName;
        tObj.transform.parent = transform;
        tObj.transform.localPosition = new Vector3(0, fY, 0);
        return tObj;
    }
    #endregion

    #region 血量
    void CreateHP()
    {
        // The bar is parented under the CustomPanel object rather than the role, with its rotation
        // and scale reset.
        m_HpManager = Object.Instantiate(m_HPClone) as HealthBarManager;
        m_HpManager.transform.parent = GameObject.Find("CustomPanel").transform;
        m_HpManager.transform.localRotation = Quaternion.identity;
        m_HpManager.transform.localScale = Vector3.one;
        Vector3 vGo = transform.position;
        // Placed at head height using f_GetBeHitZ(1). It starts hidden until ShowHP enables it.
        vGo.z += f_GetBeHitZ(1f);
        m_HpManager.transform.position = vGo;
        f_ChangeHPType();
        m_HpManager.f_DisableHealthBar();
    }

    //血条颜色: 自己的绿色, 其它红色
    public void f_ChangeHPType()
    {
        if (m_HpManager == null)
        {
            return;
        }
        // Roles with the local player's user id get a green bar, and every other role gets red.
        if (!IsEnemy())
        {
            m_HpManager.f_SetForegroundColor(new Color(0f / 255.0f, 255f / 255.0f, 132f / 255.0f));
        }
        else
        {
            m_HpManager.f_SetForegroundColor(new Color(255f / 255.0f, 0f / 255.0f, 132f / 255.0f));
        }
    }

    void ShowHP()
    {
        // The bar is created lazily the first time a heal or damage is shown.
        if (m_HpManager == null)
        {
            CreateHP();
        }
        if (m_HpManager.isDisable && StaticValue.m_bShowBlood)
        {
            m_HpManager.f_EnableHealthBar();
        }
    }

    bool IsEnemy()
    {
        return m_MonsterPoolDT.m_iUserId != StaticValue.m_PlayerDT.m_iUserId;
    }

    public void f_UpdateBlood()
    {
        // Ratio of current to maximum hp; the float cast avoids integer division. For example, 30
        // of 120 gives 0.25, which player heroes also broadcast.
        float fHp = (float)RolePropertyTools.f_GetHP(m_MonsterPoolDT) / RolePropertyTools.f_GetMaxHP(m_MonsterPoolDT);
        if (m_HpManager != null)
        {
            m_HpManager.f_SetSliderValue(fHp);
        }
        if (IsPlayerHero())
        {
            UpdateRoleInforDT tUpdateRoleInforDT = new UpdateRoleInforDT();
            tUpdateRoleInforDT.iRoleId = m_iId;
            tUpdateRoleInforDT.fData1 = fHp;
            glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.UPDATEHEROBLOOD, tUpdateRoleInforDT);
        }
    }

    public void f_AddBlood(int iHp, bool bShow)
    {
        // Non-positive amounts and dead roles are ignored, so healing cannot revive a role.
        if (iHp <= 0 || RoleTools.f_CheckNpcIsDie(m_MonsterPoolDT))
        {
            return;
        }
        // The stored hp is capped at the maximum. For example, 90 + 50 with a maximum of 120
        // stores 120, while the floating number still shows 50.
        m_MonsterPoolDT.m_iHp = LimitMaxHp(m_MonsterPoolDT.m_iHp + iHp);
        if (bShow)
        {
            ShowHP();
            m_HpManager.f_AddBlood(iHp.ToString(), 0, IsEnemy());
        }
        f_UpdateBlood();
    }

    //按最大血量的比例加血(血药)
    public void f_AddBloodPercent(float fPercent)
    {
        // The amount is truncated. A maximum of 125 at 0.1 gives 12.5, which heals 12, and any
        // result below 1 heals nothing.
        f_AddBlood((int)(RolePropertyTools.f_GetMaxHP(m_MonsterPoolDT) * fPercent), true);
    }

    public void f_SetBlood(int iHp)
    {
        iHp = LimitMaxHp(iHp);
        m_MonsterPoolDT.m_iHp = iHp;
        f_UpdateBlood();
        // A value of zero or less calls f_Die without force, so a stacked life can still revive
        // the role.
        if (iHp <= 0)
        {
            f_Die(false);
        }
    }

    //血量不超过最大血量
    int LimitMaxHp(int iHp)
    {
        int iMaxHp = RolePropertyTools.f_GetMaxHP(m_MonsterPoolDT);
        // Only the upper bound is enforced, so negative values pass through unchanged.
        return iHp > iMaxHp ? iMaxHp : iHp;
    }

    /// <summary>
    /// 掉血
    /// </summary>
    /// <param name="iTemp1">攻击者的Id</param>
    /// <returns>是否死了</returns>
    public override bool f_LostBlood(int iNum, int iAttackType = 0, int iTemp1 = 0, int iTemp2 = 0)
    {
        // Dead or invincible roles take no damage and report that they are not dead.
        if (RoleTools.f_CheckNpcIsDie(m_MonsterPoolDT) || m_MonsterPoolDT.m_HeroExtendDataDT.m_bInvincible)
        {
            return false;
        }
        ShowHP();
        m_HpManager.f_LostBlood(iNum.ToString(), iAttackType, IsEnemy(), iTemp1);
        m_BeAttack.f_BeAttack();

        // Hp is clamped at 0 and the bar is updated before f_Die runs. The method returns true
        // even when a stacked life then revives the role in place.
        m_MonsterPoolDT.m_iHp -= iNum;
        if (m_MonsterPoolDT.m_iHp <= 0)
        {
            m_MonsterPoolDT.m_iHp = 0;
            f_UpdateBlood();
            f_Die(false);
            return true;
        }
        f_UpdateBlood();
        return false;
    }
    #endregion

    #region 死亡与复活
    /// <summary>
    /// 死亡
    /// </summary>
    /// <param name="bForce">直接杀掉, 不用堆叠剩余的命</param>
    public void f_Die(bool bForce)
    {
        // A role that is already dead is ignored, so several killing hits produce one death.
        if (RoleTools.f_CheckNpcIsDie(m_MonsterPoolDT))
        {
            return;
        }
        // Without force, a remaining stacked life is spent and the role revives in place at full
        // hp. For example, m_iHaveLive 2 absorbs two deaths.
        if (!bForce && m_iHaveLive > 0)
        {
            m_iHaveLive--;
            f_ReBirth(false, RolePropertyTools.f_GetMaxHP(m_MonsterPoolDT));
            return;
        }

        // Steering, AI, magic, buffs and summons are all stopped before the death animation plays.
        m_MonsterPoolDT.m_iHp = 0;
        m_MonsterPoolDT.m_State = PlayerState.dieing;
        m_SteeringAgentComponent.StopSteering();
        m_BaseAI.f_Die();
        m_MagicPool.f_MagicCompleteReset();
        m_MonsterPoolDT.m_RoleBuff.f_Reset();
        f_KillSummonRole();
        m_RoleccSprite.f_PlayerState(PlayerState.dieing, 0, -99);
        if (m_HpManager != null)
        {
            m_HpManager.f_DisableHealthBar();
        }
        f_UpdateBlood();

        //死亡技能
        if (m_MonsterPoolDT.m_GameNpcDT.DieMagicDT != null)
        {
            m_MagicPool.f_MagicAttackForGoods(null, null, m_MonsterPoolDT.m_GameNpcDT.DieMagicDT, transform.position);
        }

        // Money and map die events fire only on battle maps, and money only for enemy roles.
        if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.BATTLEMAP)
        {
            //敌人掉钱
            if (IsEnemy())
            {
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.DIEMONEY, StaticValue.m_BattleDT.m_iDieMoney);
            }
            StaticValue.m_CurMapMain.f_MapDieEvent(m_strBirthPosDieEventData);
        }

        //复活: 玩家英雄用复活次数, 其它看脚本
        if (IsPlayerHero())
        {
            m_bWaitReBirth = StaticValue.m_iRelive > 0;
        }
        else
        {
            m_bWaitReBirth = m_MonsterPoolDT.m_GameNpcDT.Relive == 1;
        }
        if (m_bWaitReBirth)
        {
            // The countdown starts at the full rebirth time, and UpdateReBirth lowers it each
            // frame.
            m_MonsterPoolDT.m_fRebirthTime = RolePropertyTools.f_GetMaxReBirthTime(m_MonsterPoolDT);
        }
    }

    /// <summary>
    /// 复活
    /// </summary>
    /// <param name="bGotoBirthPos">回到出生点, 否则原地</param>
    /// <param name="iNowLive">复活后的血量</param>
    public void f_ReBirth(bool bGotoBirthPos, int iNowLive)
    {
        if (bGotoBirthPos)
        {
            Vector3 tPos = m_MonsterPoolDT.m_BirthPos;
            if (m_bRandPos)
            {
                // With m_bRandPos set, the birth point is passed through BaseAITools.f_GetRandPos
                // with 0.5.
                tPos = BaseAITools.f_GetRandPos(tPos, 0.5f);
            }
            f_SetPos(tPos);
        }
        // Rebirth hp is capped at the maximum. State returns to waiting and the AI resets before
        // the role is shown, and that showing respects map hiding.
        m_MonsterPoolDT.m_iHp = LimitMaxHp(iNowLive);
        m_MonsterPoolDT.m_fRebirthTime = 0;
        m_bWaitReBirth = false;
        SetState(PlayerState.waiting, 0, -99);
        m_BaseAI.f_Reset();
        f_ShowRole(false);
        // Sending 0 clears a player hero's death countdown.
        SendDieInfor(0);
        f_UpdateBlood();
    }

    //动画播放完
    void OnPlayComplete(FLEventBase e)
    {
        PlayerState tState = m_MonsterPoolDT.m_State;
        if (tState == PlayerState.dieing)
        {
            //不再复活的角色消失(留在角色池中, 状态为销毁)
            if (!m_bWaitReBirth)
            {
                // A dead role that will not revive stays in the pool with state destroy, and only
                // its view is hidden.
                m_MonsterPoolDT.m_State = PlayerState.destroy;
                UnShowRole();
            }
        }
        else if (tState >= PlayerState.magicattacking1 && tState <= PlayerState.magicattacking5)
        {
            // The state is set back to waiting only if the magic pool callback left it unchanged,
            // so a new state set during that callback is kept.
            m_MagicPool.f_MagicMovieFrameEventComplete();
            if (m_MonsterPoolDT.m_State == tState)
            {
                SetState(PlayerState.waiting, 0, -99);
            }
        }
    }

    //技能动作的出手帧
    void OnPlayFrameEvent(FLEventBase e)
    {
        PlayerState tState = m_MonsterPoolDT.m_State;
        if (tState >= PlayerState.magicattacking1 && tState <= PlayerState.magicattacking5)
        {
            // A magic animation's release frame also reports to the magic pool, and OnPlayComplete
            // reports again when the animation ends.
            m_MagicPool.f_MagicMovieFrameEventComplete();
        }
    }
    #endregion

    #region 移动
    public Vector3 f_GetPos()
    {
        return transform.position;
    }

    public void f_SetPos(Vector3 Pos)
    {
        transform.position = Pos;
        // m_LastPos follows the new position, so UpdateWay does not turn a teleport into a facing
        // change.
        m_LastPos = Pos;
    }

    public void f_SetRandPath(int iRandPathId)
    {
        m_BaseAI.f_SetRandPath(iRandPathId);
    }

    //NPC在世界中依次走到的位置 "1;2;3"
    public void f_SetAutoMove2Pos(string strNpcWalkPos)
    {
        m_BaseAI.f_SetAutoMove2Pos(strNpcWalkPos);
    }

    //寻路成功, 开始走
    public void f_Walk()
    {
        if (RoleTools.f_CheckNpcIsDie(m_MonsterPoolDT))
        {
            return;
        }
        // The maximum speed is set afresh each time walking starts.
        m_SteeringAgentComponent.m_maxSpeed = RolePropertyTools.f_GetMoveSpeed(m_MonsterPoolDT);
        SetState(PlayerState.walking, 0, -99);
    }

    public void f_StopWalk()
    {
        m_SteeringAgentComponent.StopSteering();
        // Only a walking state drops to waiting, so an attack or death state set in the meantime
        // stays.
        if (m_MonsterPoolDT.m_State == PlayerState.walking)
        {
            SetState(PlayerState.waiting, 0, -99);
        }
    }

    /// <summary>
    /// 站立等待
    /// </summary>
    /// <param name="bForce">打断正在施放的技能</param>
    public void f_Wait(bool bForce)
    {
        if (RoleTools.f_CheckNpcIsDie(m_MonsterPoolDT))
        {
            return;
        }
        // Without force, an attack in progress is not interrupted.
        if (!bForce && m_MagicPool.f_IsAttacking())
        {
            return;
        }
        m_SteeringAgentComponent.StopSteering();
        SetState(PlayerState.waiting, 0, -99);
    }

    //玩家点击地图让英雄走过去
    public void f_MapWalk2XY(Vector3 Pos, int iFindType, float fStopLimitDis)
    {
        // The target and the AI's path result are kept so f_MapWalk2XYSuc can broadcast them once.
        // A second success call finds null and does nothing.
        m_WalkPosDT = new SetWalkPosDT(Pos, m_BaseAI.f_MapWalk2XY(Pos, iFindType, fStopLimitDis));
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.SETWALKPOS, m_WalkPosDT);
    }

    public void f_MapWalk2XYSuc()
    {
        if (m_WalkPosDT == null)
        {
            return;
        }
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.SETWALKPOSSUC, m_WalkPosDT);
        m_WalkPosDT = null;
    }

    //SimpleAI 寻路完成的消息
    void OnNavigationRequestSucceeded()
    {
        m_BaseAI.OnNavigationRequestSucceeded();
    }

    void OnNavigationRequestFailed()
    {
        m_BaseAI.OnNavigationRequestFailed();
    }

    //建筑守卫: 改变防守位置并走过去
    public void f_ChangeMonsterDefendPos(Vector3 Pos)
    {
        RoleTools.f_SaveDefendPos(m_MonsterPoolDT, Pos);
        m_BaseAI.f_MapWalk2XY(Pos, FindPathConst.FINDTYPE_MONSTERDEFEND, ConstCode.RoleLimitDis);
    }

    public void f_GotoRandPosAndDefend()
    {
        f_ChangeMonsterDefendPos(BaseAITools.f_GetRandPos(m_MonsterPoolDT.m_DefendPos, 0.5f));
        // Success is recorded as soon as the walk is requested, not when the role arrives.
        m_bDefendPosSuc = true;
    }

    public void f_ForceSetGotoRandPosAndDefendSuc()
    {
        m_bDefendPosSuc = true;
    }

    public bool f_CheckInitDefendPosSuc()
    {
        return m_bDefendPosSuc;
    }

    //支援被攻击的建筑: 盯住攻击者
    public void f_HelpBuild(RoleControl tRoleControl)
    {
        // Attackers with the same user id, and attackers that are already dead, are ignored.
        if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId == m_MonsterPoolDT.m_iUserId || RoleTools.f_CheckNpcIsDie(tRoleControl))
        {
            return;
        }
        m_BaseAI.m_LookAtMonsterPoolDT = tRoleControl.f_Get_MonsterPoolDT();
    }
    #endregion

    #region 技能
    public bool f_MagicAttack(MonsterPoolDT tBeAttackMonsterPoolDT, BuildInfor tBeAttackBuildInfor, MagicDT tMagicDT, Vector3 tUsePos, bool bForce = false)
    {
        if (RoleTools.f_CheckNpcIsDie(m_MonsterPoolDT))
        {
            return false;
        }
        // A forced cast skips both the lock and the failure roll.
        if (!bForce)
        {
            //禁止施法或吟唱失败
            float fFailRand = RolePropertyTools.f_GetAllMagicFailRand(m_MonsterPoolDT);
            // A lock or a failed roll makes the AI wait and returns false without casting.
            if (m_MonsterPoolDT.m_HeroExtendDataDT.m_bLock || (fFailRand > 0 && ccMath.f_CheckRandIsOK_0_1(fFailRand)))
            {
                m_BaseAI.f_Wait();
                return false;
            }
        }
        // Walking stops before the magic pool starts the cast.
        f_StopWalk();
        return m_MagicPool.f_MagicAttack(tBeAttackMonsterPoolDT, tBeAttackBuildInfor, tMagicDT, tUsePos, 0, bForce);
    }

    public void f_MagicAttack1(int iAttackAnimation, int iMagid)
    {
        SetState(PlayerState.magicattacking1, iAttackAnimation, iMagid);
    }

    public void f_MagicAttack2(int iAttackAnimation, int iMagid)
    {
        SetState(PlayerState.magicattacking2, iAttackAnimation, iMagid);
    }

    public void f_MagicAttack3(int iAttackAnimation, int iMagid)
    {
        SetState(PlayerState.magicattacking3, iAttackAnimation, iMagid);
    }

    public void f_MagicAttack4(int iAttackAnimation, int iMagid)
    {
        SetState(PlayerState.magicattacking4, iAttackAnimation, iMagid);
    }

    //吟唱等待动作
    public void f_SetStateForMagicWait(PlayerState tState, int iData, int iFrameEvent)
    {
        SetState(tState, iData, iFrameEvent);
    }

    //角色状态与它的动作, iFrameEvent 为出手帧(-99 没有)
    void SetState(PlayerState tState, int iData, int iFrameEvent)
    {
        // Keeps the pool state and the sprite animation in step.
        m_MonsterPoolDT.m_State = tState;
        m_RoleccSprite.f_PlayerState(tState, iData, iFrameEvent);
    }

    public void f_CreateMagicBall(MagicDT tMagicDT, MonsterPoolDT tBeAttackMonsterPoolDT, BuildInfor tBuildInfor,
        int iOpType, int iMagicAttackNum, Vector3 tUsePos)
    {
        // The ball spawns at the caster's position with identity rotation and no parent.
        GameObject tObj = (GameObject)Instantiate(StaticValue.m_MagicBall, transform.position, Quaternion.identity);
        MagicBallMain tMagicBallMain = tObj.GetComponent<MagicBallMain>();
        tMagicBallMain.f_Start(this, tBeAttackMonsterPoolDT, tBuildInfor, tMagicDT, iOpType, iMagicAttackNum, tUsePos);
    }

    //技能飞行完成, 播放命中
    public void f_CallBack_MagicBall_C(MagicBallMain tMagicBallMain)
    {
        tMagicBallMain.f_Play_H();
    }

    //命中完成, 计算伤害后播放返回
    public void f_CallBack_MagicBall_H(MagicBallMain tMagicBallMain)
    {
        MagicDT tMagicDT = tMagicBallMain.f_GetMagicDT();
        // Damage is computed only when the ball is flagged to do so. The hit sound plays either
        // way, and then the return phase starts.
        if (tMagicBallMain.m_bCalcAttack)
        {
            RoleTools.f_CalcMagicAttackDamage(this, tMagicBallMain);
        }
        if (tMagicDT.iMagicHitSound > 0)
        {
            SoundPool.GetInstance().f_PlaySound(tMagicDT.iMagicHitSound, true, -99);
        }
        tMagicBallMain.f_Play_B();
    }

    //命中动画中的多段伤害
    public void f_CallBack_MagicBall_H_Time(MagicBallMain tMagicBallMain, string strRet)
    {
        if (tMagicBallMain.m_bCalcAttack)
        {
            // strRet is converted to an int with ccMath.atoi and passed to the timed damage
            // calculation, only for balls flagged to compute damage.
            RoleTools.f_CalcMagicAttackDamage_Time(this, tMagicBallMain, ccMath.atoi(strRet));
        }
    }

    //技能结束
    public void f_CallBack_MagicBall_B(MagicBallMain tMagicBallMain)
    {
        // The magic pool is reset for this ball's magic before the ball object is destroyed.
        m_MagicPool.f_MagicCompleteReset(tMagicBallMain.f_GetMagicDT());
        tMagicBallMain.f_Destory();
    }
    #endregion
}
