/// <summary>
/// 战斗物品数据管理
/// </summary>
public class BattleGoodsPool{
    /// <summary>
    /// Battle goods slots, each pairing an index with a goods entry and a countdown in seconds.
    /// Every lookup scans the list for m_iIndex. f_Add never checks for an existing index, so with
    /// duplicate indices f_Get and f_UseGoods only see the first match, while f_UpdateCD resets
    /// every match.
    /// </summary>
    private System.Collections.Generic.List<BattleGoodsPoolDT> m_aData= new System.Collections.Generic.List<BattleGoodsPoolDT>();
    float m_fFpsTime=1;

    public BattleGoodsPool()
    {         

    }

    /// <summary>
    /// A new slot starts with a zero countdown, so f_UseGoods accepts it at once without waiting
    /// for f_Update.
    /// </summary>
    public void f_Add(int iIndex,GoodsPoolDT tGoodsPoolDT)
    {
        BattleGoodsPoolDT tBattleGoodsPoolDT = new BattleGoodsPoolDT();
        tBattleGoodsPoolDT.m_iIndex = iIndex;
        tBattleGoodsPoolDT.fMagicCDTime = 0;
        tBattleGoodsPoolDT.m_GoodsPoolDT = tGoodsPoolDT;
        m_aData.Add(tBattleGoodsPoolDT);
    }

    /// <summary>
    /// Matches on the stored m_iIndex, not on list position, and returns the first hit or null when
    /// no slot carries that index.
    /// </summary>
    public BattleGoodsPoolDT f_Get(int iIndex)
    {
        for (int i = 0; i < m_aData.Count; i++)
        {
            BattleGoodsPoolDT tBattleGoodsPoolDT = m_aData[i];
            if (tBattleGoodsPoolDT.m_iIndex == iIndex)
            {
                return tBattleGoodsPoolDT;
            }
        }
        return null;
    }


