/*
 * Places building objects on map build points by cloning StaticValue.m_Model_Build under the
 * current map, naming each clone by its map build id and writing the object and position back into
 * its BuildInfor. Free spots show the WaitBuild child, while built ones hide WaitBuild and
 * CantBuild and are tagged TagBuild. NPC and object buildings parse MapDT.strData1 to make a new
 * BuildInfor from the build table when none is given. It also holds id rules, parsing of map
 * object names, packing of a BuildInfor into the network sBuild, and restaffing the player's base
 * with the current team.
 */
using UnityEngine;

/// <summary>
/// 建筑工具: 在地图的建筑点上生成建筑外形 (StaticValue.m_Model_Build 的复制), 建筑编号与网络数据的转换
/// </summary>
public class BuildTools
{
    #region 生成建筑
    /// <summary>
    /// 生成建筑外形, 物体名为地图建筑编号
    /// </summary>
    static Build CreateBuildObj(Vector3 Pos, int iMapBuildId, BuildInfor tBuildInfor)
    {
        // Every building, free or built, starts as a copy of the same model, and the children
        // shown are chosen afterwards.
        GameObject oBuild = Object.Instantiate(StaticValue.m_Model_Build) as GameObject;
        if (StaticValue.m_CurMapMain != null)
        {
            oBuild.transform.parent = StaticValue.m_CurMapMain.transform;
        }
        // The object name is the map build id, for example "12".
        oBuild.name = "" + iMapBuildId;
        // Height is always ConstCode.BUILD_Y; only x and z come from Pos.
        oBuild.transform.position = new Vector3(Pos.x, ConstCode.BUILD_Y, Pos.z);
        oBuild.SetActive(true);

        Build tBuild = oBuild.GetComponent<Build>();
        // The object, its Build component and its final position are written back, so callers
        // reach the scene object through the BuildInfor.
        tBuildInfor.m_hBuildHandler = oBuild;
        tBuildInfor.m_hBuild = tBuild;
        tBuildInfor.m_vPos = oBuild.transform.position;
        return tBuild;
    }

    /// <summary>
    /// 已建成的建筑外形 (不显示空地和不可建的标记)
    /// </summary>
    static Build CreateBuiltObj(Vector3 Pos, int iMapBuildId, BuildInfor tBuildInfor)
    {
        Build tBuild = CreateBuildObj(Pos, iMapBuildId, tBuildInfor);
        // The tag separates finished buildings from free spots tagged TagWaitBuild.
        tBuild.gameObject.tag = "TagBuild";
        tBuild.transform.FindChild("WaitBuild").gameObject.SetActive(false);
        tBuild.transform.FindChild("CantBuild").gameObject.SetActive(false);
        return tBuild;
    }

    /// <summary>
    /// 空的建筑点(可在上面建造)
    /// </summary>
    public static BuildInfor f_CreateFreeBuildPos(Transform tObjTransform, EM_BUILD_TYPE iType, MapDT tMapDT)
    {
        BuildInfor tBuildInfor = new BuildInfor(tMapDT.Id, iType, tMapDT.iMapBuildId, 0);
        Build tBuild = CreateBuildObj(tObjTransform.position, tMapDT.iMapBuildId, tBuildInfor);
        tBuild.gameObject.tag = "TagWaitBuild";
        // On a free spot only the WaitBuild marker is visible.
        tBuild.transform.FindChild("Build").gameObject.SetActive(false);
        tBuild.transform.FindChild("WaitBuild").gameObject.SetActive(true);
        tBuild.transform.FindChild("CantBuild").gameObject.SetActive(false);
        // Free spots get a box collider; built ones do not get one here.
        tBuild.f_AddBoxCollider(1.5f, 0f);
        return tBuildInfor;
    }

    /// <summary>
    /// 还原玩家的建筑到它的建筑点上
    /// </summary>
    public static BuildInfor f_CreatePlayerBuild(Transform tObjTransform, EM_BUILD_TYPE iType, MapDT tMapDT, BuildInfor tBuildInfor)
    {
        // The type is updated before the object is created, for a BuildInfor restored from player
        // data.
        tBuildInfor.f_ChangeBuildType(iType);
        CreateBuiltObj(tObjTransform.position, tBuildInfor.m_iMapBuildId, tBuildInfor);
        return tBuildInfor;
    }

