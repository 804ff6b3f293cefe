/*
 * Keeps an in-memory list of MonsterPoolDT records for monsters and heroes. Entries come from
 * SQLite rows through a per-row callback, from server sNpc records, or from the create methods,
 * and most paths point the entry's m_hParentMonsterPool back at this pool. Creation resolves the
 * NPC script records from glo_Main's m_SC_Pool and builds magic data through RoleTools. Most
 * creation paths end in f_SaveMonsterInfor, which appends to the list and may write a hero or
 * monster row through ccSQLTools. Other methods filter the list by id, building, owner, distance
 * or life state, and drive the RoleControl behind each entry; after f_Destory the list is null and
 * the pool cannot be used again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;

// 怪物和英雄通用
public class MonsterPool : BasePool
{
	/// <summary>
	/// Shared by every method below. Ids are not checked for duplicates by f_Add, f_Save or
	/// LoadMonsterPool, so keeping m_iId unique is up to the callers.
	/// </summary>
	protected List<MonsterPoolDT> m_List = new List<MonsterPoolDT> ();

	/// <summary>
	/// The flag is only passed on to BasePool; the m_bSave2Db field read by the save paths is not
	/// assigned in this class.
	/// </summary>
	public MonsterPool (bool bSave):base(bSave)
	{
	
	}
	
	/// <summary>
	/// Returns the live list, not a copy, so callers that add or remove items change the pool
	/// directly, and f_GetAllSort reorders this same list.
	/// </summary>
	public List<MonsterPoolDT> f_GetAll ()
	
	{
		return m_List;
	}
	
	public int f_GetNum ()
	
	{
		return m_List.Count;
	}
	
	/// <summary>
	/// ccSQLTools reads the monster rows and calls LoadMonsterPool once per row; subclasses can
	/// override this to load a different role type through the same callback.
	/// </summary>
	public virtual void f_Load ()
	{
		ccSQLTools.GetInstance ().f_LoadMonsterHeroPool (EM_ROLE_TYPE.MONSTER, LoadMonsterPool);
	}

	/// <summary>
	/// Row callback that builds one entry from the reader's current row, owned by the current
	/// player, resolves its script records, and appends it; it always returns true.
	/// </summary>
	protected bool LoadMonsterPool (EM_ROLE_TYPE tRoleType, SqliteDataReader sqReader)
	{
		// Columns are looked up by name through GetOrdinal, so the order of columns in the query
		// does not matter, but every named column must be present.
		int iId = sqReader.GetInt32 (sqReader.GetOrdinal ("iId"));
		int iUserId = StaticValue.m_PlayerDT.m_iUserId;
		MonsterPoolDT tMonsterPoolDT = new MonsterPoolDT (iId, iUserId);
		
		tMonsterPoolDT.m_iMonsterScId = sqReader.GetInt32 (sqReader.GetOrdinal ("iMonsterScId"));
		tMonsterPoolDT.m_iNpcIndexId = sqReader.GetInt32 (sqReader.GetOrdinal ("iNpcIndexId"));
		tMonsterPoolDT.m_iBuildId = sqReader.GetInt32 (sqReader.GetOrdinal ("iBuildId"));
		tMonsterPoolDT.m_iExp = sqReader.GetInt32 (sqReader.GetOrdinal ("iExp"));
		tMonsterPoolDT.m_iHp = sqReader.GetInt32 (sqReader.GetOrdinal ("iHp"));
		tMonsterPoolDT.m_iMagic1 = sqReader.GetInt32 (sqReader.GetOrdinal ("iMagic1"));
		tMonsterPoolDT.m_iMagic2 = sqReader.GetInt32 (sqReader.GetOrdinal ("iMagic2"));
		tMonsterPoolDT.m_iMagic3 = sqReader.GetInt32 (sqReader.GetOrdinal ("iMagic3"));
		tMonsterPoolDT.m_iMagic4 = sqReader.GetInt32 (sqReader.GetOrdinal ("iMagic4"));
		
		// m_GameNpcDT must be resolved before RoleTools.f_CreateMagicData and f_FullHP run at the
		// end of this method.
		tMonsterPoolDT.m_GameNpcDT = glo_Main.GetInstance ().m_SC_Pool.m_NpcSC.f_Get (tMonsterPoolDT.m_iMonsterScId);
		// A stored index id of zero or below is treated as absent and is derived from the script
		// id instead. For example, a row with iNpcIndexId 0 and iMonsterScId 1203 gets whatever
		// index id RoleTools maps 1203 to.
		if (tMonsterPoolDT.m_iNpcIndexId <= 0) {
			int iNpcIndexId = RoleTools.f_GetNpcSCId2NpcIndexId (tMonsterPoolDT.m_iMonsterScId);
			tMonsterPoolDT.m_iNpcIndexId = iNpcIndexId;
		}
		tMonsterPoolDT.m_NpcIndexDT = glo_Main.GetInstance ().m_SC_Pool.m_NpcIndexSC.f_Get (tMonsterPoolDT.m_iNpcIndexId);
		// Reports a row whose index id has no index script record, with both the row id and the
		// script id in the message.
		if (tMonsterPoolDT.m_NpcIndexDT == null) {
			MessageBox.ASSERT ("无法查找Npc角色对应的主索引脚本 iId:" + iId + " - " +
				"m_iMonsterScId " + tMonsterPoolDT.m_iMonsterScId);
		}
		// Every role loaded here starts with the DEFEND AI type, whatever it had when saved.
		tMonsterPoolDT.m_Role_Type = tRoleType;
		tMonsterPoolDT.m_AI_Type = EM_AI_TYPE.DEFEND;
		
		// Only hero rows carry the extend, equipment and position columns; for monster rows
		// m_HeroExtendDataDT keeps the values MonsterPoolDT starts with.
		if (tRoleType == EM_ROLE_TYPE.HERO)

		{
			tMonsterPoolDT.m_HeroExtendDataDT.m_iHP = sqReader.GetInt32 (sqReader.GetOrdinal ("iExtendHP"));
			tMonsterPoolDT.m_HeroExtendDataDT.m_iFP = sqReader.GetInt32 (sqReader.GetOrdinal ("iExtendFP"));
			tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId = sqReader.GetInt32 (sqReader.GetOrdinal ("iEquipmentId"));
			tMonsterPoolDT.m_HeroExtendDataDT.m_iIsSet = sqReader.GetInt32 (sqReader.GetOrdinal ("iIsSet"));
			tMonsterPoolDT.m_HeroExtendDataDT.m_iX = sqReader.GetInt32 (sqReader.GetOrdinal ("iX"));
			tMonsterPoolDT.m_HeroExtendDataDT.m_iY = sqReader.GetInt32 (sqReader.GetOrdinal ("iY"));
			tMonsterPoolDT.m_HeroExtendDataDT.m_iZ = sqReader.GetInt32 (sqReader.GetOrdinal ("iZ"));
		}
		// This lookup runs for both role types, so for monsters it uses the equipment id
		// MonsterPoolDT starts with.
		tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT = glo_Main.GetInstance ().m_SC_Pool.m_GoodsSC.f_Get (tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId);
		
		// Magic data and full HP are built only after the script records are set, and the parent
		// pointer is set once the entry is in the list.
		RoleTools.f_CreateMagicData (tMonsterPoolDT);
		RoleTools.f_FullHP (tMonsterPoolDT);
		m_List.Add (tMonsterPoolDT);
		tMonsterPoolDT.m_hParentMonsterPool = this;
		return true;
	}
     
    /// <summary>
    /// Builds an entry from a server sNpc record and appends it to the list; no database write
    /// happens here. The index id is always derived from the template id, and the new entry is
    /// returned.
    /// </summary>
    public MonsterPoolDT f_Save(sNpc m_npc)
    {
        int iId = m_npc.m_id;
        int iUserId = m_npc.m_owner_id;
        MonsterPoolDT tMonsterPoolDT = new MonsterPoolDT(iId, iUserId);

        tMonsterPoolDT.m_iMonsterScId = m_npc.m_template_id;
        int iNpcIndexId = RoleTools.f_GetNpcSCId2NpcIndexId(m_npc.m_template_id);
        tMonsterPoolDT.m_iNpcIndexId = iNpcIndexId;
        tMonsterPoolDT.m_iBuildId = m_npc.m_owner_build_id;
        tMonsterPoolDT.m_iExp = m_npc.m_exp; //(一旦脚本惊醒修改，这里就不能变)//iExp经验值在灵魂塔里面会作为记录层的标志值
        tMonsterPoolDT.m_iHp = tMonsterPoolDT.m_iHp;
        tMonsterPoolDT.m_iMagic1 = m_npc.m_Skill_1; 
        tMonsterPoolDT.m_iMagic2 = m_npc.m_Skill_2;
        tMonsterPoolDT.m_iMagic3 = m_npc.m_Skill_3;
        tMonsterPoolDT.m_iMagic4 = m_npc.m_Skill_4;

        // Unlike LoadMonsterPool, a missing index record here is only reported; there is no
        // fallback lookup.
        tMonsterPoolDT.m_GameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(tMonsterPoolDT.m_iMonsterScId);
        tMonsterPoolDT.m_NpcIndexDT = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(tMonsterPoolDT.m_iNpcIndexId);
        if (tMonsterPoolDT.m_NpcIndexDT == null)
        {
            MessageBox.ASSERT("无法查找Npc角色对应的主索引脚本 iId:" + iId + " - " + "m_iMonsterScId " + tMonsterPoolDT.m_iMonsterScId);
        }

        // The type defaults to MONSTER: m_type 1 gives a monster, 2 gives a hero, and any other
        // value is reported and kept as a monster.
        EM_ROLE_TYPE type = EM_ROLE_TYPE.MONSTER;
        if (m_npc.m_type == 1)
            type = EM_ROLE_TYPE.MONSTER;
        else if (m_npc.m_type == 2)
            type = EM_ROLE_TYPE.HERO;
        else MessageBox.ASSERT("保存从服务器下来的NPC数据时，NPC类型错误 " + iId + " >> " + m_npc.m_type);

        tMonsterPoolDT.m_Role_Type = type;
        tMonsterPoolDT.m_AI_Type = EM_AI_TYPE.DEFEND;

        // Heroes take their extra HP and attack values from the server, get their set flag and
        // position zeroed, and have their equipment resolved from the key id. Monsters skip all of
        // this.
        if (type == EM_ROLE_TYPE.HERO)
        {
            tMonsterPoolDT.m_HeroExtendDataDT.m_iHP = m_npc.m_add_hp;// iExtendHP
            tMonsterPoolDT.m_HeroExtendDataDT.m_iFP = m_npc.m_add_attack_num;// iExtendFP
            tMonsterPoolDT.m_HeroExtendDataDT.m_iIsSet = 0;//iIsSet
            tMonsterPoolDT.m_HeroExtendDataDT.m_iX = 0;// iX
            tMonsterPoolDT.m_HeroExtendDataDT.m_iY = 0;//iY
            tMonsterPoolDT.m_HeroExtendDataDT.m_iZ = 0;//iZ
            tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId = m_npc.m_equip_id;//iEquipmentKeyId

            UpdateEquipment(ref tMonsterPoolDT);
        }

        RoleTools.f_CreateMagicData(tMonsterPoolDT);
        RoleTools.f_FullHP(tMonsterPoolDT);
        m_List.Add(tMonsterPoolDT);
        tMonsterPoolDT.m_hParentMonsterPool = this;
        return tMonsterPoolDT;
    }


    
    /// <summary>
    /// Removes every entry whose owner is not the current player. After each removal the index is
    /// set to -1 so the loop starts again from the front. For example, [own, other, own, other]
    /// removes index 1, restarts, removes the new index 2, and ends with the two own entries.
    /// </summary>
    public void f_ClearCatchMonster()
    {
        for(int i = 0; i < m_List.Count; i ++)
        {
            if (m_List[i].m_iUserId != StaticValue.m_PlayerDT.m_iUserId)
            {
                m_List.RemoveAt(i);
                i = -1;//重头再来
            }
        }
    }
    /// <summary>
    /// Finds the entry with the sNpc id, stores the server's equipment key id, and resolves the
    /// equipment again. It returns that entry, or null when no id matches.
    /// </summary>
    public MonsterPoolDT f_UpdateEquipment(sNpc m_npc)
    {
        MonsterPoolDT tPoolDT = null;
        int iId = m_npc.m_id;
        int iUserId = m_npc.m_owner_id;
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iId)
            {
                tPoolDT = m_List[i];
                tPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId = m_npc.m_equip_id;
                UpdateEquipment(ref tPoolDT);
                m_List[i] = tPoolDT;
                return tPoolDT;
            }
        }
        return tPoolDT;
    }
    /// <summary>
    /// A key id above zero is passed with the role id to GoodsPool.f_SetUse, whose return value
    /// becomes the equipment script id used for the goods lookup. Zero or below clears all three
    /// equipment fields, so no earlier goods record stays attached.
    /// </summary>
    private void UpdateEquipment(ref MonsterPoolDT tMonsterPoolDT)
    {
        if (tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId > 0)
        {
            tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId = StaticValue.m_GoodsPool.f_SetUse(
                tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId, tMonsterPoolDT.m_iId);
            tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT = glo_Main.GetInstance().m_SC_Pool
                .m_GoodsSC.f_Get(tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId);
        }
        else
        {
            tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId = 0;
            tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId = 0;
            tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT = null;
        }
    }


    /// <summary>
    /// Refreshes the script id, the derived index id, the building and the experience from the
    /// server record and looks the script records up again. HP, role type and equipment are left as
    /// they were. It returns null when no entry has the id.
    /// </summary>
    public MonsterPoolDT f_UpdateMonsterInfor(sNpc m_npc)
    {
        MonsterPoolDT tPoolDT = null;
        int iId = m_npc.m_id;
        int iUserId = m_npc.m_owner_id;
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iId)
            {
                tPoolDT = m_List[i];

                tPoolDT.m_iMonsterScId = m_npc.m_template_id;
                int iNpcIndexId = RoleTools.f_GetNpcSCId2NpcIndexId(m_npc.m_template_id);
                tPoolDT.m_iNpcIndexId = iNpcIndexId;
                tPoolDT.m_iBuildId = m_npc.m_owner_build_id;
                tPoolDT.m_iExp = m_npc.m_exp;
                tPoolDT.m_iHp = tPoolDT.m_iHp;

                tPoolDT.m_GameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(tPoolDT.m_iMonsterScId);
                tPoolDT.m_NpcIndexDT = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(tPoolDT.m_iNpcIndexId);


                m_List[i] = tPoolDT;
                return tPoolDT;
            }
        }
        return tPoolDT;
    }

    /// <summary>
    /// Appends without checking whether the id is already present, then points the entry back at
    /// this pool.
    /// </summary>
    public void f_Add(MonsterPoolDT tMonsterPoolDT)
	{
		tMonsterPoolDT.m_hParentMonsterPool = this;
		m_List.Add (tMonsterPoolDT);
	}
	
	/// <summary>
	/// Ids of zero or below return null without searching; otherwise it returns the first entry
	/// with that m_iId, or null.
	/// </summary>
	public MonsterPoolDT f_GetMonster (int iId)
	{
		if (iId <= 0) {
            return null;
		}
		
		MonsterPoolDT tMonsterPoolDT = m_List.Find (p => p.m_iId == iId);
		return tMonsterPoolDT;
	}
	
	// 通过Npc唯一索引Id找到Npc，可能会有多个Npc的脚本Id不同，但主索引Id相同
	public List<MonsterPoolDT> f_GetMonsterByIndexId (
		int iId)
	{
		if (iId <= 0) {
            return null;
		}
		
		// Matches on the script record's iTeamID, not on m_iNpcIndexId, so every entry needs a
		// non-null m_GameNpcDT. An empty result is returned as null, so callers must check for
		// null rather than Count.
		List<MonsterPoolDT> aDataw = m_List.FindAll (
		p => p.m_GameNpcDT.iTeamID == iId);
		if (aDataw.Count == 0) {
            return null;
		}
		
		return aDataw;
	}
	// 获得某一个建筑之内的NPC
	public List<MonsterPoolDT> f_GetBuildHaveMonster (int iBuildId)
	{
		// A new list is returned each call, but the entries in it are the pool's own objects.
		List<MonsterPoolDT> aData = new List<MonsterPoolDT> ();
		
		// 有一个问题，这个index不能保证一直正确，因为中途有拉出去的
		int index = 0;
		// m_iIndex is rewritten on each matched entry with its position in the returned list (0,
		// 1, 2 in pool order). f_GetUserHaveMonster writes the same field, so the most recent
		// query wins.
		for (int i = 0; i < m_List.Count; i++) {
			MonsterPoolDT tMonsterPoolDT = m_List [i];
			
			if (iBuildId == tMonsterPoolDT.m_iBuildId) {
				tMonsterPoolDT.m_iIndex = index++;
				aData.Add (tMonsterPoolDT);
			}
		}
		
		return aData;
	}
	
	/// <summary>
	/// Same filtering and m_iIndex numbering as f_GetBuildHaveMonster, but by owner id.
	/// </summary>
	public List<MonsterPoolDT> f_GetUserHaveMonster (int iUserId)
	{
		List<MonsterPoolDT> aData = new List<MonsterPoolDT> ();
		
		int index = 0;
		for (int i = 0; i < m_List.Count; i++) {
			MonsterPoolDT tMonsterPoolDT = m_List [i];
			if (iUserId == tMonsterPoolDT.m_iUserId) {
				tMonsterPoolDT.m_iIndex = index++;
				aData.Add (tMonsterPoolDT);
			}
		}
		
		return aData;
	}
	
	/// <summary>
	/// Returns true when the list already holds an entry with the same m_iId and false otherwise.
	/// f_SaveMonsterInfor and f_UseGoodExp call this, and f_SaveMonsterInfor uses the result to
	/// decide whether to append.
	/// </summary>
	private bool UpdateMonsterInfor (MonsterPoolDT tMonsterPoolDT)
	{
		MonsterPoolDT tMonsterPoolDTSave = m_List.Find (p => p.m_iId == tMonsterPoolDT.m_iId);
		if (tMonsterPoolDTSave != null) {
			tMonsterPoolDTSave = tMonsterPoolDT;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Appends the entry when its id is not yet listed. Then, for the current player's roles while
	/// m_bSave2Db is false, it returns early, so nothing is written and the parent pointer is not
	/// set on that path. Otherwise, when bSave is true, heroes go to f_SaveHeroInfor and all other
	/// types to f_SaveMonsterInfor.
	/// </summary>
	public void f_SaveMonsterInfor (MonsterPoolDT tMonsterPoolDT, bool bSave = true)
	{
		if (!UpdateMonsterInfor (tMonsterPoolDT)) {
			m_List.Add (tMonsterPoolDT);
		}
		
        if(!m_bSave2Db && tMonsterPoolDT.m_iUserId == StaticValue.m_PlayerDT.m_iUserId)
        {
			// 第一次启动游戏的时候会进入到这段代码
			// 服务器上的普通怪物不会进到这里
		    return;
		}

		if (bSave) {
			if (tMonsterPoolDT.m_Role_Type == EM_ROLE_TYPE.HERO) {
				ccSQLTools.GetInstance ().f_SaveHeroInfor (tMonsterPoolDT);
			} else {
				ccSQLTools.GetInstance ().f_SaveMonsterInfor (tMonsterPoolDT);
			}
		}

        tMonsterPoolDT.m_hParentMonsterPool = this;
    }
	
	/// <summary>
	/// Replaces the entry with the same m_iId in place, keeping its position, or appends when none
	/// matches.
	/// </summary>
	private void SaveMonsterInfor2List (MonsterPoolDT tMonsterPoolDT)
	{
		for (int i = 0; i < m_List.Count; i++) {
			MonsterPoolDT tMonsterPoolDTTest = m_List [i];
			if (tMonsterPoolDTTest.m_iId == tMonsterPoolDT.m_iId) {
				m_List [i] = tMonsterPoolDT;
				return;
			}
		}
		
		m_List.Add (tMonsterPoolDT);
	}

	/// <summary>
	/// Creates the starting role for a building from an index script: the NPC script is the index
	/// record's StartLvIndex, the owner is the current player, experience is 0 and HP is the
	/// script's HP. An id of 0 asks StaticValue.m_MonsterPool for a new one. The index id must
	/// resolve, since StartLvIndex is read without a null check.
	/// </summary>
	public MonsterPoolDT f_CreateBuildFirstMonsterData (int iNpcIndexScId,
                                                        int iBuildKeyId,
                                                        int iId = 0)
	{
		if (iId == 0) {
			iId = StaticValue.m_MonsterPool.f_CreateNewMonsterId ();
		}

        NpcIndexDT tNpcIndexDT = glo_Main.GetInstance ().m_SC_Pool.m_NpcIndexSC.f_Get (iNpcIndexScId);
		GameNpcDT tGameNpcDT = glo_Main.GetInstance ().m_SC_Pool.m_NpcSC.f_Get (tNpcIndexDT.StartLvIndex);
		MonsterPoolDT tMonsterPoolDT = new MonsterPoolDT (iId,StaticValue.m_PlayerDT.m_iUserId);
		tMonsterPoolDT.m_iBuildId = iBuildKeyId;
		tMonsterPoolDT.m_iExp = 0;
		tMonsterPoolDT.m_iHp =  tGameNpcDT.HP; //摊位上的角色初生血量恒定
		tMonsterPoolDT.m_iMonsterScId = tNpcIndexDT.StartLvIndex; //修改为根据主索引获得角色
		tMonsterPoolDT.m_iNpcIndexId = iNpcIndexScId;
		tMonsterPoolDT.m_NpcIndexDT = tNpcIndexDT;
		tMonsterPoolDT.m_GameNpcDT = tGameNpcDT;
		tMonsterPoolDT.m_Role_Type = EM_ROLE_TYPE.MONSTER;

        // Drops any equipment the new record starts with, so a building role always begins
        // unequipped. The AI type is not set on this path.
        if(tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT != null)
            tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT = null;
        if(tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId != 0)
            tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId = 0;

        RoleTools.f_CreateMagicData (tMonsterPoolDT);
		// Always saved with bSave true; f_SaveMonsterInfor still skips the write for the player's
		// own roles while m_bSave2Db is false.
		f_SaveMonsterInfor (tMonsterPoolDT, true);

        return tMonsterPoolDT;
	}


	/// <summary>
	/// Creates an unowned role with user id 0, no building and no index record from a script id,
	/// saves it, and spawns it with Pos as both positions. It returns null after a debug message
	/// when the script id does not resolve.
	/// </summary>
	public MonsterPoolDT f_CreateNpcRole (
	                                      int iNpcKeyId,
										  Vector3 Pos,
	                                      int iNpcScId,
	                                      EM_AI_TYPE tAIType,
	                                      bool bSave = true, 
        int iRandPathId = 0,
         int iHaveLive = -99,
		EM_ROLE_TYPE tEM_ROLE_TYPE = EM_ROLE_TYPE.MONSTER)
	{
		GameNpcDT tGameNpcDT = glo_Main.GetInstance ().m_SC_Pool.m_NpcSC.f_Get (iNpcScId);
		if (tGameNpcDT == null) {
			MessageBox.DEBUG ("f_CreateNpcRole 无法获得角色的脚本 " + iNpcScId );

			return null;
		}

		MonsterPoolDT tMonsterPoolDT = new MonsterPoolDT (iNpcKeyId, 0);
		tMonsterPoolDT.m_iBuildId = 0; 
		tMonsterPoolDT.m_iExp = 0;
		tMonsterPoolDT.m_iHp = tGameNpcDT.HP;
		tMonsterPoolDT.m_iMonsterScId = iNpcScId; 
		tMonsterPoolDT.m_iNpcIndexId = 0;
		tMonsterPoolDT.m_NpcIndexDT = null;
		tMonsterPoolDT.m_GameNpcDT = tGameNpcDT;
		tMonsterPoolDT.m_Role_Type = tEM_ROLE_TYPE;
		tMonsterPoolDT.m_AI_Type = tAIType;
        tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT = null;
        tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId = 0;

        RoleTools.f_CreateMagicData(tMonsterPoolDT);
        // The entry is in the list before RoleTools.f_CreateRole runs for it.
        f_SaveMonsterInfor (tMonsterPoolDT, bSave);
		RoleTools.f_CreateRole (Pos, Pos, 
			true, tMonsterPoolDT, null, iRandPathId, iHaveLive);
        return tMonsterPoolDT;

    }
	/// <summary>
	/// Builds and saves the data only; no scene object is created, and by default (bSave false)
	/// nothing is written. A key id below 1 gets a new one. Role type and AI type are not set here,
	/// and the script id must resolve because HP is read from it.
	/// </summary>
	public MonsterPoolDT f_CreateMonster (int iBuildKeyId,
	                                      int iNpcIndexScId,
	                                      int iNpcSCId,
	                                      int iUserID,
	                                      int iNpcKeyId = 0,
	                                      bool bSave = false)
	{
		if (iNpcKeyId < 1)
		{
			iNpcKeyId = f_CreateNewMonsterId ();
		}
		
		NpcIndexDT tNpcIndexDT = glo_Main.GetInstance ().m_SC_Pool.m_NpcIndexSC.f_Get (iNpcIndexScId);
		GameNpcDT tGameNpcDT = glo_Main.GetInstance ().m_SC_Pool.m_NpcSC.f_Get (iNpcSCId);

		MonsterPoolDT tMonsterPoolDT = new MonsterPoolDT (iNpcKeyId, iUserID);
		tMonsterPoolDT.m_iBuildId = iBuildKeyId; 
		tMonsterPoolDT.m_iExp = 0;
		tMonsterPoolDT.m_iHp =  tGameNpcDT.HP; //摊位上的角色初生血量恒定
		tMonsterPoolDT.m_iMonsterScId = iNpcSCId; 
		tMonsterPoolDT.m_iNpcIndexId = iNpcIndexScId;
		tMonsterPoolDT.m_NpcIndexDT = tNpcIndexDT;
		tMonsterPoolDT.m_GameNpcDT = tGameNpcDT;
        tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT = null;
        tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId = 0;

        RoleTools.f_CreateMagicData (tMonsterPoolDT);
		f_SaveMonsterInfor (tMonsterPoolDT, bSave);
		
		return tMonsterPoolDT;
	}

    /// <summary>
    /// Uses a fresh key id, creates and spawns through f_CreateNpcRole as a MONSTER, and then
    /// assigns the owner. The save inside f_CreateNpcRole therefore runs while the owner is still
    /// 0. An unresolvable iNpcSCId makes f_CreateNpcRole return null before f_ChangeUserId is
    /// called on it.
    /// </summary>
    public MonsterPoolDT f_CreateRole (int iBuildKeyId,
                                       Vector3 Pos,
                                      int iNpcIndexScId,
                                      int iNpcSCId,
                                      int iUserID,
                                      EM_AI_TYPE tAIType,
                                      bool bSave = true,
        int iRandPathId = 0,
          int iHaveLive = -99)
    {
        int iNpcKeyId = ccMath.f_CreateKeyId();

        MonsterPoolDT tMonsterPoolDT = f_CreateNpcRole(iNpcKeyId, Pos, iNpcSCId, tAIType, bSave, iRandPathId, iHaveLive, EM_ROLE_TYPE.MONSTER);
        tMonsterPoolDT.f_ChangeUserId(iUserID);
        return tMonsterPoolDT;
    }
    
    /// <summary>
    /// Uniqueness of the id depends entirely on ccMath.f_CreateKeyId.
    /// </summary>
    public int f_CreateNewMonsterId()
    {
          return  ccMath.f_CreateKeyId();
    }

    /// <summary>
    /// Consumes iNum of goods iGoodId and adds its experience effect. It returns false when the
    /// target is null or the goods cannot be consumed.
    /// </summary>
    public bool f_UseGoodExp (ref MonsterPoolDT tMonsterPoolDT, int iGoodId, int iNum)
	{
		if (tMonsterPoolDT == null) {
			MessageBox.DEBUG ("使用灵魂石升级时，目标建筑信息丢失 f_UseStoneExp");
			return false;
		}
		
		if (StaticValue.m_GoodsPool.f_EatGoods (iGoodId, iNum)) {
			GoodDT tGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(iGoodId);
			// The parsed UseEffect is cached on the shared goods script record, so later uses skip
			// the parse.
			if (tGoodDT.m_Attribute == null) {
				tGoodDT.m_Attribute = FormatAttribute.f_Format (tGoodDT.UseEffect);
			}

			FormatAttribute.f_DispItemData (ref tMonsterPoolDT.m_iExp,
				tMonsterPoolDT.m_GameNpcDT.iUpLvExp,
			    tGoodDT.m_Attribute.fNpcExp);

			// 满经验后升级Npc
			if (tMonsterPoolDT.m_iExp >= tMonsterPoolDT.m_GameNpcDT.iUpLvExp) {
				tMonsterPoolDT.m_iExp = tMonsterPoolDT.m_GameNpcDT.iUpLvExp;
				f_LevelUp(ref tMonsterPoolDT);
			}

			// The database write here depends only on m_bSave2Db, not on who owns the role.
			if (m_bSave2Db) {
				if (tMonsterPoolDT.m_Role_Type == EM_ROLE_TYPE.HERO) {
					ccSQLTools.GetInstance ().f_SaveHeroInfor (tMonsterPoolDT);
				} else {
					ccSQLTools.GetInstance ().f_SaveMonsterInfor (tMonsterPoolDT);
				}
			}
			
			UpdateMonsterInfor (tMonsterPoolDT);
			return true;
		}
		
		return false;
	}
	/// <summary>
	/// Moves the role to the script named by iUpLvID, resetting experience and replacing the script
	/// record, script id and HP. A negative next id or a missing record returns false and changes
	/// nothing. The index id is not touched.
	/// </summary>
	private bool f_LevelUp (ref MonsterPoolDT tMonsterPoolDT)
	{

		if (tMonsterPoolDT.m_iExp >= tMonsterPoolDT.m_GameNpcDT.iUpLvExp) {
			// 满经验后升级Npc
			int iNextNpcId = tMonsterPoolDT.m_GameNpcDT.iUpLvID;
			if (iNextNpcId < 0) {
				return false;
			}
			
			GameNpcDT tGameNpcDT = glo_Main.GetInstance ().m_SC_Pool.m_NpcSC.f_Get (iNextNpcId);
			if (tGameNpcDT == null) {
				return false;
			}
			
			tMonsterPoolDT.m_iExp = 0;
			tMonsterPoolDT.m_GameNpcDT = tGameNpcDT;
			tMonsterPoolDT.m_iMonsterScId = tGameNpcDT.Id;
			tMonsterPoolDT.m_iHp = tGameNpcDT.HP;

			return true;
		}		
		return false;
	}
	
	/// <summary>
	/// Destroys each entry's RoleControl where one exists, then empties the list and sets it to
	/// null. Every later call that reads m_List will throw, so this must be the pool's last use.
	/// </summary>
	public void f_Destory ()
	{ 
		for (int i = 0; i < m_List.Count; i++) {
			RoleControl tRoleControl = RoleTools.f_GetRoleControl (m_List [i]);
			if (tRoleControl != null) {
				tRoleControl.f_Destory ();
			}
			m_List [i] = null;
		}
		m_List.Clear ();
		
		m_List = null;
	}

	/// <summary>
	/// Resets buffs on every entry and empties the list without destroying any scene objects. Each
	/// entry needs a non-null m_RoleBuff.
	/// </summary>
	public void f_Reset ()
	{ 
		for (int i = 0; i < m_List.Count; i++) {
			m_List [i].m_RoleBuff.f_Reset();
		}
		m_List.Clear ();
	}
	
	/// <summary>
	/// Same teardown as f_Destory, but the emptied list stays usable afterwards.
	/// </summary>
	public void f_Clear ()
	{ 
		for (int i = 0; i < m_List.Count; i++) {
			RoleControl tRoleControl = RoleTools.f_GetRoleControl (m_List [i]);
			if (tRoleControl != null) {
				tRoleControl.f_Destory ();
			}
			m_List [i] = null;
		}
		m_List.Clear ();
	}


	/// <summary>
	/// Calls f_ShowRole(false) on every role, so each entry must have a RoleControl at this point.
	/// </summary>
	public void f_Show ()
	{
		foreach (MonsterPoolDT tMonsterPoolDT in m_List) {
			RoleControl tRoleControl = RoleTools.f_GetRoleControl (tMonsterPoolDT);
			tRoleControl.f_ShowRole (false);
		}
	}
	/// <summary>
	/// Turns every entry into an attacking MONSTER and spawns it at the map's start position. Buffs
	/// are reset and magic cooldowns filled only after creation, because the cooldown call needs
	/// the new RoleControl.
	/// </summary>
	public virtual void f_Birth ()
	{
		foreach (MonsterPoolDT tMonsterPoolDT in m_List) {
			tMonsterPoolDT.m_AI_Type = EM_AI_TYPE.ATTACK;
			tMonsterPoolDT.m_Role_Type = EM_ROLE_TYPE.MONSTER;
            GameObject oRole = RoleTools.f_CreateRole (StaticValue.m_CurMapMain.f_GetStartPos (),
                StaticValue.m_CurMapMain.f_GetStartPos (),
                false, tMonsterPoolDT, null);
            tMonsterPoolDT.m_RoleBuff.f_Reset();
			tMonsterPoolDT.m_RoleMagic.f_ResetAllMagicCDTimeFull (RoleTools.f_GetRoleControl(tMonsterPoolDT));
		}
	}

	/// <summary>
	/// Same spawning as f_Birth, but it passes the script's PileQuantity minus one to f_CreateRole.
	/// It also calls f_SleepShow with a running index (0, 1, 2 in list order), so every entry must
	/// get a RoleControl.
	/// </summary>
	public void f_DoSleepBirth ()
	{
		// 先把准备就绪
		int randInt = 1;
        int iShowIndex = 0;
		foreach (MonsterPoolDT tMonsterPoolDT in m_List) {
			tMonsterPoolDT.m_AI_Type = EM_AI_TYPE.ATTACK;
			tMonsterPoolDT.m_Role_Type = EM_ROLE_TYPE.MONSTER;
            GameObject oRole = RoleTools.f_CreateRole (StaticValue.m_CurMapMain.f_GetStartPos (),
                StaticValue.m_CurMapMain.f_GetStartPos (),
                false, tMonsterPoolDT, null, 0, tMonsterPoolDT.m_GameNpcDT.PileQuantity - 1); //当堆积数量大于1的时候,Npc需要带着1;
            RoleTools.f_GetRoleControl(tMonsterPoolDT).f_SleepShow(iShowIndex);
            iShowIndex++;

            tMonsterPoolDT.m_RoleBuff.f_Reset();
			tMonsterPoolDT.m_RoleMagic.f_ResetAllMagicCDTimeFull (RoleTools.f_GetRoleControl(tMonsterPoolDT));
		
            
            randInt++;

        }
	}

	/// <summary>
	/// Coroutine that iterates over a snapshot copy, so removals during the waits do not break the
	/// enumeration. Entries removed from the live list in the meantime are skipped. Three entries
	/// spawn after about 2, 4 and 6 seconds.
	/// </summary>
	public IEnumerator f_SleepBirth ()
	{
		foreach (MonsterPoolDT tMonsterPoolDT in new List<MonsterPoolDT> (m_List)) {
			yield return new WaitForSeconds (2);
			if (!m_List.Contains (tMonsterPoolDT)) {
				continue;
			}
			tMonsterPoolDT.m_AI_Type = EM_AI_TYPE.ATTACK;
			tMonsterPoolDT.m_Role_Type = EM_ROLE_TYPE.MONSTER;
            GameObject oRole = RoleTools.f_CreateRole(StaticValue.m_CurMapMain.f_GetStartPos(), StaticValue.m_CurMapMain.f_GetStartPos(), false, tMonsterPoolDT, null);
		}
		yield return 0;
	}

	/// <summary>
	/// Returns the nearest role within the source's view range, or null. It skips the source
	/// itself, owners of -99, destroyed or dying roles, roles without a scene object, invincible
	/// roles, roles on the source's black list, and roles that are hidden or have no RoleControl.
	/// Owner side is not compared here.
	/// </summary>
	public MonsterPoolDT f_GetNearRole (MonsterPoolDT oMonsterPoolDT)
	{
		RoleControl cSrcRoleControl = RoleTools.f_GetRoleControl (oMonsterPoolDT);
		
		MonsterPoolDT tTargetMonsterPoolDT = null;
		// A value of 0 means no candidate yet. The first in-range role sets it, and later roles
		// replace it only when strictly closer, so on a tie the earlier list entry wins.
		float fLastDis = 0.0f;
		foreach (MonsterPoolDT tMonsterPoolDT in m_List) {
			if (tMonsterPoolDT.m_iId == oMonsterPoolDT.m_iId) {
				continue;
			}
			
			// iUserId == -99 怪物，只跟人物玩家战斗
			if (tMonsterPoolDT.m_iUserId == -99) {
				continue;
			}
			
			if (tMonsterPoolDT.m_State == PlayerState.destroy || tMonsterPoolDT.m_State == PlayerState.dieing) {
				continue;
			}

            if (tMonsterPoolDT.m_RoleObj == null)
                continue;

			if (tMonsterPoolDT.m_HeroExtendDataDT.m_bInvincible) {
                continue;	// 将无敌的角色从列表里面排除
			}

			if (cSrcRoleControl.f_CheckIsInBlack (tMonsterPoolDT.m_iId)) {
				continue;
			}
            RoleControl tRoleControl = RoleTools.f_GetRoleControl(tMonsterPoolDT);
            if (tRoleControl == null || tRoleControl.f_IsShowRole() == false)
                continue;

            float fNewDis = Vector3.Distance (tMonsterPoolDT.m_RoleObj.transform.position,
				oMonsterPoolDT.m_RoleObj.transform.position);
			// The candidate must be strictly closer than RolePropertyTools.f_GetView for the
			// source role.
			if (fNewDis < RolePropertyTools.f_GetView (oMonsterPoolDT)) {
				if (fLastDis == 0) {
					fLastDis = fNewDis;
					tTargetMonsterPoolDT = tMonsterPoolDT;
				} else {
					// 从列表之中搜索最小的
					if (fNewDis < fLastDis) {
						fLastDis = fNewDis;
						tTargetMonsterPoolDT = tMonsterPoolDT;
					} 
				}
			}
		}
		
		return tTargetMonsterPoolDT;
	}

	/// <summary>
	/// Appends matches to the caller's aData without clearing it first. bUserIdEqual true keeps
	/// only iUserId's roles, and false keeps everyone else's. Owners of -99, the ignored id,
	/// destroyed, hidden or objectless roles are always skipped.
	/// </summary>
	public void f_GetRangRoleForUserId (Vector3 Pos,
	                                    int iUserId,
	                                    float fRang,
	                                    ref List<MonsterPoolDT> aData,
	                                    bool bUserIdEqual,
                                        bool bGetDie = false,
        int iIgnoredNpcId = -99)
	{
		foreach (MonsterPoolDT tMonsterPoolDT in m_List) {
			if (bUserIdEqual) {
				if (tMonsterPoolDT.m_iUserId != iUserId) {
					continue;
				}
			} else {
				if (tMonsterPoolDT.m_iUserId == iUserId) {
					continue;
				}
			}

			// iUserId == -99 怪物，只跟人物玩家战斗
			if (tMonsterPoolDT.m_iUserId == -99) {
				continue;
			}

            if (tMonsterPoolDT.m_iId == iIgnoredNpcId)
                continue;

			if (tMonsterPoolDT.m_RoleObj == null || tMonsterPoolDT.m_State == PlayerState.destroy) {
				continue;
			}

            RoleControl tRoleControl = RoleTools.f_GetRoleControl(tMonsterPoolDT);
            if (tRoleControl == null || tRoleControl.f_IsShowRole() == false)
                continue;

            // bGetDie true keeps only dying roles; false keeps every state except dying. Destroyed
            // roles were already skipped above.
            if(bGetDie)
            {
                if (tMonsterPoolDT.m_State != PlayerState.dieing)
                {
                    continue;
                }
            }
            else
            {
                if (tMonsterPoolDT.m_State == PlayerState.dieing)
                {
                    continue;
                }
            }
           
            // Distance must be strictly below fRang, so a role exactly at the edge is left out.
            float fNewDis = Vector3.Distance(tMonsterPoolDT.m_RoleObj.transform.position, Pos);
			if (fNewDis < fRang) {
				aData.Add (tMonsterPoolDT);
			}
		}
	}
	
	
	
	/// <summary>
	/// Sorts the pool's own list in place and returns it, so the new order is seen by every caller
	/// of f_GetAll too. Every entry needs a non-null m_GameNpcDT, and sort types other than 1 to 5
	/// make every comparison return 0.
	/// </summary>
	public List<MonsterPoolDT> f_GetAllSort (int iSorType)
	{
		m_List.Sort (delegate(MonsterPoolDT p, MonsterPoolDT t) {
			if (iSorType == 1) {
				if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV)
				{
					if (p.m_iId < t.m_iId)
					{
						return 1;
					}
					else
					{
						return -1;
					}	
				}
				else if (p.m_GameNpcDT.basicLV > t.m_GameNpcDT.basicLV)
				{
					if (p.m_iId < t.m_iId)
					{
						return 1;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					return 0;
				}
			} else if(iSorType == 2) {
				if (p.m_GameNpcDT.basicLV == t.m_GameNpcDT.basicLV) return t.m_iId.CompareTo(p.m_iId);	// 同等级的英雄按 Id (同英雄列表), 每次排序次序不变
				// For type 2 every branch below returns the same result, so the net order is
				// higher basicLV first, with equal levels by descending m_iId. For example, (level
				// 3, id 5), (level 5, id 2), (level 3, id 9) sort to 5/2, 3/9, 3/5.
				if (p.m_GameNpcDT.iProperty > t.m_GameNpcDT.iProperty) {
					if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
						return 1;
					} else {
						return -1;
					}	
				} else if (p.m_GameNpcDT.iProperty < t.m_GameNpcDT.iProperty) {
					if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
						return 1;
					} else {
						return -1;
					}
				} else {
                    if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
                        return 1;
                    } else {
                        return -1;
                    }
				}
			}else if (iSorType == 3) {
				if (p.m_GameNpcDT.HP > t.m_GameNpcDT.HP) {
					if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
						return 1;
					} else {
						return -1;
					}	
				} else if (p.m_GameNpcDT.HP < t.m_GameNpcDT.HP) {
					if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
						return 1;
					} else {
						return -1;
					}
				} else {
                    if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
                        return 1;
                    } else {
                        return -1;
                    }
				}
			}
			else if (iSorType == 4) {
				if (p.m_GameNpcDT.iFP > t.m_GameNpcDT.iFP) {
					if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
						return 1;
					} else {
						return -1;
					}	
				} else if (p.m_GameNpcDT.iFP < t.m_GameNpcDT.iFP) {
					if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
						return 1;
					} else {
						return -1;
					}
				} else {
                    if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
                        return 1;
                    } else {
                        return -1;
                    }
				}
			}
			else if (iSorType == 5) {
				// Type 5 returns 0 when CarryPoint values are equal, whatever the levels are.
				if (p.m_GameNpcDT.CarryPoint > t.m_GameNpcDT.CarryPoint) {
					if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
						return 1;
					} else {
						return -1;
					}	
				} else if (p.m_GameNpcDT.CarryPoint < t.m_GameNpcDT.CarryPoint) {
					if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV) {
						return 1;
					} else {
						return -1;
					}
				} else {
					return 0;
				}
			}  else {
				return 0;
			}
		});

		return m_List; 
	}
	/// <summary>
	/// Switches the role to the script's AdvancedID without any experience check, resetting
	/// experience and taking the new script's HP. A negative id or a missing record returns false
	/// and changes nothing. Nothing is saved here.
	/// </summary>
	public bool f_RoleAdvanced (MonsterPoolDT tMonsterPoolDT)
	{
		// 满血后升级Npc
		int iNextNpcId = tMonsterPoolDT.m_GameNpcDT.AdvancedID;
		if (iNextNpcId < 0) {
			return false;
		}
		
		GameNpcDT tGameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(iNextNpcId);
		if (tGameNpcDT == null) {
			return false;
		}

		tMonsterPoolDT.m_iExp = 0;
		tMonsterPoolDT.m_GameNpcDT = tGameNpcDT;
        tMonsterPoolDT.m_iMonsterScId = tGameNpcDT.Id;
        tMonsterPoolDT.m_iHp = tGameNpcDT.HP;
		
		return true;
	}
	/// <summary>
	/// Matches on the id of the passed control's data and acts only on the first match. The control
	/// is fetched again from the list entry and destroyed, so that entry must have a RoleControl.
	/// Nothing happens when no id matches.
	/// </summary>
	public virtual void f_Die (RoleControl tRoleControl)
	{
		for (int i = 0; i < m_List.Count; i++) {
			if (m_List [i].m_iId == tRoleControl.f_Get_MonsterPoolDT ().m_iId) {
                tRoleControl = RoleTools.f_GetRoleControl(m_List[i]);    // 外部传入可能有误，从新计算
                tRoleControl.f_Destory ();
				m_List [i] = null;
				m_List.RemoveAt (i);
				return;
			}
		}
	}
	
	// 将角色从角色列表删除
	public void f_DestoryRole (int iNpcId)
	{
		// Only the first entry with the id is removed; an entry without a RoleControl is still
		// removed.
		for (int i = 0; i < m_List.Count; i++) {
			if (m_List [i].m_iId == iNpcId) {
				RoleControl tRoleControl = RoleTools.f_GetRoleControl (m_List [i]);
				if (tRoleControl != null) {
					tRoleControl.f_Destory ();
				}
				m_List [i] = null;
				m_List.RemoveAt (i);
				return;
			}
		}
	}
	
	/// <summary>
	/// Setting enabled to false stops Unity from calling the behaviour's Update methods. The
	/// entries stay in the list and their objects stay in the scene.
	/// </summary>
	public void f_Disable ()
	{
		for (int i = 0; i < m_List.Count; i++) {
			RoleControl tRoleControl = RoleTools.f_GetRoleControl (m_List [i]);
			if (tRoleControl != null) {
				tRoleControl.enabled = false;
			}
		}
	}
	
	// 获得所有有血的NPC，Npc没有消失，有血都返回
	public List<MonsterPoolDT> f_GetLiveMonsterNpc (int iUserId = 0)
	{
		// The default owner 0 is the owner f_CreateNpcRole gives its roles. Whether a role is
		// alive is decided by RoleTools.f_CheckNpcIsDie.
		List<MonsterPoolDT> aData = new List<MonsterPoolDT> ();
		
		foreach (MonsterPoolDT tMonsterPoolDT in m_List) {
			if(tMonsterPoolDT.m_iUserId == iUserId)
			{
				if (RoleTools.f_CheckNpcIsDie (tMonsterPoolDT)) {
				} else {
					aData.Add (tMonsterPoolDT);
				}
			}
		}

		return aData;
	}
	

	
	// 获得还有血的Role数量
	public int f_GetLiveNum (int iUserId)
	{
		// Counts the same roles that f_GetLiveMonsterNpc would return for this owner.
		int iNum = 0;
		
		int iTollRole = m_List.Count;
		foreach (MonsterPoolDT tMonsterPoolDT in m_List) {
			if (tMonsterPoolDT.m_iUserId == iUserId) {
				if (RoleTools.f_CheckNpcIsDie (tMonsterPoolDT)) {
					continue;
				}
				
				iNum++;
			}
		}

		
		return iNum;
	}
	
	// 根据剧情，获得指定的Npc是否死亡了
	public bool f_CheckNpcIsDie (int iNpcId)
	{
		// Matches the script id (m_GameNpcDT.Id), not the entry id. It returns true as soon as any
		// entry with that script is dead, so with two entries of the same script, one dead is
		// enough.
		foreach (MonsterPoolDT tMonsterPoolDT in m_List) {
			if (tMonsterPoolDT.m_GameNpcDT.Id == iNpcId && RoleTools.f_CheckNpcIsDie (tMonsterPoolDT)) {
				return true;
			}
		}

		return false;
	}
	
	public int f_Count ()
	{
		// Same value as f_GetNum.
		return m_List.Count;
	}

	// 适用于特殊的剧情
	public MonsterPoolDT f_GetNearRoleForDis (MonsterPoolDT oMonsterPoolDT, float fDis)
	{
		// Unlike f_GetNearRole, this returns the first role in list order within fDis rather than
		// the nearest. It applies no owner, invincibility, black list or visibility filter, and
		// the source must have a scene object.
		RoleControl cSrcRoleControl = RoleTools.f_GetRoleControl (oMonsterPoolDT);
		
		MonsterPoolDT tTargetMonsterPoolDT = null;
		
		foreach (MonsterPoolDT tMonsterPoolDT in m_List) {
			if (tMonsterPoolDT.m_iId == oMonsterPoolDT.m_iId) {
				continue;
			}
			
			if (tMonsterPoolDT.m_State == PlayerState.destroy || tMonsterPoolDT.m_State == PlayerState.dieing) {
				continue;
			}
			
			if (tMonsterPoolDT.m_RoleObj == null) {
				continue;
			}

			float fNewDis = Vector3.Distance (tMonsterPoolDT.m_RoleObj.transform.position,
				oMonsterPoolDT.m_RoleObj.transform.position);
			if (fNewDis < fDis) {
				return tMonsterPoolDT;
			}
		}
		
		return null;
	}
}