    /// <summary>
    /// Returns 1 when the global goods pool reports code 1, and the cooldown starts. Returns 0 when
    /// the pool reports code 2. Returns -1 when the index is absent, the slot is still cooling
    /// down, or the pool reports any other code. tGoodsPoolDT is filled for every attempt on a
    /// ready slot, including attempts that end in -1.
    /// </summary>
    public int f_UseGoods(int iIndex,ref GoodsPoolDT tGoodsPoolDT)
    {
        for (int i = 0; i < m_aData.Count; i++)
        {
            BattleGoodsPoolDT tBattleGoodsPoolDT = m_aData[i];
            if (tBattleGoodsPoolDT.m_iIndex == iIndex)
            {
                // An exact zero test works because f_Update clamps the countdown to 0 when it
                // crosses zero, so a finished cooldown never stays slightly negative.
                if (tBattleGoodsPoolDT.fMagicCDTime == 0)
                {
                    tGoodsPoolDT = tBattleGoodsPoolDT.m_GoodsPoolDT;
                    // Spends one unit on StaticValue.m_CurHitHero, and the returned code picks the
                    // branch below.
                    int iRetValue=StaticValue.m_GoodsPool.f_UseGoods(StaticValue.m_CurHitHero, tBattleGoodsPoolDT.m_GoodsPoolDT, 1);
                    if (iRetValue == 1)
                    {
                        // Restarts the countdown from the item's full CoolDown, for example 5
                        // seconds, which f_Update then reduces each frame.
                        tBattleGoodsPoolDT.fMagicCDTime = tBattleGoodsPoolDT.m_GoodsPoolDT.m_GoodDT.CoolDown;
                        return 1;
                    }
                    else if (iRetValue == 2)
                    {                        
                        // For code 2 the slot is published through
                        // StaticValue.m_BattleGoodsPoolDT, and no cooldown is started.
                        StaticValue.m_BattleGoodsPoolDT = tBattleGoodsPoolDT;
                        RoleControl tRoleControl = RoleTools . f_GetRoleControl(StaticValue.m_CurHitHero);
                        if (tRoleControl != null)
                        {
                            // UseEffect is split on ';' and its second element is taken as the
                            // magic id, so "3;1001" gives 1001. A value with fewer than two parts
                            // throws on aInt[1].
                            int[] aInt = ccMath . f_String2ArrayInt(StaticValue.m_BattleGoodsPoolDT.m_GoodsPoolDT.m_GoodDT.UseEffect, ";"); 
                            MagicDT aMagicDT =glo_Main . GetInstance(). m_SC_Pool.m_MagicSC.f_Get(aInt[1]);
                            if (aMagicDT != null)
                            {
                            }
                        }
                        return 0;
                    }
                }
                return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Restarts the cooldown of every slot with this index without spending any goods.
    /// </summary>
    public void f_UpdateCD(int iIndex)
    {
        for (int i = 0; i < m_aData.Count; i++)
        {
            BattleGoodsPoolDT tBattleGoodsPoolDT = m_aData[i];
            if (tBattleGoodsPoolDT.m_iIndex == iIndex)
            {
                tBattleGoodsPoolDT.fMagicCDTime = tBattleGoodsPoolDT.m_GoodsPoolDT.m_GoodDT.CoolDown;
            }
        }
    }

    public void f_Clear()
    {
        m_aData.Clear();
    }

    /// <summary>
    /// Call once per frame: each positive countdown drops by Time.deltaTime and is clamped at zero.
    /// For example, 0.3 s left with a 0.5 s frame gives -0.2, which becomes 0, and the slot is then
    /// ready for f_UseGoods.
    /// </summary>
    public void f_Update()
    {
        for (int i = 0; i < m_aData.Count; i++)
        {
            if (m_aData[i].fMagicCDTime > 0)
            {
                m_aData[i].fMagicCDTime -= UnityEngine.Time . deltaTime;
                if (m_aData[i].fMagicCDTime < 0)
                {
                    m_aData[i].fMagicCDTime = 0;
                }
            }     
        }
    }

    /// <summary>
    /// Broadcasts UPDATEGOODSCD carrying the slot index in iRoleId, the goods Id in fData1 and the
    /// remaining fraction of the cooldown in fData2. For example, 2.5 s left of a 10 s CoolDown
    /// gives 0.25.
    /// </summary>
    void UpdateGoodsTime(BattleGoodsPoolDT tBattleGoodsPoolDT, bool bForceMsg = false)
    {
        float fCDAllTime = tBattleGoodsPoolDT.m_GoodsPoolDT.m_GoodDT.CoolDown;
        float fCDTime = (float)(tBattleGoodsPoolDT.fMagicCDTime / fCDAllTime);
        UpdateRoleInforDT tUpdateRoleInforDT = new UpdateRoleInforDT();
        tUpdateRoleInforDT.iRoleId = tBattleGoodsPoolDT.m_iIndex;
        tUpdateRoleInforDT.fData1 = tBattleGoodsPoolDT.m_GoodsPoolDT.m_GoodDT.Id;
        tUpdateRoleInforDT.fData2 = fCDTime;
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.UPDATEGOODSCD, tUpdateRoleInforDT);
    }
}

/// <summary>
/// 战斗队伍数据管理
/// </summary>
public class BattleTeamPool : BasePool{
	/// <summary>
	/// Order matters: f_Get, f_GetIndex and f_UpdateTeamGoodHaveNum use 1-based list positions,
	/// whereas f_Remove, f_Save2Pool and f_CreateSocketBuf match teams by m_iId.
	/// </summary>
	System.Collections.Generic.List<BattleTeamDT> m_DataList=new System.Collections.Generic.List<BattleTeamDT>();

    public BattleTeamPool(bool bSave):base(bSave)
    {
        
	}

    /// <summary>
    /// Passes CallBack_LoadData to the SQL helper as the per-row handler. Rows are appended in the
    /// order they arrive, and the list is not cleared first, so loading twice duplicates teams.
    /// </summary>
    public void f_Load()
    {
        ccSQLTools.GetInstance().f_LoadBattleTeam(new CallBack_LoadItemData(this.CallBack_LoadData));
    }
    /// <summary>
    /// Turns one row into a team: three hero slots resolved through the hero pool, twelve monster
    /// slots through the monster pool, and three goods slots through the goods pool. Returns true
    /// after every row.
    /// </summary>
    protected bool CallBack_LoadData(Mono.Data.Sqlite.SqliteDataReader sqReader)
    {
        int iId = sqReader.GetInt32(sqReader.GetOrdinal("iId"));
        int iRoleId1 = sqReader.GetInt32(sqReader.GetOrdinal("iRoleId1"));
        int iRoleId2 = sqReader.GetInt32(sqReader.GetOrdinal("iRoleId2"));
        int iRoleId3 = sqReader.GetInt32(sqReader.GetOrdinal("iRoleId3"));

        BattleTeamDT tBattleTeamDT = new BattleTeamDT(iId);

        tBattleTeamDT.m_MonsterPoolDT1 = StaticValue.m_HeroPool.f_GetMonster(iRoleId1);
        tBattleTeamDT.m_MonsterPoolDT2 = StaticValue.m_HeroPool.f_GetMonster(iRoleId2);
        tBattleTeamDT.m_MonsterPoolDT3 = StaticValue.m_HeroPool.f_GetMonster(iRoleId3);

        // Reads columns iMonster1 to iMonster12. An unknown id still adds a null, so the list
        // always holds exactly 12 entries whose positions match the column numbers and the indices
        // 0 to 11 that f_CreateSocketBuf reads.
        for (int i = 1; i <= 12; i++)
        {
            string sFiled="iMonster"+i;
            MonsterPoolDT tMonsterPoolDT =StaticValue.m_MonsterPool.f_GetMonster( sqReader.GetInt32(sqReader.GetOrdinal(sFiled)));
            if (tMonsterPoolDT != null)
            {
                tBattleTeamDT.m_aMonsterList.Add(tMonsterPoolDT);
            }
            else
            {
               tBattleTeamDT.m_aMonsterList.Add(null);
            }
        }

        // Each goods slot gets its owned count refreshed right after lookup, so a loaded team
        // shows the current stock. Slots whose id is not found stay null.
        tBattleTeamDT.tGoodsPoolDT1 = StaticValue.m_GoodsPool.f_Get(sqReader.GetInt32(sqReader.GetOrdinal("iGoods1")), true);
        if (tBattleTeamDT.tGoodsPoolDT1 != null)
        {
            tBattleTeamDT.tGoodsPoolDT1.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tBattleTeamDT.tGoodsPoolDT1.m_iId);
        }
        tBattleTeamDT.tGoodsPoolDT2 = StaticValue.m_GoodsPool.f_Get(sqReader.GetInt32(sqReader.GetOrdinal("iGoods2")), true);
        if (tBattleTeamDT.tGoodsPoolDT2 != null)
        {
            tBattleTeamDT.tGoodsPoolDT2.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tBattleTeamDT.tGoodsPoolDT2.m_iId);
        }
        tBattleTeamDT.tGoodsPoolDT3 = StaticValue.m_GoodsPool.f_Get(sqReader.GetInt32(sqReader.GetOrdinal("iGoods3")), true);
        if (tBattleTeamDT.tGoodsPoolDT3 != null)
        {
            tBattleTeamDT.tGoodsPoolDT3.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tBattleTeamDT.tGoodsPoolDT3.m_iId);
        }
        m_DataList.Add(tBattleTeamDT);
        return true;
    }

	/// <summary>
	/// 添加
	/// </summary>
	public void f_Add(BattleTeamDT tBattleTeamDT)
	{
		// Appends without checking m_iId, so two teams can share an id. In that case id-based
		// lookups only reach the first.
		m_DataList.Add(tBattleTeamDT);
	}
	
	
	/// <summary>
	/// 删除
	/// </summary>
	public void f_Remove(int iId)
	{
		
		// Find returns the first team with this id, or null. Passing null to List.Remove removes
		// nothing, so an unknown id is a no-op.
		BattleTeamDT tBattleTeamDT=m_DataList.Find(delegate(BattleTeamDT  p) 
                                                          { return p.m_iId == iId; }
                                  );
		f_Remove(tBattleTeamDT);
	}
	
	
	/// <summary>
	/// 删除
	/// </summary>
	public void f_Remove(BattleTeamDT tBattleTeamDT)
	{
		m_DataList.Remove( tBattleTeamDT);
	}


    /// <summary>
	/// 获取
	/// </summary>
	public BattleTeamDT f_Get(int iIndexId)
    {
        // Takes a 1-based position, not a team id, so the valid range is 1..Count. With three
        // teams, 1 returns m_DataList[0] and 3 returns m_DataList[2], while 0 or 4 returns null.
        if (iIndexId - 1 < 0) 
        {
            return null;
        }
        if (iIndexId > m_DataList.Count)
        {
            return null;
        }
        return m_DataList[iIndexId-1];
    }

    /// <summary>
    /// 获取编号
    /// </summary>
    public int f_GetIndex(int iBattleTeamId)
    {
        // Counts from 1 so the result can go straight into f_Get. A team at list index 2 yields 3,
        // and an unknown id yields -1.
        int iIndex = 1;
        for (int i = 0; i < m_DataList.Count; i++)
        {
            BattleTeamDT tBattleTeamDT = m_DataList[i];
            if (tBattleTeamDT.m_iId == iBattleTeamId)
            {
                return iIndex;
            }
            iIndex++;
        }
        return -1;
    }

    public int f_GetAll()
    {
        // Returns only the number of teams, which is also the highest position f_Get accepts.
        return m_DataList.Count;
    }    

    public void f_Save(BattleTeamDT tBattleTeamDT)
    {        
        // Sends the team through GameSocket. Callback_SaveBattleTeam ignores the reply, so this
        // call does not touch m_DataList; f_Save2Pool is what updates memory.
        GameSocket.GetInstance().f_SaveBattleTeam(tBattleTeamDT, new ccU3DEngine.ccCallback(this.Callback_SaveBattleTeam));
    }
    void Callback_SaveBattleTeam(System.Object obj)
    {
        
    }

   
    /// <summary>
    /// 保存到内存数据中
    /// </summary>
    /// <param name="tBattleTeamDT"></param>
    public void f_Save2Pool(BattleTeamDT tBattleTeamDT)
    {
        // When GloData.m_bCloseSocket is set, the team is also written through the SQL helper
        // before the in-memory list is updated.
        if (GloData.m_bCloseSocket)
        {
            ccSQLTools.GetInstance().f_SaveBattleTeam(tBattleTeamDT); 
        }
        // Refreshes the owned counts of all three goods slots from the goods pool before the team
        // is stored.
        if (tBattleTeamDT.tGoodsPoolDT1 != null)
        {
            tBattleTeamDT.tGoodsPoolDT1.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tBattleTeamDT.tGoodsPoolDT1.m_iId);
        }
        if (tBattleTeamDT.tGoodsPoolDT2 != null)
        {
            tBattleTeamDT.tGoodsPoolDT2.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tBattleTeamDT.tGoodsPoolDT2.m_iId);
        }
        if (tBattleTeamDT.tGoodsPoolDT3 != null)
        {
            tBattleTeamDT.tGoodsPoolDT3.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tBattleTeamDT.tGoodsPoolDT3.m_iId);
        }
        // Replaces the entry with the same m_iId in place, so its f_Get position is kept. Only
        // when no entry matches is the team appended at the end.
        for (int i = 0; i < m_DataList.Count;i++ )
        {
            BattleTeamDT tBattleTeamTemp = m_DataList[i]; 
            if (tBattleTeamTemp.m_iId == tBattleTeamDT.m_iId)
            {
                m_DataList[i] = tBattleTeamDT;
                return;
            }
        }
        f_Add(tBattleTeamDT);
    }
    /// <summary>
    /// 通过战斗队伍数据编队数据Socket 
    /// </summary>
    public void f_Save2Pool(sFormation m_sFormation)
    {
        // Builds a new team from the network formation and upserts it by m_iId like the other
        // overload. There is no SQL write here, and the counts were already refreshed inside
        // CreateData.
        BattleTeamDT tBattleTeamDT =CreateData(m_sFormation);
        
        for (int i = 0; i < m_DataList.Count; i++)
        {
            BattleTeamDT iBattleTeamDT = m_DataList[i];
            if (iBattleTeamDT.m_iId == tBattleTeamDT.m_iId)
            {
                m_DataList[i] = tBattleTeamDT;
                return;
            }
        }

        m_DataList.Add(tBattleTeamDT);
    }


    /// <summary>
    /// m_key becomes the team id. m_hero_list needs at least 3 entries, m_npc_list 12 and
    /// m_item_list 3, otherwise indexing throws. Unknown monster ids become null placeholders so
    /// the monster list still has 12 slots.
    /// </summary>
    BattleTeamDT CreateData(sFormation m_sFormation)
    {
        int id = m_sFormation.m_key;
        int monster1 = m_sFormation.m_hero_list[0];
        int monster2 = m_sFormation.m_hero_list[1];
        int monster3 = m_sFormation.m_hero_list[2];                  

        BattleTeamDT tBattleTeamDT = new BattleTeamDT(id);

        tBattleTeamDT.m_MonsterPoolDT1 = StaticValue.m_HeroPool.f_GetMonster(monster1);
        tBattleTeamDT.m_MonsterPoolDT2 = StaticValue.m_HeroPool.f_GetMonster(monster2);
        tBattleTeamDT.m_MonsterPoolDT3 = StaticValue.m_HeroPool.f_GetMonster(monster3);

        for (int i = 0; i < 12; i++)
        {
            MonsterPoolDT tMonsterPoolDT = StaticValue.m_MonsterPool.f_GetMonster(m_sFormation.m_npc_list[i]);
            if (tMonsterPoolDT != null)
            {
                tBattleTeamDT.m_aMonsterList.Add(tMonsterPoolDT);
            }
            else
            {
                tBattleTeamDT.m_aMonsterList.Add(null);
            }
        }
        tBattleTeamDT.tGoodsPoolDT1 = StaticValue.m_GoodsPool.f_Get(m_sFormation.m_item_list[0], true);
        if (tBattleTeamDT.tGoodsPoolDT1 != null)
        {
            tBattleTeamDT.tGoodsPoolDT1.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tBattleTeamDT.tGoodsPoolDT1.m_iId);
        }
        tBattleTeamDT.tGoodsPoolDT2 = StaticValue.m_GoodsPool.f_Get(m_sFormation.m_item_list[1], true);
        if (tBattleTeamDT.tGoodsPoolDT2 != null)
        {
            tBattleTeamDT.tGoodsPoolDT2.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tBattleTeamDT.tGoodsPoolDT2.m_iId);
        }
        tBattleTeamDT.tGoodsPoolDT3 = StaticValue.m_GoodsPool.f_Get(m_sFormation.m_item_list[2], true);
        if (tBattleTeamDT.tGoodsPoolDT3 != null)
        {
            tBattleTeamDT.tGoodsPoolDT3.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tBattleTeamDT.tGoodsPoolDT3.m_iId);
        }
        return tBattleTeamDT;
    }

    /// <summary>
    /// 创建Socket Buf
    /// </summary>
    /// <returns></returns>
    public ccU3DEngine.CreateSocketBuf f_CreateSocketBuf(int iId)
    {
        // Layout written in order: a leading 2, the team id, the player's user id, three hero ids,
        // twelve monster ids and three goods ids, which is 21 integers. Every empty slot is
        // written as 0. Returns null when no team has iId.
        ccU3DEngine.CreateSocketBuf tCreateSocketBuf=new ccU3DEngine.CreateSocketBuf();
        BattleTeamDT tBattleTeamDT =null;
        for (int i = 0; i < m_DataList.Count; i++)
        {
            BattleTeamDT tBattleTeamTemp = m_DataList[i];
            if (tBattleTeamTemp.m_iId == iId)
            {
                tBattleTeamDT = m_DataList[i];
                break;
            }
        }
        if (tBattleTeamDT == null)
        {
            return null;
        }

            tCreateSocketBuf.f_Add(2);
            tCreateSocketBuf.f_Add(tBattleTeamDT.m_iId); //编队的关键值
            tCreateSocketBuf.f_Add(StaticValue.m_PlayerDT.m_iUserId);

            if (tBattleTeamDT.m_MonsterPoolDT1 == null)
            {
                tCreateSocketBuf.f_Add(0);
            }
            else
            {
                tCreateSocketBuf.f_Add(tBattleTeamDT.m_MonsterPoolDT1.m_iId);
            }
            if (tBattleTeamDT.m_MonsterPoolDT2 == null)
            {
                tCreateSocketBuf.f_Add(0);
            }
            else
            {
                tCreateSocketBuf.f_Add(tBattleTeamDT.m_MonsterPoolDT2.m_iId);
            }
            if (tBattleTeamDT.m_MonsterPoolDT3 == null)
            {
                tCreateSocketBuf.f_Add(0);
            }
            else
            {
                tCreateSocketBuf.f_Add(tBattleTeamDT.m_MonsterPoolDT3.m_iId);
            }
            for (int i = 0; i < 12; i++)
            {
                // Reads indices 0 to 11, which relies on m_aMonsterList holding at least 12
                // entries, as CallBack_LoadData and CreateData build it.
                MonsterPoolDT tMonsterPoolDT = (MonsterPoolDT)tBattleTeamDT.m_aMonsterList[i];
                if (tMonsterPoolDT == null)
                {
                    tCreateSocketBuf.f_Add(0);
                }
                else
                {
                    tCreateSocketBuf.f_Add(tMonsterPoolDT.m_iId);
                }
            }
            if (tBattleTeamDT.tGoodsPoolDT1 != null)
            {
                tCreateSocketBuf.f_Add(tBattleTeamDT.tGoodsPoolDT1.m_iId);
            }
            else
            {
                tCreateSocketBuf.f_Add(0);
            }
            if (tBattleTeamDT.tGoodsPoolDT2 != null)
            {
                tCreateSocketBuf.f_Add(tBattleTeamDT.tGoodsPoolDT2.m_iId);
            }
            else
            {
                tCreateSocketBuf.f_Add(0);
            }
            if (tBattleTeamDT.tGoodsPoolDT3 != null)
            {
                tCreateSocketBuf.f_Add(tBattleTeamDT.tGoodsPoolDT3.m_iId);
            }
            else
            {
                tCreateSocketBuf.f_Add(0);
            }
            
        return tCreateSocketBuf;
           
    }

    public void f_Destory()
    {
        
    }

    /// <summary>
    /// 更新物品数量
    /// </summary>
    /// <param name="iBattleTeamIndexId"></param>
    public void f_UpdateTeamGoodHaveNum(int iBattleTeamIndexId)
    {
        // The argument is a 1-based position. It is resolved through f_Get, and the team is then
        // searched by m_iId, so with duplicate ids the first entry carrying that id is refreshed.
        BattleTeamDT tBattleTeamDT = f_Get(iBattleTeamIndexId);
        if (tBattleTeamDT == null)
        {
            return;
        }
        for (int i = 0; i < m_DataList.Count; i++)
        {
            if (m_DataList[i].m_iId == tBattleTeamDT.m_iId)
            {
                BattleTeamDT tTemp = m_DataList[i];
                // Each non-null goods slot takes its owned count from the goods pool, and empty
                // slots are left alone.
                if (tTemp.tGoodsPoolDT1 != null)
                {
                    tTemp.tGoodsPoolDT1.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tTemp.tGoodsPoolDT1.m_iId);
                }
                if (tTemp.tGoodsPoolDT2 != null)
                {
                    tTemp.tGoodsPoolDT2.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tTemp.tGoodsPoolDT2.m_iId);
                }
                if (tTemp.tGoodsPoolDT3 != null)
                {
                    tTemp.tGoodsPoolDT3.m_iHaveNum = StaticValue.m_GoodsPool.f_GetHaveNum(tTemp.tGoodsPoolDT3.m_iId);
                }
                return;
            }
        }
    }
}


