using UnityEngine;
using System.Collections.Generic;
using System;
using Mono.Data.Sqlite;
/// <summary>
/// The bSave flag goes to BasePool and becomes m_bSave2Db, which decides whether record changes are
/// written to the local database.
/// </summary>
public class BuildPool:BasePool
{
    /// <summary>
    /// Every BuildInfor the pool knows about, in insertion order; each lookup below returns the
    /// first match, so a duplicate id hides the later entry.
    /// </summary>
    List<BuildInfor> m_List = new List<BuildInfor>();//建筑池
    /// <summary>
    /// Cache of scene objects keyed by map slot id, filled as the map is built and read by
    /// f_GetBuildGameObject; it is cleared on its own by f_ClearBuildCatch, separately from the
    /// records.
    /// </summary>
    List<BuildTransform> m_ListBuild_Transform = new List<BuildTransform>();//npc 建筑的使用
    public BuildPool(bool bSave) : base(bSave)
    {
    }

    //根据：1类型索取。

    public BuildInfor f_GetBuildInfor(int iId)
    {
        // Linear scan by build instance id; unlike f_ReadBuildInforForId it also returns entries
        // whose config data is null.
        foreach (BuildInfor tBuildInfor in m_List)
        {
            if (iId == tBuildInfor.m_iBuildId)
            {
                return tBuildInfor;
            }
        }
        return null;
    }

    /// <summary>
    /// Same scan as f_ReadBuildInforForMapBuildId, matching the map slot id rather than the build
    /// instance id.
    /// </summary>
    public BuildInfor f_GetBuildInforForMapBuildId(int iMapBuildId)
    {
        foreach (BuildInfor tBuildInfor in m_List)
        {
            if (iMapBuildId == tBuildInfor.m_iMapBuildId)
            {
                return tBuildInfor;
            }
        }
        return null;
    }

    /// <summary>
    /// 通过脚本id查找建筑
    /// </summary>
    /// <param name="iScId"></param>
    /// <returns></returns>
    public BuildInfor f_GetBuildInforForBuildScId(int iScId)
    {
        // Matches the config template id held in m_BuildTypeId, so when several buildings share a
        // template only the first one in the pool is returned.
        foreach (BuildInfor tBuildInfor in m_List)
        {
            if (iScId == tBuildInfor.m_BuildTypeId)
            {
                return tBuildInfor;
            }
        }
        return null;
    }

    /// <summary>
    /// Appends without checking for an existing id, so callers must avoid adding the same building
    /// twice.
    /// </summary>
    public void f_Add(BuildInfor tBuildInfor)
    {
        m_List.Add(tBuildInfor);
    }

    /// <summary>
    /// 将服务器的数据更新到建筑池中
    /// </summary>
    public bool f_Building(sBuild tsBuild)
    {
        // Turns an existing map slot into a placed player building from server data; the slot must
        // already have a pool entry with a Build component attached, as f_Create or
        // f_CreateFreePosAndBuild set up.
        BuildInfor tmpBuildInfor = null;
       tmpBuildInfor = f_ReadBuildInforForMapBuildId(tsBuild.m_iMapBuildId);
       Build tBuild = tmpBuildInfor.m_hBuild;
       
       //刷新数据并更换外形
       tmpBuildInfor.m_BuildDT = glo_Main.GetInstance().m_SC_Pool.m_BuildSC.f_Get(tsBuild.m_template_id);    
       tmpBuildInfor.m_BuildTypeId = tsBuild.m_template_id;
       tmpBuildInfor.f_ChangeBuildId(tsBuild.m_id);
       tmpBuildInfor.m_vPos = new Vector3(tsBuild.m_x, tsBuild.m_y, tsBuild.m_z);
       tmpBuildInfor.iExp = 0;
       tmpBuildInfor.iHp = tmpBuildInfor.m_BuildDT.HP;
       tmpBuildInfor.iHp = tmpBuildInfor.m_BuildDT.HP;
       tmpBuildInfor.m_iBuildLv = tsBuild.m_build_lv;
       tmpBuildInfor.m_iProduceNum = tsBuild.m_produce_count;//生产数量
       // The attack target is cleared here and set to the server's monster id further down, so no
       // target from the slot's earlier state remains.
       tmpBuildInfor.f_ChangeCurSelAttackNpcId(0,0);
       tmpBuildInfor.m_MonsterDefendPos = new Vector3(tsBuild.m_monster_x, tsBuild.m_monster_y, tsBuild.m_monster_z);
        // Free slots keep their own map slot id; any other type takes the id the server sent.
        if (tmpBuildInfor.m_iBuildType != EM_BUILD_TYPE.FREEBUILSPOS)
        {
            tmpBuildInfor.f_ChangeMapBuildId(tsBuild.m_iMapBuildId);
        }
        // After this the record counts as a player building owned by the local player, whatever
        // type the slot had before.
        tmpBuildInfor.f_ChangeBuildType(EM_BUILD_TYPE.PLAYERBUILD);
        tmpBuildInfor.f_ChangeUserId(StaticValue.m_PlayerDT.m_iUserId);
        tmpBuildInfor.f_ChangeCurSelAttackNpcId(tsBuild.m_current_monster, -99);
  
       // f_Init receives the record only after all its fields are updated, so the component reads
       // the new values.
       tBuild.f_Init(tmpBuildInfor.m_iMapBuildId, tmpBuildInfor);

        //因为是建造所以要销毁等待建造
       Transform Wait = tmpBuildInfor.m_hBuildHandler.transform.FindChild("WaitBuild");
        Wait.active = false;
      
        //禁止视图
        GameObject _CantBuild = tmpBuildInfor.m_hBuildHandler.transform.FindChild("CantBuild").gameObject;//找到等待建造这个东西
        _CantBuild.SetActive(false);

        // The production timer restarts from now with the global produce interval.
        tmpBuildInfor.m_fLastProduceTime = DateTime.Now;   
        tmpBuildInfor.m_fProduceTime = GloData.glo_fBuildProduceTime;
        tmpBuildInfor.m_iProduceNum = tsBuild.m_produce_count;//生产数量
       //钻地游戏时
        tmpBuildInfor.m_hBuildHandler.tag = "TagBuild";//返还Tag,这时设置的Tag钻地游戏的时候当作建筑处理

        // This check comes after the record and the scene object have been changed, so a negative
        // slot id returns false with those changes already made.
        if (tmpBuildInfor.m_iMapBuildId < 0)
        {
            MessageBox.DEBUG("地图建筑命名有错误请查对");
            return false;
        }
        
       

        // The old collider is removed before the appearance is swapped, and a new 1.5 box collider
        // is added only when the swap succeeds.
        tBuild.f_DestroyCollider();
        if (tBuild.f_ChangeBuildForId(tmpBuildInfor.m_BuildDT,0f))
        {
            if (m_bSave2Db)
            {
                ccSQLTools.GetInstance().f_SaveBuileInfor(tmpBuildInfor);
            }
            // A new first monster can replace the target taken from the server; if the two ids
            // then differ, f_ChangeAttackMonster stores the new one (and saves it when saving is
            // on).
            CreateFristMonster(tmpBuildInfor);
            if (tsBuild.m_current_monster != tmpBuildInfor.iCurSelAttackNpcId)
            {
                f_ChangeAttackMonster(tmpBuildInfor.m_iBuildId, tmpBuildInfor.iCurSelAttackNpcId);
            }
            tBuild.f_AddBoxCollider(1.5f, 0f);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Spawns the template's initial monster and makes it the building's attack target.
    /// </summary>
    private void CreateFristMonster(BuildInfor tBuildInfor)
    {
        // An NpcID string shorter than three characters counts as "no monster", and the target is
        // cleared to 0.
        if (tBuildInfor.m_BuildDT.NpcID.Length < 3)
        {
            tBuildInfor.f_ChangeCurSelAttackNpcId(0, 0);
            return;
        }
        string sNpcInfor = tBuildInfor.m_BuildDT.NpcID;
        //先生成第一个怪 
        string[] strNpc = sNpcInfor.Split(new string[] { "#" }, StringSplitOptions.None);
        for (int i = 0; i < strNpc.Length; i++)
        {
            string[] strValue = strNpc[i].Split(new string[] { ";" }, StringSplitOptions.None);
            if (((strValue.Length) == 4) && (strValue[0] == "0" && strValue[1] == "0" && strValue[2] == "0"))
            {
                // Every qualifying entry creates a monster and overwrites the target, so with
                // several such entries the last one wins.
                MonsterPoolDT tMonsterDT = StaticValue.m_MonsterPool.f_CreateBuildFirstMonsterData(ccMath.atoi(strValue[3]), tBuildInfor.m_iBuildId, tBuildInfor.iCurSelAttackNpcId);
                tBuildInfor.f_ChangeCurSelAttackNpcId(tMonsterDT.m_iId, tMonsterDT.m_GameNpcDT.PileQuantity);//暴动数量不叠加            
                continue;
            }
        }
    }

    /// <summary>
    /// 建筑升级
    /// </summary>
    /// <param name="tBuildInfor"></param>
    /// <param name="tNextLvBuildDT"></param>
    /// <returns></returns>
    public bool f_BuildLevelUp(BuildInfor tBuildInfor, BuildDT tNextLvBuildDT)
    {
        // Puts the next level's config on the record, refills HP to that level's maximum and
        // resets experience to 0 before the appearance changes.
        tBuildInfor.m_BuildDT = tNextLvBuildDT;
        tBuildInfor.iHp = tNextLvBuildDT.HP;
        tBuildInfor.iExp = 0;
        GameObject oBuild = tBuildInfor.m_hBuildHandler;

        Build tBuild = oBuild.transform.GetComponent<Build>();

        tBuildInfor.m_BuildTypeId = tNextLvBuildDT.Id;
        // The loop has no break, so each list entry with a matching id is processed; it returns
        // true even when no entry matches.
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iBuildId == tBuildInfor.m_iBuildId)
            {
                // The entry is the same object as tBuildInfor in the usual case, so this
                // assignment mainly matters when the caller passes a separate copy.
                m_List[i] = tBuildInfor;
                if (tBuild.f_ChangeBuildForId(tBuildInfor.m_BuildDT,0f))
                {
                    if (m_bSave2Db)
                    {
                        ccSQLTools.GetInstance().f_SaveBuileInfor(tBuildInfor);
                    }
                }
                else
                {
                    MessageBox.DEBUG("建筑升级失败, ", tBuildInfor.m_iBuildId);
                    return false;
                }
            }
        }
        return true;
    }