    /// <summary>
    /// 地图上的NPC建筑, MapDT.strData1 = "建筑Id;防守怪Id;..."
    /// </summary>
    public static void f_CreateNpcBuild(Transform tObjTransform, EM_BUILD_TYPE iType, MapDT tMapDT, ref BuildInfor tBuildInfor)
    {
        // A new BuildInfor is made only when the caller passes null, and the ref hands the new one
        // back.
        if (tBuildInfor == null)
        {
            // With strData1 "2001;305", 2001 is the building table id and 305 becomes the selected
            // defending monster.
            int[] aParam = ccMath.f_String2ArrayInt(tMapDT.strData1, ";");
            tBuildInfor = NewMapBuildInfor(iType, tMapDT, aParam[0]);
            tBuildInfor.f_ChangeCurSelAttackNpcId(aParam[1], -99);
        }
        CreateBuiltObj(tObjTransform.position, tMapDT.iMapBuildId, tBuildInfor);
    }

    /// <summary>
    /// 地图上的物件(门), MapDT.strData1 = "建筑Id;门外寻路点;..."
    /// </summary>
    public static void f_CreateObjectBuild(Vector3 position, EM_BUILD_TYPE iType, MapDT tMapDT, ref BuildInfor tBuildInfor)
    {
        // Parsed before the null check because the door case below needs aParam[1] even for an
        // existing BuildInfor.
        int[] aParam = ccMath.f_String2ArrayInt(tMapDT.strData1, ";");
        if (tBuildInfor == null)
        {
            tBuildInfor = NewMapBuildInfor(iType, tMapDT, aParam[0]);
        }
        Build tBuild = CreateBuiltObj(position, tMapDT.iMapBuildId, tBuildInfor);
        if (iType == EM_BUILD_TYPE.OBJECT_POSDOOR)
        {
            // Only OBJECT_POSDOOR uses the second value, the path point outside the door.
            tBuild.f_SetPostDoor(position, aParam[1]);
        }
    }

    static BuildInfor NewMapBuildInfor(EM_BUILD_TYPE iType, MapDT tMapDT, int iBuildScId)
    {
        BuildInfor tBuildInfor = new BuildInfor(tMapDT.Id, iType, tMapDT.iMapBuildId, 0);
        // HP comes from the table row, so an id missing from BuildSC leaves m_BuildDT null and
        // fails on the next line.
        tBuildInfor.m_BuildDT = glo_Main.GetInstance().m_SC_Pool.m_BuildSC.f_Get(iBuildScId);
        tBuildInfor.m_BuildTypeId = iBuildScId;
        tBuildInfor.iHp = tBuildInfor.m_BuildDT.HP;
        // Map buildings made here always start at level 1.
        tBuildInfor.m_iBuildLv = 1;
        return tBuildInfor;
    }
    #endregion

    #region 建筑规则
    /// <summary>
    /// 基地(主城): 建筑类型(OBStype) 1 底座
    /// </summary>
    public static bool f_CheckBuildIsBaseBuild(BuildInfor tBuildInfor)
    {
        // Any null along the chain counts as not a base.
        return tBuildInfor != null && tBuildInfor.m_BuildDT != null && tBuildInfor.m_BuildDT.OBStype == 1;
    }

    /// <summary>
    /// 图片名以 "B2_" 开头的建筑用 Build2 预制(带动画), 其余用切图
    /// </summary>
    public static bool f_CheckIsBuild2(string strPngFile)
    {
        return strPngFile.StartsWith("B2_");
    }

    /// <summary>
    /// 无敌建筑
    /// </summary>
    public static void f_SetInvincible(BuildInfor tBuildInfor)
    {
        tBuildInfor.m_bInvincible = true;
    }

    /// <summary>
    /// 建造菜单的建筑种类 -> 该种类的初级建筑Id (种类*1000+1)
    /// </summary>
    public static int f_Change2BuildId(int iBuildType)
    {
        // Type 3 maps to 3001.
        return iBuildType * 1000 + 1;
    }