/// <summary>
/// Holds the state of one building on the map: its ids, type and owner sit behind read-only
/// properties that change only through the f_Change methods, together with its scene object, its
/// Build component, its production settings and the monster it currently makes. Clone copies all of
/// this, but deep-copies only BuildDT.
/// </summary>
public class BuildInfor
{
    /// <summary>
    /// 地图物件物件序号
    /// </summary>
    public int m_iIndex;

    /// <summary>
    /// build 对象
    /// </summary>
    public UnityEngine.GameObject m_hBuildHandler = null;
    public Build m_hBuild = null;
    
    /// <summary>
    /// Building id, set by the constructor and afterwards changed only through f_ChangeBuildId.
    /// </summary>
    int _iBuildId;
    /// <summary>
    /// 建筑物id
    /// </summary>
    public int m_iBuildId
    {
        get 
        { 
            return _iBuildId; 
        }
    }

    /// <summary>
    /// 修改建筑物
    /// </summary>
    public void f_ChangeBuildId(int iBuildId)
    {
        _iBuildId = iBuildId;
    }

    /// <summary>
    /// 物体编号
    /// </summary>
    public int m_BuildTypeId = 0;
    /// <summary>
    /// 物体（建筑）区域ID
    /// </summary>
    public UnityEngine.Vector3 m_vPos = UnityEngine.Vector3.zero;
    /// <summary>
    /// build data
    /// </summary>
    public BuildDT m_BuildDT = null;