    /// <summary>
    /// 使用好用代替的物品(吃物品提升经验)
    /// </summary>
    /// <param name="tBuildInfor"></param>
    /// <param name="iNum"></param>
    /// <returns></returns>
    public bool f_UseGoodExp(ref BuildInfor tBuildInfor, int iGoodId, int iNum)
    {
        // tBuildInfor is passed by ref, but only its fields change; a null record fails before any
        // item is spent.
        if (tBuildInfor == null)
        {
            MessageBox.DEBUG("建筑使用灵魂石升级时，目标建筑信息丢失 f_UseStoneExp");
            return false;
        }
        // f_EatGoods must succeed first, so a failed spend leaves the experience untouched and
        // returns false.
        if (StaticValue.m_GoodsPool.f_EatGoods(iGoodId, iNum))
        {
            GoodDT tGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(iGoodId);
            // The item's UseEffect text is parsed into an Attribute whose fBuildExp goes into iExp
            // through FormatAttribute.f_DispItemData, with the level-up threshold passed as the
            // cap.
            Attribute tAttribute = FormatAttribute.f_Format(tGoodDT.UseEffect);
            FormatAttribute.f_DispItemData(ref tBuildInfor.iExp, tBuildInfor.m_BuildDT.LVupEXP, tAttribute.fBuildExp);
            // Experience is clamped to LVupEXP; with LVupEXP 100 and iExp 120 after the item, iExp
            // is set to 100.
            if (tBuildInfor.iExp > tBuildInfor.m_BuildDT.LVupEXP)
            {
                tBuildInfor.iExp = tBuildInfor.m_BuildDT.LVupEXP;
            }
            if(m_bSave2Db){
                ccSQLTools.GetInstance().f_SaveBuileInfor(tBuildInfor);
            }
            return true;
        }
        return false; 
    }

    
   /// <summary>
   /// 加载玩家的建筑
   /// </summary>
    public void f_Load()
    {
        // ccSQLTools calls LoadBuild_Player for each stored building row.
        ccSQLTools.GetInstance().f_LoadBuild(LoadBuild_Player);
    }
    /// <summary>
    /// 加载到池中。
    /// </summary>
    /// <param name="sqReader"></param>
    bool LoadBuild_Player(SqliteDataReader sqReader)
    {
        // Column names must match the stored schema; GetOrdinal throws if a column is missing.
        int iBuildId = sqReader.GetInt32(sqReader.GetOrdinal("BuildId"));
        int iBuildTypeId = sqReader.GetInt32(sqReader.GetOrdinal("BuildTypeId"));
        int iExp = sqReader.GetInt32(sqReader.GetOrdinal("iExp"));
        int iMapBuildId = sqReader.GetInt32(sqReader.GetOrdinal("iMapBuildId"));
        int iSelNpcType = sqReader.GetInt32(sqReader.GetOrdinal("iSelNpcType"));
        int iHp = sqReader.GetInt32(sqReader.GetOrdinal("iHp"));
        int iCurSelNpcId = sqReader.GetInt32(sqReader.GetOrdinal("iCurSelNpcId"));

        float iDefendX = sqReader.GetFloat(sqReader.GetOrdinal("iDefendX"));
        float iDefendY = sqReader.GetFloat(sqReader.GetOrdinal("iDefendY"));
        float iDefendZ = sqReader.GetFloat(sqReader.GetOrdinal("iDefendZ"));
        float iX = sqReader.GetFloat(sqReader.GetOrdinal("iX"));
        float iY = sqReader.GetFloat(sqReader.GetOrdinal("iY"));
        float iZ = sqReader.GetFloat(sqReader.GetOrdinal("iZ"));
        // Level, production count and last time are not read from local rows and start at 0.
        int iBuildLV = 0;
        int iBuildProduceNum = 0;
        int iBuildLastTime = 0;
        // Locally loaded buildings are always owned by the current player.
        return f_SaveBuildData2Pool(iBuildId, iBuildTypeId, iExp, iMapBuildId, iSelNpcType, iHp, iCurSelNpcId, iX, iY, iZ, iDefendX, iDefendY, iDefendZ, StaticValue.m_PlayerDT.m_iUserId, iBuildLV, iBuildProduceNum, iBuildLastTime);
    }

