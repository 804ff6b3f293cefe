/*
 * Keeps the scene's shared selection state in StaticValue and acts on it: the chosen hero, the
 * chosen building, a pending skill from the skill bar and a pending targeted item. A map click
 * goes to f_MagicAttackForUI or f_UseGoodsForUI. Each clears its pending choice before casting, so
 * the choice fires once, and each returns whether the click was used. The battle screen calls
 * f_UpdateBattleTime every frame to count down and tick item cooldowns. The sound, music and
 * effect switches set their flag and then save the settings.
 */
using UnityEngine;

/// <summary>
/// 场景(主城与战斗)里的选择, 点选施法/用道具, 声音设置
/// </summary>
public class SceneTools
{
    #region 选择
    /// <summary>
    /// 当前操作的英雄
    /// </summary>
    public static void f_SetCurHitHero(MonsterPoolDT tMonsterPoolDT)
    {
        // Only stores the hero; the skill bar does not change here, since
        // SkillMain.UpdateSkillInfo reads this value only when it is called.
        StaticValue.m_CurHitHero = tMonsterPoolDT;
    }

    /// <summary>
    /// 选中建筑, 在主城时打开建筑命令菜单
    /// </summary>
    public static void f_SetCurHitBuild(Build tBuild)
    {
        // The old building is unselected only when a different one is picked, so picking the same
        // building again skips the deselect step; passing null unselects the old one and leaves
        // the field empty.
        if (StaticValue.m_CurHitBuild != null && StaticValue.m_CurHitBuild != tBuild)
        {
            StaticValue.m_CurHitBuild.f_UnSelBuild();
        }
        StaticValue.m_CurHitBuild = tBuild;
        if (tBuild == null)
        {
            return;
        }
        tBuild.f_SelBuild();
        // The command menu opens only on the player's own map; on other maps the building is just
        // marked selected.
        if (StaticValue.m_CurMapMain != null && StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP)
        {
            GameMain.GetInstance().OpenBuildCmd();
        }
    }

    /// <summary>
    /// 取消选中的技能
    /// </summary>
    public static void f_UnSetCurSelMagic()
    {
        StaticValue.m_UIMagicDT = null;
    }