    /// <summary>
    /// 生产经验
    /// </summary>
    public int iExp;
   
   
    /// <summary>
    /// Starts at -1, and the constructor asserts when the id it is given is still negative.
    /// </summary>
    int _iMapBuildId=-1;
    /// <summary>
    ///地图场景的ID
    /// </summary>
    public int m_iMapBuildId
    {
        get
        {
            return _iMapBuildId;
        }
    }
    /// <summary>
    /// 修改id
    /// </summary>
    public void f_ChangeMapBuildId(int iMapIndex)
    {
        _iMapBuildId = iMapIndex;
        if (m_hBuildHandler != null)
        {
            // Renames the scene object to the id as text, for example 7 becomes "7", so the object
            // name stays in step with m_iMapBuildId.
            m_hBuildHandler.name = "" + iMapIndex;
        }         
    }
    /// <summary>
    /// 体力值
    /// </summary>
    public int iHp;
    /// <summary>
    /// Selected monster id, written only through f_ChangeCurSelAttackNpcId together with the count
    /// below.
    /// </summary>
    int _iCurSelAttackNpcId = 0;
    /// <summary>
    /// 当前制造怪兽的id
    /// </summary>
    public int iCurSelAttackNpcId
    {
         get
         {
             return _iCurSelAttackNpcId;
         }
    }
    /// <summary>
    /// Count that goes with the selected monster id, set in the same call.
    /// </summary>
    public int iCurSelAttackNpcNum = 0;