    /// <summary>
    /// 将服务器中的数据更新到
    /// </summary>
    /// <param name="m_build"></param>
    /// <returns></returns>
    public bool f_SaveBuildData2Pool(sBuild m_build)
    {
        // Maps server field names onto the shared overload; the server's m_current_monster is used
        // both as the selected NPC type and as the current target.
        int iBuildId = m_build.m_id;
        int iBuildTypeId = m_build.m_template_id;
        int iExp = m_build.m_exp;
        int iMapBuildId = m_build.m_iMapBuildId;
        int iSelNpcType = m_build.m_current_monster;
        int iHp = 0;
        int iCurSelNpcId = m_build.m_current_monster;
        float iX = m_build.m_x;
        float iY = m_build.m_y;
        float iZ = m_build.m_z;
         

        float iDefendX = m_build.m_monster_x;
        float iDefendY = m_build.m_monster_y;
        float iDefendZ = m_build.m_monster_z;
        int iUserId = m_build.m_owner_id;
        int iBuildLV = m_build.m_build_lv;
        int iBuildProduceNum = m_build.m_produce_count;
        int iBuildLastTime = m_build.m_last_time;

        return f_SaveBuildData2Pool(iBuildId, iBuildTypeId, iExp, iMapBuildId, iSelNpcType, iHp, iCurSelNpcId, iX, iY, iZ, iDefendX, iDefendY, iDefendZ, iUserId, iBuildLV, iBuildProduceNum, iBuildLastTime);
    }

    public bool f_SaveBuildData2Pool(int iBuildId, int iBuildTypeId, int iExp, int iMapBuildId, int iSelNpcType, int iHp, int iCurSelNpcId,
        float iX, float iY, float iZ, float iDefendX, float iDefendY, float iDefendZ, int iUserId,
        int iBuildLv, int iProduceNum, int iLastTime)
    {
        // Builds a new detached record (no scene object yet) and appends it; f_Create attaches the
        // GameObject later by map slot id.
        BuildInfor tBuildInfor = new BuildInfor(iBuildId, EM_BUILD_TYPE.PLAYERBUILD, iMapBuildId, iUserId);
        tBuildInfor.m_BuildDT = glo_Main.GetInstance().m_SC_Pool.m_BuildSC.f_Get(iBuildTypeId);//建筑的配置数据
        if (tBuildInfor.m_BuildDT == null)
        {
            // A missing config id is reported here, and HP below is then read from that config.
            MessageBox.ASSERT("建筑脚本错误，无此Id建筑." + iBuildId + " - " + iBuildTypeId);
        }
        tBuildInfor.m_hBuildHandler = null;
        tBuildInfor.m_hBuild = null;
        tBuildInfor.m_BuildTypeId = iBuildTypeId;
        tBuildInfor.m_vPos = new Vector3(iX, iY, iZ);
        tBuildInfor.iExp = iExp;
        // HP starts at the configured maximum for the template.
        tBuildInfor.iHp = tBuildInfor.m_BuildDT.HP;
        tBuildInfor.m_iBuildLv = iBuildLv;
        tBuildInfor.m_iProduceNum = iProduceNum;
        // Scene handles stay null until f_Create binds them.
        tBuildInfor.f_ChangeCurSelAttackNpcId(iCurSelNpcId, -99);
        tBuildInfor.m_MonsterDefendPos = new Vector3(iDefendX, iDefendY, iDefendZ);
        tBuildInfor.m_fLastProduceTime = DateTime.Now;
        tBuildInfor.m_fProduceTime = GloData.glo_fBuildProduceTime;

        tBuildInfor.m_iProduceNum = iProduceNum;

        // A negative map slot id rejects the record, so it is never added to the pool.
        if (tBuildInfor.m_iMapBuildId < 0)
        {
            MessageBox.ASSERT("地图建筑命名有错误请查对.LoadBuild");
            return false;
        }
        m_List.Add(tBuildInfor);
        return true;
    }