    /// <summary>
    /// 离线时新建筑的编号: 已有的最大编号+1
    /// </summary>
    public static int CreateBuildId(int iSCBuildId)
    {
        // Takes the largest m_iBuildId in the pool and adds 1, so an empty pool gives 1.
        int iMaxId = 0;
        foreach (BuildInfor tBuildInfor in StaticValue.m_BuildPool.f_GetAll())
        {
            if (tBuildInfor.m_iBuildId > iMaxId)
            {
                iMaxId = tBuildInfor.m_iBuildId;
            }
        }
        return iMaxId + 1;
    }

    /// <summary>
    /// 建筑自带的第一个防守怪 (NpcID 中 "0;0;0;怪物编号" 的一项), 无则 0
    /// </summary>
    public static int f_GetDefaultDefendMonster(BuildDT tBuildDT)
    {
        // With NpcID "1;2;0;306#0;0;0;305", the first entry fails the zero checks and the second
        // returns 305.
        foreach (string strNpc in tBuildDT.NpcID.Split('#'))
        {
            string[] aValue = strNpc.Split(';');
            if (aValue.Length == 4 && aValue[0] == "0" && aValue[1] == "0" && aValue[2] == "0")
            {
                return ccMath.atoi(aValue[3]);
            }
        }
        return 0;
    }

    /// <summary>
    /// 地图里NPC建筑物体名 "N_编号_建筑Id_怪物Id"
    /// </summary>
    public static int GetBuildMapBuildId_Npc(string strName)
    {
        // "N_12_2001_305" gives 12, the second underscore field.
        return ccMath.atoi(strName.Split('_')[1]);
    }

    /// <summary>
    /// 地图里玩家建筑物体名 "M_Build编号"
    /// </summary>
    public static int GetBuildMapBuildId_Player(string strName)
    {
        // "M_Build7" gives 7.
        return ccMath.atoi(strName.Replace("M_Build", string.Empty));
    }

    /// <summary>
    /// 发给服务器的建筑数据
    /// </summary>
    public static sBuild f_CreateBuf_sBuild(BuildInfor tBuildInfor)
    {
        sBuild tBuild = new sBuild();
        tBuild.m_id = tBuildInfor.m_iBuildId;
        tBuild.m_owner_id = tBuildInfor.m_iUserId;
        tBuild.m_template_id = tBuildInfor.m_BuildTypeId;
        // The position comes from m_vPos, which CreateBuildObj set to the placed object's
        // position.
        tBuild.m_x = tBuildInfor.m_vPos.x;
        tBuild.m_y = tBuildInfor.m_vPos.y;
        tBuild.m_z = tBuildInfor.m_vPos.z;
        tBuild.m_exp = tBuildInfor.iExp;
        tBuild.m_monster_x = tBuildInfor.m_MonsterDefendPos.x;
        tBuild.m_monster_y = tBuildInfor.m_MonsterDefendPos.y;
        tBuild.m_monster_z = tBuildInfor.m_MonsterDefendPos.z;
        tBuild.m_current_monster = tBuildInfor.iCurSelAttackNpcId;
        tBuild.m_iMapBuildId = tBuildInfor.m_iMapBuildId;
        tBuild.m_build_lv = tBuildInfor.m_iBuildLv;
        tBuild.m_produce_count = tBuildInfor.m_iProduceNum;
        return tBuild;
    }

    /// <summary>
    /// 基地的防守者换成当前出战队伍的英雄
    /// </summary>
    public static void f_ChangeBaseBuildAttackMonster()
    {
        BuildInfor tBuildInfor = StaticValue.m_BuildPool.f_GetBaseBuild(StaticValue.m_PlayerDT.m_iUserId);
        BattleTeamDT tBattleTeamDT = StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId);
        // The call does nothing if the base, its scene object or the current team is missing.
        if (tBuildInfor == null || tBuildInfor.m_hBuild == null || tBattleTeamDT == null)
        {
            return;
        }
        // Existing defenders are removed first, so the base holds only the current team's heroes.
        tBuildInfor.m_hBuild.f_KillMonster();
        MonsterPoolDT[] aHero = { tBattleTeamDT.m_MonsterPoolDT1, tBattleTeamDT.m_MonsterPoolDT2, tBattleTeamDT.m_MonsterPoolDT3 };
        foreach (MonsterPoolDT tHero in aHero)
        {
            // Empty team slots are skipped, so one to three heroes are created.
            if (tHero != null)
            {
                tBuildInfor.m_hBuild.f_CreateHeroMonster(tHero);
            }
        }
    }
    #endregion
}