    /// <summary>
    /// 怪兽才针对地形的防御点
    /// </summary>
    public UnityEngine.Vector3 m_MonsterDefendPos;
    /// <summary>
    /// 当前建筑物所属者
    /// </summary>
    int _iUserId;
    public int m_iUserId
    {
        get { return _iUserId; }
    }
    /// <summary>
    /// 修改所属者
    /// </summary>
    /// <param name="iUserId"></param>
    public void f_ChangeUserId(int iUserId)
    {
        _iUserId = iUserId;
    }

    /// <summary>
    /// 类型
    /// </summary>
    EM_BUILD_TYPE _iBuildType;
    public EM_BUILD_TYPE m_iBuildType
    {
        get { return _iBuildType; }
    }

    /// <summary>
    /// 更改类型
    /// </summary>
    public void f_ChangeBuildType(EM_BUILD_TYPE eBuildType)
    {
        _iBuildType = eBuildType;
    }

    /// <summary>
    /// 怪物AI 
    /// </summary>
    public EM_AI_TYPE m_AI_Type;

    /// <summary>
    /// 建筑怪兽类型
    /// </summary>
    public EM_ROLE_TYPE m_BuildMonsterType = EM_ROLE_TYPE . MONSTER;

    /// <summary>
    /// 更换建筑怪物
    /// </summary>
    /// <param name="iId"></param>
    public void f_ChangeCurSelAttackNpcId(int iId,int iNum)
    {
        // Changing the selection also calls f_KillMonster on the attached Build, when one exists.
        _iCurSelAttackNpcId = iId;
        iCurSelAttackNpcNum = iNum;
        if (m_hBuild != null)
        {
            m_hBuild.f_KillMonster();
        }
    }
    public int m_iBuildLv = 0;