    /// <summary>
    /// 双击英雄头像, 镜头移到该英雄
    /// </summary>
    public static void f_DoubleClickToFocus()
    {
        // Nothing happens when no hero is chosen or its scene object is missing; otherwise the
        // camera request carries that object's world position.
        if (StaticValue.m_CurHitHero == null || StaticValue.m_CurHitHero.m_RoleObj == null)
        {
            return;
        }
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.MOVECAMERA, StaticValue.m_CurHitHero.m_RoleObj.transform.position);
    }

    public static bool f_CheckDragScreen()
    {
        return UIValueCache.m_bCanDragScreen;
    }
    #endregion

    #region 点地图施法或用道具
    /// <summary>
    /// 已选技能时, 点地图(1)英雄(2)怪物(3)建筑(4)即施放, 返回 true 表示这次点击已用掉
    /// </summary>
    public static bool f_MagicAttackForUI(int iHitType, Vector3 Pos, GameObject hitObj)
    {
        // No skill chosen: the click is left for other handling.
        if (StaticValue.m_UIMagicDT == null)
        {
            return false;
        }
        UIMagicDT tUIMagicDT = StaticValue.m_UIMagicDT;
        // Cleared before the cast so a chosen skill is spent by a single click.
        StaticValue.m_UIMagicDT = null;
        // Hit type 1 (map) gives no role and no building, so only Pos is the target; types 2 and 3
        // pass the hit unit, and type 4 passes the hit building.
        tUIMagicDT.m_RoleControl.f_MagicAttack(GetHitRole(iHitType, hitObj), GetHitBuild(iHitType, hitObj), tUIMagicDT.m_MagicDT, Pos, true);
        return true;
    }

    /// <summary>
    /// 已选要指定目标的道具时(BattleGoodsPool.f_UseGoods 返回2), 由当前英雄对点中的目标施放道具的技能
    /// </summary>
    public static bool f_UseGoodsForUI(int iHitType, Vector3 Pos, GameObject hitObj)
    {
        if (StaticValue.m_BattleGoodsPoolDT == null)
        {
            return false;
        }
        BattleGoodsPoolDT tBattleGoodsPoolDT = StaticValue.m_BattleGoodsPoolDT;
        // Cleared first, so the pending item is dropped and the click counts as used even when the
        // cast below cannot happen.
        StaticValue.m_BattleGoodsPoolDT = null;
        RoleControl tRoleControl = RoleTools.f_GetRoleControl(StaticValue.m_CurHitHero);
        // UseEffect is a ';'-separated number list whose second entry is the skill id, e.g.
        // "1;2005" gives skill 2005.
        int[] aEffect = ccMath.f_String2ArrayInt(tBattleGoodsPoolDT.m_GoodsPoolDT.m_GoodDT.UseEffect, ";");
        MagicDT tMagicDT = glo_Main.GetInstance().m_SC_Pool.m_MagicSC.f_Get(aEffect[1]);
        if (tRoleControl == null || tMagicDT == null)
        {
            // Hero or skill missing: nothing is cast, no cooldown starts and nothing is sent, yet
            // true is returned.
            return true;
        }
        tRoleControl.f_MagicAttack(GetHitRole(iHitType, hitObj), GetHitBuild(iHitType, hitObj), tMagicDT, Pos, true);
        // The cooldown and the server use report (count 1) follow only a cast that was issued.
        StaticValue.m_BattleGoodsPool.f_UpdateCD(tBattleGoodsPoolDT.m_iIndex);
        GameSocket.GetInstance().f_UseGoods(tBattleGoodsPoolDT.m_GoodsPoolDT.m_iId, 1, null);
        return true;
    }

    static MonsterPoolDT GetHitRole(int iHitType, GameObject hitObj)
    {
        // Hero (2) and monster (3) hits both read the unit data from the RoleControl on the hit
        // object; other types give null.
        if (iHitType == 2 || iHitType == 3)
        {
            return hitObj.GetComponent<RoleControl>().f_Get_MonsterPoolDT();
        }
        return null;
    }

    static BuildInfor GetHitBuild(int iHitType, GameObject hitObj)
    {
        // Only building hits (4) read data from the Build component on the hit object.
        if (iHitType == 4)
        {
            return hitObj.GetComponent<Build>().f_GetBuildInfor();
        }
        return null;
    }
    #endregion

    #region 战斗信息
    /// <summary>
    /// 战场上的单位数
    /// </summary>
    public static int f_GetObjNum()
    {
        BattleDT tBattleDT = StaticValue.m_BattleDT;
        // Sum of five pools: defending buildings, NPC monsters and heroes plus attacking heroes
        // and monsters, e.g. 3+10+2+5+8 gives 28.
        return tBattleDT.m_DefendBuildPool.f_Count() + tBattleDT.m_DefendNpcMonsterPool.f_Count() + tBattleDT.m_DefendHeroPool.f_Count()
            + tBattleDT.m_AttackHeroPool.f_Count() + tBattleDT.m_AttackMonsterPool.f_Count();
    }

    /// <summary>
    /// 战斗计时 (战斗界面每帧调用): 剩余时间减去这一帧, 开战以来的时间随之增加 (BattleAI 的坚持时间条件), 道具冷却;
    /// 返回 分:秒 (到 0 时 BattleAI 判负)
    /// </summary>
    public static string f_UpdateBattleTime()
    {
        StaticValue.m_fSurplusTime -= Time.deltaTime;
        // Elapsed time is the stage's TimeLimit text minus the time left, e.g. a limit of "180"
        // with 95.4 s left gives 84.6 s.
        StaticValue.m_fPlayingTime = ccMath.atoi(StaticValue.m_BattleDT.m_StateDT.TimeLimit) - StaticValue.m_fSurplusTime;
        StaticValue.m_BattleGoodsPool.f_Update();
        // Truncated and clamped, so negative time shows 00:00; 95.4 s becomes 95, shown as
        // "01:35".
        int iTime = (int)StaticValue.m_fSurplusTime;
        if (iTime < 0)
        {
            iTime = 0;
        }
        return string.Format("{0:D2}:{1:D2}", iTime / 60, iTime % 60);
    }
    #endregion

    #region 声音与特效开关
    public static void f_ControlSound_Open()
    {
        StaticValue.m_isPlaySound = true;
        // Every switch saves the settings right after changing its flag.
        GameSet.f_SaveGameSet();
    }

    public static void f_ControlSound_Close()
    {
        StaticValue.m_isPlaySound = false;
        // Turning sound off also stops sounds already playing; turning it on starts none.
        SoundPool.GetInstance().f_StopSound();
        GameSet.f_SaveGameSet();
    }

    public static void f_ControlMusic_Open()
    {
        StaticValue.m_isPlayMusic = true;
        // Besides setting the flag, opening music resumes it through SoundPool and closing pauses
        // it.
        SoundPool.GetInstance().f_ContinuMusic();
        GameSet.f_SaveGameSet();
    }

    public static void f_ControlMusic_Close()
    {
        StaticValue.m_isPlayMusic = false;
        SoundPool.GetInstance().f_PauseMusic();
        GameSet.f_SaveGameSet();
    }

    public static void f_ControlEffect_Open()
    {
        // The effect switches only change the flag and save.
        StaticValue.m_isPlayEffect = true;
        GameSet.f_SaveGameSet();
    }

    public static void f_ControlEffect_Close()
    {
        StaticValue.m_isPlayEffect = false;
        GameSet.f_SaveGameSet();
    }
    #endregion
}