    public BuildInfor f_UpdateBuildData(sBuild m_build)
    {
        // Refreshes an existing building in place from server data; returns null when the build id
        // is not pooled or the appearance change fails.
        int iBuildId = m_build.m_id;
        int iBuildTypeId = m_build.m_template_id;
        int iExp = m_build.m_exp;
        int iMapBuildId = m_build.m_iMapBuildId;
        int iSelNpcType = m_build.m_current_monster;
        int iCurSelNpcId = m_build.m_current_monster;
        float iX = m_build.m_x;
        float iY = m_build.m_y;
        float iZ = m_build.m_z;

        float iDefendX = m_build.m_monster_x;
        float iDefendY = m_build.m_monster_y;
        float iDefendZ = m_build.m_monster_z;


        BuildInfor tBuildInfor = null;
        tBuildInfor = f_GetBuildInfor(iBuildId);
        // Unknown ids are not added here; f_SaveBuildData2Pool handles new buildings.
        if (tBuildInfor == null)
        {
            return null;
        }
        BuildDT tBuildDT = glo_Main.GetInstance().m_SC_Pool.m_BuildSC.f_Get(iBuildTypeId);
        tBuildInfor.m_BuildDT = tBuildDT;
        tBuildInfor.m_BuildTypeId = iBuildTypeId;
        tBuildInfor.m_vPos = new Vector3(iX, iY, iZ);
        tBuildInfor.iExp = iExp;
        tBuildInfor.iHp = tBuildInfor.m_BuildDT.HP;
        tBuildInfor.m_iBuildLv = m_build.m_build_lv;
        tBuildInfor.m_iProduceNum = m_build.m_produce_count;
        tBuildInfor.f_ChangeCurSelAttackNpcId(iCurSelNpcId, -99);
        tBuildInfor.m_MonsterDefendPos = new Vector3(iDefendX, iDefendY, iDefendZ);
        GameObject oBuild = tBuildInfor.m_hBuildHandler;

        // The record must already have a scene object, since the Build component is taken from
        // m_hBuildHandler.
        Build tBuild = oBuild.transform.GetComponent<Build>();

        tBuildInfor.m_BuildTypeId = tBuildDT.Id;
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iBuildId == tBuildInfor.m_iBuildId)
            {
                m_List[i] = tBuildInfor;
                // Same appearance swap as a level-up but with 0.7 as the second argument; the loop
                // stops at the first matching id.
                if (tBuild.f_ChangeBuildForId(tBuildInfor.m_BuildDT, 0.7f))
                {
                    if (m_bSave2Db)
                    {
                        ccSQLTools.GetInstance().f_SaveBuileInfor(tBuildInfor);
                    }
                }
                else
                {
                    MessageBox.DEBUG("更新建筑数据失败, ", tBuildInfor.m_iBuildId);
                    return null;
                }
                break;
            }
        }
        return tBuildInfor;
    }
    /// <summary>
    /// 将npc已经建造的的建筑保存到池中。
    /// </summary>
    /// <param name="oBuild"></param>
    BuildInfor LoadBuild_Npc(Transform oBuild)
    {
        // The object name is split on '_' and fields 1 to 3 are read as build id, template id and
        // NPC id, so "X_12_3004_7" gives build 12, template 3004, NPC 7; a name with fewer than
        // four parts throws.
        string sName = oBuild.name;
        string[] sSub = sName.Split(new string[] { "_" }, StringSplitOptions.None);
        int iBuildId = ccMath.atoi(sSub[1]);
        int iBuildTypeId = ccMath.atoi(sSub[2]);
        int iNpcId = ccMath.atoi(sSub[3]);

        // For NPC buildings the build id also serves as the map slot id, and the owner is 0.
        BuildInfor tBuildInfor = new BuildInfor(iBuildId, EM_BUILD_TYPE.NPCBUILD, iBuildId, 0);

        Build tBuild = oBuild.GetComponent<Build>();
        tBuildInfor.m_BuildDT = glo_Main.GetInstance().m_SC_Pool.m_BuildSC.f_Get(iBuildTypeId);//建筑的配置数据
        tBuildInfor.m_hBuildHandler = oBuild.gameObject;
        tBuildInfor.m_hBuild = tBuild;
        tBuildInfor.m_BuildTypeId = iBuildTypeId;
        tBuildInfor.m_vPos = oBuild.position;
        tBuildInfor.iExp = 0;
        tBuildInfor.iHp = tBuildInfor.m_BuildDT.HP;
        tBuildInfor.f_ChangeCurSelAttackNpcId(iNpcId, -99);
        // NPC buildings start with no experience, full configured HP and a zero defend position.
        tBuildInfor.m_MonsterDefendPos = new Vector3(0, 0, 0);

        if (tBuildInfor.m_iMapBuildId < 0)
        {
            MessageBox.ASSERT("地图建筑命名有错误请查对.LoadBuild");
            return null;
        }
        m_List.Add(tBuildInfor);
        return tBuildInfor;
    }
    /// <summary>
    /// 建筑开始生产
    /// </summary>
    public void f_ProduceStart()
    {
        // Starts the production effect on every record that has a cached scene object; records
        // without one are skipped.
        for (int i = 0; i < m_List.Count; i++)
        {
            int iBuildId = m_List[i].m_iBuildId;
            BuildInfor tBuildInfor = m_List[i];
            GameObject tBuildGameObj = f_GetBuildGameObject(m_List[i].m_iMapBuildId);
            if (tBuildGameObj == null)
            {
                continue;
            }
            Build tBuild = tBuildGameObj.transform.GetComponent<Build>();
            tBuild.f_ProduceStart();//播放生产
        }
    }
    /// <summary>
    /// 建立建筑外形
    /// </summary>
    public void f_Create()
    {
        // Binds each record to its cached scene object by map slot id, copies the object's
        // position into the record and applies the configured appearance.
        for (int i = 0; i < m_List.Count; i++)
        {
            int iBuildId = m_List[i].m_iBuildId;
            BuildInfor tBuildInfor = m_List[i];
            GameObject tBuildGameObj = f_GetBuildGameObject(m_List[i].m_iMapBuildId);
            if (tBuildGameObj == null)
            {
                continue;
            }
            Build tBuild = tBuildGameObj.transform.GetComponent<Build>();
            m_List[i].m_hBuildHandler = tBuildGameObj;
            m_List[i].m_hBuild = tBuild;
            m_List[i].m_vPos = tBuildGameObj.transform.position;
            // Free slots get their handles and position, but their appearance is not rebuilt.
            if (m_List[i].m_iBuildType == EM_BUILD_TYPE.FREEBUILSPOS)
            {
                continue;//如果不是建筑不需要生成。
            }

            // A failed appearance change is reported but does not stop the loop.
            if (!tBuild.f_ChangeBuildForId(m_List[i].m_BuildDT,0f))
            {
                MessageBox.ASSERT("创建建筑外形失败:" + m_List[i].m_BuildDT.ToString());
            }
        }
    }
    /// <summary>
    /// 销毁建筑外形
    /// </summary>
    public void f_UnCreate()
    {
        // Removes only the scene forms; records stay in the pool, now detached, with zero
        // positions.
        for (int i = 0; i < m_List.Count; i++)
        {

            if (m_List[i].m_hBuild != null)
            {
                m_List[i].m_hBuild.f_Destory(true);
            }
            m_List[i].m_hBuildHandler = null;
            m_List[i].m_hBuild = null;
            m_List[i].m_vPos = Vector3.zero;
        }
    }
    /// <summary>
    /// 销毁建筑外形
    /// </summary>
    public void f_DestoryBuild(int iId)
    {
        // Same teardown as f_UnCreate for every entry with the given build id; the record remains
        // pooled.
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iBuildId == iId)
            {
                if (m_List[i].m_hBuild != null)
                {
                    m_List[i].m_hBuild.f_Destory(true);
                }
                m_List[i].m_hBuildHandler = null;
                m_List[i].m_hBuild = null;
                m_List[i].m_vPos = Vector3.zero;
            }
        }
    }
    ///<summary>
    ///清除地图上建筑物体
    ///</summary>
    public void f_ClearBuildCatch()
    {

        // Only the scene object cache is emptied; records keep any handles they already hold.
        m_ListBuild_Transform.Clear();
    }
    /// <summary>
    /// 根据索引读取建筑信息。
    /// </summary>
    /// <param name="iIndex"></param>
    /// <returns></returns>
    public BuildInfor f_ReadBuildInforForIndex(int iIndex)
    {
        // Returns null for an index at or past the end; a negative index makes List throw.
        if (iIndex >= m_List.Count)
        {
            return null;
        }
        return m_List[iIndex];
    }
    /// <summary>
    ///  根据Id读取建筑信息。
    /// </summary>
    /// <param name="iBuildID"></param>
    /// <returns></returns>
    public BuildInfor f_ReadBuildInforForId(int iBuildID)
    {
        // Entries without config data are skipped, so a record whose template failed to load is
        // never found here.
        foreach (BuildInfor tBuildInfor in m_List)
        {
            if (tBuildInfor.m_BuildDT == null)
            {
                continue;
            }
            if (iBuildID == tBuildInfor.m_iBuildId)
            {
                return tBuildInfor;
            }
        }
        return null;        
    }
     /// <summary>
    /// 根据地图建筑编号读取建筑信息。
    /// </summary>
    /// <param name="iMapBuildId"></param>
    /// <returns></returns>
    public BuildInfor f_ReadBuildInforForMapBuildId(int iMapBuildId)
    {
        // Used by f_Building and the map construction methods; a map slot id used twice resolves
        // to its earliest entry.
        foreach (BuildInfor tBuildInfor in m_List)
        {
            if (iMapBuildId == tBuildInfor.m_iMapBuildId)
            {
                return tBuildInfor;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据种族取得信息
    /// </summary>
    /// <param name="tEM_Race"></param>
    /// <returns></returns>
    public List<BuildInfor> f_GetBuildRaceList(EM_Race tEM_Race)
    {
        // Besides filtering, this rewrites m_iIndex on each match to its position in the result,
        // so with three matches they become 0, 1 and 2.
        int iIndex = 0;
        List<BuildInfor> tLstBuildInfor = new List<BuildInfor>();
        foreach (BuildInfor tBuildInfor in m_List)
        {
            // The race is read from config, so an entry with null m_BuildDT throws here.
            if ((int)tEM_Race== tBuildInfor.m_BuildDT.iRace)
            {
                tLstBuildInfor.Add(tBuildInfor);
                tBuildInfor.m_iIndex = iIndex++;
            }
        }
        return tLstBuildInfor;
    }

    public int f_GetHaveBuildNum()
    {

        // Counts every entry, free slots, NPC buildings and objects included, not only the
        // player's own.
        return m_List.Count;
    }
    /// <summary>
    /// 重置建筑池
    /// </summary>
    public void f_Reset()
    {
        // Tears down all scene forms and empties both lists; the pool stays usable afterwards.
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_hBuild != null)
            {
                m_List[i].m_hBuild.f_Destory(true);
            }
            m_List[i].m_hBuildHandler = null;
            m_List[i].m_hBuild = null;
            m_List[i].m_vPos = Vector3.zero;
        }
        m_List.Clear();
        m_ListBuild_Transform.Clear();
    }
    /// <summary>
    /// 销毁建筑池
    /// </summary>
    public void f_Destory()
    {
        // Unlike f_Reset this sets both lists to null, so any later call on the pool throws.
        m_ListBuild_Transform.Clear();
        m_ListBuild_Transform = null;
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_hBuild != null)
            {
                m_List[i].m_hBuild.f_Destory(true);
            }
            m_List[i].m_hBuildHandler = null;
            m_List[i].m_hBuild = null;
            m_List[i].m_vPos = Vector3.zero;
        }
        m_List.Clear();
        m_List = null;
    }
    /// <summary>
    /// 地图镶嵌建筑外形附带地图上镶嵌的物品
    /// BuildObj 物体角色
    /// iMapBuildId 对应地图建筑编号
    /// </summary>
    public void f_SaveBuildObject(EM_BUILD_TYPE iBuildType, Transform tObjTransform)
    {
        // The object is snapped to the fixed ConstCode.BUILD_Y height before it is registered.
        Vector3 _vPos = new Vector3(tObjTransform.position.x, ConstCode.BUILD_Y, tObjTransform.position.z);
        tObjTransform.position = _vPos;
        BuildTransform m_BuildTransform;
       
        m_BuildTransform = new BuildTransform();
        Build build = tObjTransform.GetComponent<Build>();
        BuildInfor tBuildInfor = null;
        // Only NPC and player buildings are accepted; any other type is reported and not cached.
        if (iBuildType == EM_BUILD_TYPE.NPCBUILD)
        {
            m_BuildTransform.m_iMapBuildId = BuildTools.GetBuildMapBuildId_Npc(tObjTransform.gameObject.name);
            tBuildInfor = f_ReadBuildInforForMapBuildId(m_BuildTransform.m_iMapBuildId);
            if (tBuildInfor == null)
            {
                // NPC buildings missing from the pool are created from the object's name and
                // become system-owned (0).
                tBuildInfor = LoadBuild_Npc(tObjTransform);
            }
            tBuildInfor.f_ChangeUserId(0);//npc归系统所有
        }
        else if (iBuildType == EM_BUILD_TYPE.PLAYERBUILD)
        {
            m_BuildTransform.m_iMapBuildId = BuildTools.GetBuildMapBuildId_Player(tObjTransform.gameObject.name);
            tBuildInfor = f_ReadBuildInforForMapBuildId(m_BuildTransform.m_iMapBuildId);
            // Player slots are only claimed when a record already exists; otherwise the Build
            // component is initialised with a null record.
            if (tBuildInfor != null)//在加载角色建筑前，仅仅是创建地图上面的建筑的时候。
            {
                tBuildInfor.f_ChangeUserId(StaticValue.m_PlayerDT.m_iUserId);
            }

        }
        else
        {
            MessageBox.ASSERT("建筑命名错误，地图" + iBuildType + "-" + tObjTransform.name);
            return;
        }
        // f_Init runs before the slot id check, so a negative id still initialises the component
        // but the object is not cached.
        build.f_Init(m_BuildTransform.m_iMapBuildId, tBuildInfor);
        if (m_BuildTransform.m_iMapBuildId < 0)
        {
            MessageBox.ASSERT("地图建筑命名有错误请查对.f_SaveBuild_Transform");
            return;
        }

        m_BuildTransform.BuildObj = tObjTransform.gameObject;
        m_ListBuild_Transform.Add(m_BuildTransform);
    }
    //在地图上创建  角色建筑 npc建筑
    public void f_CreateFreePosAndBuild(Transform tObjTransform,MapDT tMapDT,int iUserId)
    {
        // Creates either a free slot or a restored player building for a map entry, looked up by
        // tMapDT.iMapBuildId.
        BuildTransform m_BuildTransform;

        m_BuildTransform = new BuildTransform();
       
        BuildInfor tBuildInfor = null;
        tBuildInfor = f_ReadBuildInforForMapBuildId(tMapDT.iMapBuildId);
        // A missing record, or one that is still a free slot, becomes a new free slot owned by 0
        // and appended to the pool, so calling this twice for the same free slot appends a second
        // record.
        if (tBuildInfor == null || tBuildInfor.m_iBuildType == EM_BUILD_TYPE.FREEBUILSPOS)
        {
            tBuildInfor = BuildTools.f_CreateFreeBuildPos(tObjTransform,EM_BUILD_TYPE.FREEBUILSPOS, tMapDT);
            tBuildInfor.f_ChangeUserId(0);//初始化为0    设置建筑位的ownerId
            m_List.Add(tBuildInfor);
        }
        else //建筑
        {
            string o = tBuildInfor.m_iBuildType.ToString();
            // An existing non-free record is rebuilt as a player building for the given owner and
            // set to defend.
            tBuildInfor = BuildTools.f_CreatePlayerBuild(tObjTransform, EM_BUILD_TYPE.PLAYERBUILD, tMapDT, tBuildInfor);//还原建筑信息。
            tBuildInfor.f_ChangeUserId(iUserId);//设置建筑位的ownerId为建筑的ownerId
            tBuildInfor.m_AI_Type = EM_AI_TYPE.DEFEND;
        }
        tBuildInfor.m_hBuild.f_Init(tMapDT.Id, tBuildInfor);

        // This check uses tMapDT.Id while the cache below is keyed by tMapDT.iMapBuildId.
        if (tMapDT.Id < 0)
        {
            MessageBox.ASSERT("地图建筑命名有错误请查对.f_SaveBuild_Transform");
            return;
        }
        
        m_BuildTransform.m_iMapBuildId = tMapDT.iMapBuildId;
        m_BuildTransform.BuildObj = tBuildInfor.m_hBuildHandler;  
        // Production is stopped while the map is built; f_ProduceStart starts it again.
        tBuildInfor.m_hBuild.f_ProduceStop();//停止生产

        m_ListBuild_Transform.Add(m_BuildTransform);
    }
    
    //创建 NPC建筑
    public BuildInfor f_CreateNpcBuild(Transform tObjTransform, MapDT tMapDT, EM_AI_TYPE tAIType, EM_ROLE_TYPE tEM_ROLE_TYPE)
    {
        // Looks up by tMapDT.Id, creating the record when missing or re-creating only its scene
        // object when the record has lost it.
        BuildTransform m_BuildTransform;

        m_BuildTransform = new BuildTransform();

        BuildInfor tBuildInfor = null;
        tBuildInfor = f_ReadBuildInforForMapBuildId(tMapDT.Id);
        if (tBuildInfor == null)
        {
            BuildTools.f_CreateNpcBuild(tObjTransform, EM_BUILD_TYPE.NPCBUILD, tMapDT, ref tBuildInfor);
            m_List.Add(tBuildInfor);
        }
        else if (tBuildInfor.m_hBuild == null)
        {
            BuildTools.f_CreateNpcBuild(tObjTransform, EM_BUILD_TYPE.NPCBUILD, tMapDT, ref tBuildInfor);
        }

        // A map team of -99 gives owner -99, which targeting skips; any other team makes the
        // building system-owned (0).
        if(tMapDT.iTeam==-99)
        {
            tBuildInfor.f_ChangeUserId(-99);
        }
        else
        {
            tBuildInfor.f_ChangeUserId(0);//将icount设置为 0：系统所属
        }

        tBuildInfor.m_AI_Type = tAIType;
        tBuildInfor.m_BuildMonsterType = tEM_ROLE_TYPE;
        // The AI type and monster role are set before f_Init, so the component starts with them.
        tBuildInfor.m_hBuild.f_Init(tMapDT.Id, tBuildInfor);

        if (tMapDT.Id < 0)
        {
            MessageBox.ASSERT("地图建筑命名有错误请查对.f_SaveBuild_Transform");
            return null;
        }

        // Registered under tMapDT.iMapBuildId, not the tMapDT.Id used for the record lookup.
        m_BuildTransform.m_iMapBuildId = tMapDT.iMapBuildId;
        m_BuildTransform.BuildObj = tBuildInfor.m_hBuildHandler;
        

        m_ListBuild_Transform.Add(m_BuildTransform);

        return tBuildInfor;
    }

    //创建 Object建筑
    public BuildInfor f_CreateObjectBuild(Transform tObjTransform, MapDT tMapDT)
    {
        BuildTransform m_BuildTransform;

        m_BuildTransform = new BuildTransform();

        BuildInfor tBuildInfor = null;
        tBuildInfor = f_ReadBuildInforForMapBuildId(tMapDT.Id);

        // A map entry of type 3 creates a door-type object; every other value creates a plain
        // object.
        EM_BUILD_TYPE iType = EM_BUILD_TYPE.OBJECT;
        if (tMapDT.iType == 3)
        {
            iType = EM_BUILD_TYPE.OBJECT_POSDOOR;
        }
        if (tBuildInfor == null)
        {
            BuildTools.f_CreateObjectBuild(tObjTransform.position, iType, tMapDT, ref tBuildInfor);
            m_List.Add(tBuildInfor);
        }
        else if (tBuildInfor.m_hBuild == null)
        {
            BuildTools.f_CreateObjectBuild(tObjTransform.position, iType, tMapDT, ref tBuildInfor);
        }
        // Objects are owned by -99, so f_GetNearRole and f_GetRangBuildForUserId never pick them,
        // and their AI is off.
        tBuildInfor.f_ChangeUserId(-99);//将icount设置为-99：Object
        tBuildInfor.m_AI_Type = EM_AI_TYPE.NO;
        tBuildInfor.m_hBuild.f_Init(tMapDT.Id, tBuildInfor);

        if (tMapDT.Id < 0)
        {
            MessageBox.ASSERT("地图建筑命名有错误请查对.f_SaveBuild_Transform");
            return null;
        }

        m_BuildTransform.m_iMapBuildId = tMapDT.iMapBuildId;
        m_BuildTransform.BuildObj = tBuildInfor.m_hBuildHandler;

        tBuildInfor.m_hBuild.f_ProduceStop();//停止生产

        m_ListBuild_Transform.Add(m_BuildTransform);

        return tBuildInfor;
    }



    /// <summary>
     /// 根据名称读取建筑外形体
     /// </summary>
     /// <param name="strBuildName"></param>
     /// <returns></returns>
     public GameObject f_GetBuildGameObject(string strBuildName)
     {
         // Names are built as "M_Build" plus the slot id, so slot 5 matches "M_Build5".
         foreach (BuildTransform m_BuildTransform in m_ListBuild_Transform)
         {
             string gameObject = "M_Build" + m_BuildTransform.m_iMapBuildId;
             if (gameObject == strBuildName)
             {
                 return m_BuildTransform.BuildObj;
             }

         }
         return null;
     }

     /// <summary>
     /// Returns the first cached object for the slot, or null when the map has not registered it.
     /// </summary>
     public GameObject f_GetBuildGameObject(int iMapBuildId)
     {
         foreach (BuildTransform m_BuildTransform in m_ListBuild_Transform)
         {
             if (iMapBuildId == m_BuildTransform.m_iMapBuildId)
             {
                 return m_BuildTransform.BuildObj;
             }

         }
         return null;
     }
     /// <summary>
     /// 更改建筑的攻击目标
     /// </summary>
     /// <param name="iBuildId"></param>
     /// <returns></returns>
     public bool f_ChangeAttackMonster(int iBuildId, int iMonsterId)
     {
         // Updates the first record with this build id; false means no such building.
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iBuildId == iBuildId)
             {
                 m_List[i].f_ChangeCurSelAttackNpcId(iMonsterId, -99);
                 if (m_bSave2Db)
                 {
                     ccSQLTools.GetInstance().f_SaveBuileInfor(m_List[i]);
                 }
                 return true;
             }
         }
         return false;
     }
     /// <summary>
     /// 更改怪物防守位置
     /// </summary>
     /// <param name="iBuildId"></param>
     /// <returns></returns>
     public bool f_ChangeMonsterDefendPos(int iBuildId, Vector3 Pos)
     {
         // Sets the defend point of the first record with this build id; f_MovingBuild and
         // f_MovingBuild2FreePos reset it to zero when a building moves.
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iBuildId == iBuildId)
             {
                 m_List[i].m_MonsterDefendPos = Pos;
                 if (m_bSave2Db)
                 {
                     ccSQLTools.GetInstance().f_SaveBuileInfor(m_List[i]);
                 }
                 return true;
             }
         }
         return false;
     }

     /// <summary>
     /// 建筑的排序接口
     /// </summary>
     /// <param name="iSorType">排序类型</param>
     /// <returns></returns>
     public List<BuildInfor> f_GetAllSort(int iSorType, int iUserID)
     {
         // Returns a new list of the user's buildings, but the entries are the pooled objects
         // themselves.
         List<BuildInfor> tListBuildInfor = m_List.FindAll(delegate(BuildInfor p)//查找出建筑
         {
             return p.m_iUserId == iUserID;
         });
         // Sort keys, all ascending: 1 level, 2 race, 3 HP, 4 range; any other value treats all as
         // equal, and List.Sort is not stable, so ties may come out in any order.
         tListBuildInfor.Sort(delegate(BuildInfor p, BuildInfor t)
         {
             if (iSorType == 1)
             {
                 if (p.m_BuildDT.BuildLV > t.m_BuildDT.BuildLV)
                 {
                     return 1;
                 }
             else if (p.m_BuildDT.BuildLV < t.m_BuildDT.BuildLV)
                 {
                     return -1;
                 }
                 return 0;
             }
             else if (iSorType == 2)
             {

                 if (p.m_BuildDT.iRace > t.m_BuildDT.iRace)
                 {
                     return 1;
                 }
                 else if (p.m_BuildDT.iRace < t.m_BuildDT.iRace)
                 {
                     return -1;
                 }
                 return 0;
             }
             else if (iSorType == 3)
             {
                 if (p.m_BuildDT.HP > t.m_BuildDT.HP)
                 {
                     return 1;
                 }
                 else if (p.m_BuildDT.HP < t.m_BuildDT.HP)
                 {
                     return -1;
                 }
                 return 0;
             }
             else if (iSorType == 4)
             {
                 if (p.m_BuildDT.Range > t.m_BuildDT.Range)
                 {
                     return 1;
                 }
                 else if (p.m_BuildDT.Range < t.m_BuildDT.Range)
                 {
                     return -1;
                 }
                 return 0;
             }
             return 0;
         });
         return tListBuildInfor;
     }
     /// <summary>
     /// 取出整个的建筑池
     /// </summary>
     /// <returns></returns>
     public List<BuildInfor> f_GetAll()//查找出建筑
     {
         // Returns the live list, so callers that add or remove entries change the pool itself.
         return m_List;
     }

     public int f_Count()
     {
         return m_List.Count;
     }


     /// <summary>
     /// 获取距离某个怪物最近的敌对角色
     /// </summary>
     /// <param name="oMonsterPoolDT"></param>
     /// <returns></returns>
     public BuildInfor f_GetNearRole(MonsterPoolDT oMonsterPoolDT)
     {
         // Returns the first building in pool order that passes every filter and lies closer than
         // the monster's view range, not the closest one.
         RoleControl tRoleControl = RoleTools.f_GetRoleControl(oMonsterPoolDT);
         BuildInfor tBuildInfor = null;

         float fMentRange = 0;
         foreach (BuildInfor tRole in m_List)
         {
             // Buildings of the monster's own owner and those owned by -99 are skipped, as are
             // dead, invincible, hidden, free-slot and unplaced ones and those in the monster's
             // black list.
             if ((tRole.m_iUserId == oMonsterPoolDT.m_iUserId))//同一个目标或系统目标，不产生攻击行为
             {
                 continue;
             }

             if (tRole.m_iUserId == -99)//juqing的怪物与取得目标单位不是敌人.
             {
                 continue;
             }

             if (tRole.iHp <= 0)
             {
                 continue;
             }

             if (tRole.m_hBuildHandler == null)
             {
                 continue;
             }

             if (tRole.m_iBuildType == EM_BUILD_TYPE.FREEBUILSPOS)
             {
                 continue;
             }

             if (tRole.m_bInvincible)
             {
                 continue;
             }

             if (tRoleControl.f_CheckIsInBlack(tRole.m_iBuildId) == true)
             {
                 continue;//在拉中的目标不选取
             }

             if (tRole.m_hBuild == null)
             {
                 continue;
             }
             if (!tRole.m_hBuild.f_IsShowRole())
             {

                 continue;
             }
             float fDistance = Vector3.Distance(tRole.m_hBuildHandler.transform.position, oMonsterPoolDT.m_RoleObj.transform.position);
             if (fDistance < RolePropertyTools.f_GetView(oMonsterPoolDT))
             {
                 return tRole;
             }
         }
         return null;
     }
     /// <summary>
     /// 杀死一个建筑
     /// </summary>
     /// <param name="tBuildInfor"></param>
     public void f_Die(BuildInfor tBuildInfor)
     {
         // Destroys the scene form and removes the record; RemoveAt shifts later entries down, so
         // held indexes go stale.
         for (int i = 0; i < m_List.Count;i++ )
         {
             if (m_List[i].m_iBuildId == tBuildInfor.m_iBuildId)
             {
                 Build tBuild = m_List[i].m_hBuild;
                 // Expects the building to have a scene form; m_hBuild is used without a null
                 // check.
                 tBuild.f_Destory(false);
                 m_List[i].m_hBuildHandler = null;
                 m_List[i].m_hBuild = null;
                 m_List[i].m_vPos = Vector3.zero;
                 m_List.RemoveAt(i);
                 return;
             }
         }
         MessageBox.DEBUG("建筑死亡清除失败。");
     }
     /// <summary>
     /// 还原建筑到空闲位置上
     /// </summary>
     /// <param name="iBuildId"></param>
     public void f_UnBuildingBuild(int iBuildId)
     {
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iBuildId == iBuildId)
             {
                 // The database row is updated before the scene object goes back to a free slot;
                 // nothing happens when the id is not pooled.
                 ccSQLTools.GetInstance().f_UnBuildingBuild(m_List[i]);
                 m_List[i].m_hBuild.f_UnBuild2FreePos();
                 return;
             }
         }
     }

     /// <summary>
     /// 交换两个建筑
     /// </summary>
     /// <param name="iScrBuildId"></param>
     /// <param name="iDestBuildId"></param>
     /// <returns></returns>
     public bool f_MovingBuild(int iScrBuildId, int iDestBuildId)
     {
         // Swaps two buildings' positions and map slot ids; both must be pooled, otherwise false
         // is returned with nothing changed.
         BuildInfor tScrBuild = null;
         BuildInfor tDestBuild = null;
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iBuildId == iScrBuildId)
             {
                 tScrBuild = m_List[i];
                 break;
             }
         }
         if (tScrBuild == null)
         {
             return false;
         }
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iBuildId == iDestBuildId)
             {
                 tDestBuild = m_List[i];
                 break;
             }
         }
         if (tDestBuild == null)
         {
             return false;
         }
         // Both buildings' monsters are destroyed and both defend points zeroed, because they
         // belonged to the old positions.
         tScrBuild.m_hBuild.f_KillMonster();//先销毁怪物
         tDestBuild.m_hBuild.f_KillMonster();//先销毁怪物
         // The source values are saved first so the destination can receive them after the source
         // has taken its new values.
         Vector3 iPos = tScrBuild.m_vPos;
         int iMapBuildId = tScrBuild.m_iMapBuildId;
         tScrBuild.m_vPos = tDestBuild.m_vPos;
         tScrBuild.m_MonsterDefendPos = Vector3.zero;//建筑离开时怪物防守位置，变成0
         tScrBuild.f_ChangeMapBuildId(tDestBuild.m_iMapBuildId);
         tDestBuild.m_vPos = iPos;
         tDestBuild.m_MonsterDefendPos = Vector3.zero;
         tDestBuild.f_ChangeMapBuildId(iMapBuildId);
         tScrBuild.m_hBuild.f_MovingBuildReflush();
         tDestBuild.m_hBuild.f_MovingBuildReflush();
         // Both records are saved whether or not m_bSave2Db is set.
         ccSQLTools.GetInstance().f_SaveBuileInfor(tScrBuild);
         ccSQLTools.GetInstance().f_SaveBuileInfor(tDestBuild);
         return true;
     }
     /// <summary>
     /// 空闲建筑
     /// </summary>
     /// <param name="iScrBuildId"></param>
     /// <param name="oFreePos"></param>
     /// <returns></returns>
     public bool f_MovingBuild2FreePos(int iScrBuildId, GameObject oFreePos)
     {
         BuildInfor tScrBuild = null;
         // The free slot object's name must be its numeric map slot id; it becomes the building's
         // new slot id.
         int iMapBuildId = ccMath.atoi(oFreePos.name);
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iBuildId == iScrBuildId)
             {
                 tScrBuild = m_List[i];
                 break;
             }
         }
         if (tScrBuild == null)
         {
             return false;
         }
         //使用空位子的   mapgameobject名称 做编号

         int iSouteBuildId = tScrBuild.m_iMapBuildId;//防止信息丢失
         tScrBuild.m_hBuild.f_KillMonster();//先销毁怪物

         Vector3 iPos = tScrBuild.m_vPos;
         tScrBuild.m_vPos = oFreePos.transform.position;
         tScrBuild.m_MonsterDefendPos = Vector3.zero;//建筑离开时怪物防守位置，变成0
         tScrBuild.f_ChangeMapBuildId(iMapBuildId);
         tScrBuild.m_hBuild.f_MovingBuildReflush();
         // The free slot object moves to the building's old position and its record takes the old
         // slot id, so the two trade places.
         oFreePos.transform.position = iPos;
         oFreePos.GetComponent<Build>().f_GetBuildInfor().f_ChangeMapBuildId(iSouteBuildId); //赋一个新名字
         ccSQLTools.GetInstance().f_SaveBuileInfor(tScrBuild);


         return true;
     }


     /// <summary>
     /// 检查建筑死亡，0死亡，1未死亡，-2无此建筑
     /// </summary>
     /// <param name="iBuildId"></param>
     public int f_CheckNpcIsDieV2(int iBuildId)
     {
         // Matches the config template id, not the build instance id; returns 0 dead, 1 alive, -2
         // when no building uses that template.
         for (int i = 0; i < m_List.Count; i++)
         {
             BuildInfor tBuildInfor = m_List[i];
             if ((tBuildInfor.m_BuildDT != null) && (tBuildInfor.m_BuildDT.Id == iBuildId))
             {//找到建筑
                 if (RoleTools.f_CheckBuildIsDie(m_List[i]))
                 {
                     return 0;
                 }
                 else
                 {
                     return 1;
                 }
             }
         }
         return -2;
     }
     /// <summary>
     /// 检查建筑死亡
     /// </summary>
     /// <param name="iBuildId"></param>
     public bool f_CheckNpcIsDie(int iBuildId)
     {
         // Same template-id match, but a missing building counts as dead and returns true.
         for (int i = 0; i < m_List.Count; i++)
         {
             BuildInfor tBuildInfor = m_List[i];
             if ((tBuildInfor.m_BuildDT != null) && (tBuildInfor.m_BuildDT.Id == iBuildId))
             {//找到建筑
                 if (RoleTools.f_CheckBuildIsDie(m_List[i]))
                 {
                     return true;
                 }
                 else
                 {
                     return false;
                 }
             }
         }
         return true;
     }

     /// <summary>
     /// 检查是否死亡
     /// </summary>
     /// <param name="iBuildId"></param>
     public int f_CheckMapBuildIsBuildIsDie(int iBuildId)
     {
         // Matches the map slot id; returns 0 dead, 1 alive, -2 when nothing is on that slot.
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iMapBuildId == iBuildId)
             {
                 if (RoleTools.f_CheckBuildIsDie(m_List[i]))
                 {
                     return 0;
                 }
                 else
                 {
                     return 1;
                 }
             }
         }
         return -2;
     }
     /// <summary>
     /// 获取己方的活着的建筑数量
     /// </summary>
     /// <param name="iUserId"></param>
     /// <returns></returns>
     public int f_GetLiveNum(int iUserId)
     {
         // Counts the user's buildings that RoleTools does not consider dead, base buildings
         // included.
         int iOur = 0;
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iUserId == iUserId)
             {
                 if (RoleTools.f_CheckBuildIsDie(m_List[i]))
                 {
                     continue;
                 }
                 iOur++;
             }
         }

         return iOur;
     }

     /// <summary>
     /// 取得建筑数   排除主城
     /// </summary>
     /// <param name="iUserId"></param>
     /// <returns></returns>
     public int f_GetBasicBuidNum(int iUserId)
     {
         // Like f_GetLiveNum but also skips buildings that BuildTools treats as the base.
         int iOur = 0;
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iUserId == iUserId)
             {
                 if (RoleTools.f_CheckBuildIsDie(m_List[i]))
                 {
                     continue;
                 }
                 if (BuildTools.f_CheckBuildIsBaseBuild(m_List[i]))
                 {
                     continue;
                 }
                 iOur++;
             }
         }

         return iOur;
     }
     /// <summary>
     /// 取得主城
     /// </summary>
     /// <param name="iUserId"></param>
     /// <returns></returns>
     public BuildInfor f_GetBaseBuild(int iUserId)
     {

         // Returns the user's first base building, without checking whether it is dead.
         for (int i = 0; i < m_List.Count; i++)
         {
             if (m_List[i].m_iUserId == iUserId)
             {
                 if (BuildTools.f_CheckBuildIsBaseBuild(m_List[i]))
                 {
                     return m_List[i];
                 }
             }
         }
         return null;
     }


     /// <summary>
     /// 获取与Pos距离小于fRang的其他人或其他组织的建筑
     /// </summary>
     /// <param name="fRang"></param>
     /// <param name="iUserId"></param>
     /// <param name="aData"></param>
     public void f_GetRangBuildForUserId(Vector3 Pos, int iUserId, float fRang, ref List<BuildInfor> aData, bool bIsFriend, bool bGetDie = false, int iIgnoredNpcId = -99)
     {
         //去Rang范围内同组织的建筑
         foreach (BuildInfor tRole in m_List)
         {
             // bIsFriend picks either the user's own buildings or everyone else's; owner -99 is
             // excluded in both cases.
             if (bIsFriend)
             {
                 if (tRole.m_iUserId != iUserId)
                 {
                     continue;
                 }
             }
             else
             {
                 if (tRole.m_iUserId == iUserId)
                 {
                     continue;
                 }
             }
             if (tRole.m_iUserId == -99)//juqing的怪物与取得目标单位不是敌人.
             {
                 continue;
             }

             // The default -99 skips buildings whose build id is -99.
             if (tRole.m_iBuildId == iIgnoredNpcId)//排除指定的怪物
             {
                 continue;
             }
             if (tRole.m_hBuildHandler == null)
             {
                 continue;
             }

             if (tRole.m_bInvincible)
             {
                 continue;
             }
             if (tRole.m_hBuild == null)
             {
                 continue;
             }

             if (!tRole.m_hBuild.f_IsShowRole())
             {
                 continue;//不显示的情况下不可参与战斗
             }


             // The distance test is strict, so a building exactly fRang away is not added; results
             // are appended to aData without clearing it.
             float fDistance = Vector3.Distance(tRole.m_hBuildHandler.transform.position, Pos);
             if (fDistance < fRang)
             {
                 aData.Add(tRole);
             }
         }
     }
}

/// <summary>
/// 建筑池保存了建筑的外形，模文件名配置情况.....................................................
/// </summary>
public class BuildTransform
{
    /// <summary>
    /// Scene object registered for a map slot; several methods find it through m_iMapBuildId.
    /// </summary>
    public GameObject BuildObj = null;//建筑的对象外形，在BuildGenter.cs里面创建
    public int m_iMapBuildId;//对应地图建筑物的名字 定位编号；

}

/// <summary>
/// Pairs a building id with a drop id, as its field comments describe.
/// </summary>
public class BuildDropList
{
    public int BuildId;//判断是哪个建筑
    public int DropId;//掉落一个道具。
}

public class DropDistanceList
{
    /// <summary>
    /// Fields are kept under their own names; the shown code does not read them.
    /// </summary>
    public int iPirotly;
    public int mapindex;
}