    /// <summary>
    /// 出产数量
    /// </summary>
    public int m_iProduceNum = 0;

    /// <summary>
    /// 上次产出时间
    /// </summary>
    public System.DateTime m_fLastProduceTime;

    /// <summary>
    /// 产出间隔时间
    /// </summary>
    public float m_fProduceTime = GloData.glo_fBuildProduceTime; 

    /// <summary>
    /// 默认开启 产出控制
    /// </summary>
    public bool m_bStopProduce = true;

    /// <summary>
    /// 是否无敌
    /// </summary>
    public bool m_bInvincible;

    /// <summary>
    /// Stores the four ids, clears invincibility, resets the monster type to MONSTER and the
    /// produced count to 0. m_fLastProduceTime keeps the default DateTime.
    /// </summary>
    public BuildInfor(int iId, EM_BUILD_TYPE tEM_BUILD_TYPE,int tiMapBuildId,int iUserId)
    {
        _iBuildId = iId;
        _iBuildType = tEM_BUILD_TYPE;
        _iMapBuildId = tiMapBuildId;
        _iUserId = iUserId;
        m_bInvincible = false;
        m_BuildMonsterType = EM_ROLE_TYPE.MONSTER;
        m_iProduceNum = 0;

        // A negative map building id raises MessageBox.ASSERT, but construction still completes.
        if (m_iMapBuildId < 0)
        {
            MessageBox.ASSERT("地图建筑命名有错误请查对.LoadBuild");
        }
    }

    public BuildInfor Clone()
    {
        // MemberwiseClone copies value fields and shares references, so the copy points at the
        // same GameObject and Build as the original.
        BuildInfor temp = (BuildInfor)this.MemberwiseClone();
        if (m_BuildDT != null)
        {
            // BuildDT gets its own Clone, so edits to the copy's data do not reach the original's.
            temp.m_BuildDT = m_BuildDT.Clone();  
        }
        else
        {
            temp.m_BuildDT = null;
        }         
        return temp;
    }
}
