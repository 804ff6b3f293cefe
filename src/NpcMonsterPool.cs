/*
 * Keeps the NPC and monster entries of a MonsterPool in its inherited m_List and answers lookups,
 * creation, removal and range queries over them. f_CreateMonster builds an entry from the NPC
 * tables and appends it, with a fresh random id when none is given. f_Clear, f_Reset and f_Destory
 * empty the list in different ways. The range and nearest-target queries share one filter chain:
 * they skip entries with user id -99, entries without a scene object, destroyed or dying entries,
 * and entries whose RoleControl is missing or hidden. Only then do they compare distances.
 */
using UnityEngine;

using System.Collections.Generic;


public class NpcMonsterPool : MonsterPool
{

    public NpcMonsterPool(bool bSave)
        : base(bSave)
    {
    }

    /// <summary>
    /// Linear scan that returns the first entry whose m_iId matches, or null when none does.
    /// </summary>
    public MonsterPoolDT f_GetMonster(int iId)
    {

        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iId)
            {
                return m_List[i];
            }
        }
        return null;
    }

    public List<MonsterPoolDT> f_GetMonsterByIndexId(int iId)
    {
        List<MonsterPoolDT> aData = new List<MonsterPoolDT>();
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_GameNpcDT.iTeamID == iId)
            {
                aData.Add(m_List[i]);
            }
        }
        // Unlike f_GetBuildHaveMonster, an empty result comes back as null rather than an empty
        // list, so callers must check for null.
        if (aData.Count == 0)
        {
            return null;
        }
        return aData;
    }

    public List<MonsterPoolDT> f_GetBuildHaveMonster(int iBuildId)
    {
        List<MonsterPoolDT> aData = new List<MonsterPoolDT>();

        int iIndex = 0;
        for (int i = 0; i < m_List.Count; i++)
        {
            MonsterPoolDT tMonsterPool = m_List[i];
            if (iBuildId == tMonsterPool.m_iBuildId)
            {
                // Side effect: each matching entry's m_iIndex is rewritten to its position among
                // the matches, counted from 0 in list order. For example, the second match found
                // gets m_iIndex 1.
                tMonsterPool.m_iIndex = iIndex++;
                aData.Add(tMonsterPool);
            }
        }

        return aData;
    }

    public int f_CreateNewMonsterId()
    {
        string sSqlNull = string.Empty;

        int iTrueHeroId;

        while (true)
        {
            int iRandTime = UnityEngine.Random.Range(0, 1000);
            // The id text is the 12-hour clock time as hhmmss followed by the random number
            // without zero padding. At 03:04:05 with a random value of 42 the text is "03040542",
            // so its length varies with the random part.
            sSqlNull = System.DateTime.Now.ToString("hhmmss") + iRandTime;

            iTrueHeroId = ccMath.atoi(sSqlNull);
            // The loop only ends once the parsed id matches no entry in m_List, so a returned id
            // is never already in use in this pool.
            if (this.f_GetMonster(iTrueHeroId) == null)
            {
                break;
            }

        }
        return iTrueHeroId;

    }

    public MonsterPoolDT f_CreateMonster(int iBuildKeyId, int iNpcIndexScId, int iNpcSCId, int iUserID, int iNpcKeyId = 0)
    {
        // Any key below 1, including the default 0, asks for a generated id.
        if (iNpcKeyId < 1)
        {
            iNpcKeyId = f_CreateNewMonsterId();
        }

        NpcIndexDT tNpcIndexDT = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(iNpcIndexScId);
        GameNpcDT tGameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(iNpcSCId);

        MonsterPoolDT tMonsterPoolDT = new MonsterPoolDT(iNpcKeyId, iUserID);
        tMonsterPoolDT.m_iBuildId = iBuildKeyId;
        tMonsterPoolDT.m_iExp = 0;
        // The starting HP comes from the GameNpcDT row, so iNpcSCId must resolve to a row in the
        // NPC table.
        tMonsterPoolDT.m_iHp = tGameNpcDT.HP;

        tMonsterPoolDT.m_iMonsterScId = iNpcSCId;
        tMonsterPoolDT.m_iNpcIndexId = iNpcIndexScId;
        tMonsterPoolDT.m_NpcIndexDT = tNpcIndexDT;
        tMonsterPoolDT.m_GameNpcDT = tGameNpcDT;

        tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT = null;
        tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId = 0;
        RoleTools.f_CreateMagicData(tMonsterPoolDT);

        // The back-reference and the append to m_List make the new entry visible to every lookup
        // and range query in this pool.
        tMonsterPoolDT.m_hParentMonsterPool = this;
        m_List.Add(tMonsterPoolDT);

        return tMonsterPoolDT;
    }

    public void f_Clear()
    {
        int iLen = m_List.Count;
        for (int i = 0; i < iLen; i++)
        {
            // Each entry's RoleControl is destroyed before the slot is nulled, and the list is
            // cleared after the loop.
            RoleControl tRoleControl = RoleTools.f_GetRoleControl(m_List[i]);
            if (tRoleControl != null)
            {
                tRoleControl.f_Destory();
            }
            m_List[i] = null;
        }
        m_List.Clear();
    }

    public void f_Reset()
    {
        int iLen = m_List.Count;
        for (int i = 0; i < iLen; i++)
        {
            // Unlike f_Clear, this only resets each entry's buffs and leaves its RoleControl alone
            // before emptying the list.
            m_List[i].m_RoleBuff.f_Reset();
        }
        m_List.Clear();
    }

    public void f_Destory()
    {
        f_Clear();
        // With m_List null, every other member that reads the list fails afterwards, so this pool
        // must not be used again.
        m_List = null;
    }

    public void f_Disable()
    {
        int iLen = m_List.Count;
        for (int i = 0; i < iLen; i++)
        {
            RoleControl tRoleControl = RoleTools.f_GetRoleControl(m_List[i]);
            if (tRoleControl != null)
            {
                // Only the controls are switched off; the entries stay in m_List.
                tRoleControl.enabled = false;
            }
        }
    }
    public override void f_Die(RoleControl tRoleControl)
    {
        int iLen = m_List.Count;
        for (int i = 0; i < iLen; i++)
        {
            // Entries are matched by id rather than by reference, and only the first match is
            // handled.
            if (m_List[i].m_iId == tRoleControl.f_Get_MonsterPoolDT().m_iId)
            {
                RoleControl tRole = RoleTools.f_GetRoleControl(m_List[i]);
                if (tRole != null)
                {
                    // A role without a parent build is destroyed outright, while one that belongs
                    // to a build is only deactivated. In both cases the entry leaves the list.
                    if (tRole.f_GetParentBuild() == null)
                    {
                        RoleTools.f_GetRoleControl(m_List[i]).f_Destory();
                    }
                    else
                    {
                        tRole.active = false;
                    }

                }
                m_List[i] = null;
                m_List.RemoveAt(i);

                // Returning right after RemoveAt keeps the loop from reading past the shortened
                // list.
                return;
            }
        }
    }

    public List<MonsterPoolDT> f_GetLiveMonsterNpc()
    {
        List<MonsterPoolDT> aData = new List<MonsterPoolDT>();
        int iLen = m_List.Count;
        for (int i = 0; i < iLen; i++)
        {
            // Entries that RoleTools reports as dead are skipped; f_GetLiveNum counts with the
            // same test.
            if (RoleTools.f_CheckNpcIsDie(m_List[i])) continue;
            aData.Add(m_List[i]);
        }
        return aData;
    }

    public int f_GetLiveNum()
    {
        int iLen = m_List.Count;
        int iCountNum = 0;
        for (int i = 0; i < iLen; i++)
        {
            if (RoleTools.f_CheckNpcIsDie(m_List[i])) continue;
            iCountNum++;
        }
        return iCountNum;
    }

    public MonsterPoolDT f_GetNearRole(MonsterPoolDT oMonsterPoolDT)
    {
        RoleControl oRoleControl = RoleTools.f_GetRoleControl(oMonsterPoolDT);

        MonsterPoolDT tMonsterPoolDT = null;
        // A tDistance of 0 marks that no candidate has been picked yet.
        float tDistance = 0;
        foreach (MonsterPoolDT item in m_List)
        {
            if (item.m_iId == oMonsterPoolDT.m_iId) continue;

            if (item.m_iUserId == -99) continue;
            if (item.m_State == PlayerState.destroy || item.m_State == PlayerState.dieing)
            {
                continue;
            }
            if (item.m_RoleObj == null)
                continue;

            // Targets on the querying role's black list are passed over.
            if (oRoleControl.f_CheckIsInBlack(item.m_iId)) continue;

            RoleControl trc = RoleTools.f_GetRoleControl(item);
            if (trc == null || trc.f_IsShowRole() == false)
                continue;

            float tDis = Vector3.Distance(item.m_RoleObj.transform.position, oMonsterPoolDT.m_RoleObj.transform.position);
            // Only roles closer than the searcher's fViewSize count, and the closest of them wins.
            // For example, with fViewSize 10 and candidates at 6 and 4, the one at 4 is returned;
            // with none in view the result is null.
            if (tDis < oMonsterPoolDT.m_GameNpcDT.fViewSize)
            {
                if (tDistance == 0)
                {
                    tDistance = tDis;
                    tMonsterPoolDT = item;
                }
                else if (tDis < tDistance)
                {
                    tDistance = tDis;
                    tMonsterPoolDT = item;
                }
            }

        }
        return tMonsterPoolDT;
    }

    /// <summary>
    /// Results are appended to the caller's list without clearing it, so repeated calls add up.
    /// </summary>
    public void f_GetRangRoleForUserId(Vector3 Pos, int iUserId, float fRang, ref List<MonsterPoolDT> aData, bool bIsFriend, bool bGetDie = false, int iIgnoredNpcId = -99)
    {
        foreach (MonsterPoolDT item in m_List)
        {
            // bIsFriend keeps only roles with the same user id; false keeps only roles with a
            // different one.
            if (bIsFriend)
            {
                if (item.m_iUserId != iUserId)
                {
                    continue;
                }
            }
            else
            {
                if (item.m_iUserId == iUserId)
                {
                    continue;
                }
            }
            if (item.m_iUserId == -99) continue;
            if (item.m_iId == iIgnoredNpcId)
            {
                continue;
            }
            if (item.m_RoleObj == null || item.m_State == PlayerState.destroy)
            {
                continue;
            }

            // bGetDie inverts the dying filter, returning only dying roles instead of excluding
            // them.
            if (bGetDie)
            {
                if (item.m_State != PlayerState.dieing)
                {
                    continue;
                }
            }
            else
            {
                if (item.m_State == PlayerState.dieing)
                {
                    continue;
                }
            }

            RoleControl trc = RoleTools.f_GetRoleControl(item);
            if (trc == null || trc.f_IsShowRole() == false)
                continue;

            float tDis = Vector3.Distance(item.m_RoleObj.transform.position, Pos);
            // The range test is strict, so a role exactly fRang away is left out.
            if (tDis < fRang)
            {
                aData.Add(item);
            }
        }
    }

    public void f_GetRangRoleForUserId(MonsterPoolDT oMonsterPoolDT, float fRang, ref List<MonsterPoolDT> aData, bool bUserIdEqual)
    {
        foreach (MonsterPoolDT item in m_List)
        {
            // The querying monster itself is not skipped, so with bUserIdEqual true it is added
            // whenever it passes the other checks and fRang is positive.
            if (bUserIdEqual)
            {
                if (item.m_iUserId != oMonsterPoolDT.m_iUserId)
                {
                    continue;
                }
            }
            else
            {
                if (item.m_iUserId == oMonsterPoolDT.m_iUserId)
                {
                    continue;
                }
            }
            if (item.m_iUserId == -99) continue;
            if (item.m_RoleObj == null || item.m_State == PlayerState.destroy)
            {
                continue;
            }
            if (item.m_State == PlayerState.dieing)
            {
                continue;
            }

            RoleControl trc = RoleTools.f_GetRoleControl(item);
            if (trc == null || trc.f_IsShowRole() == false)
                continue;

            // Distance is measured between scene objects, so oMonsterPoolDT needs a live
            // m_RoleObj.
            float tDis = Vector3.Distance(item.m_RoleObj.transform.position, oMonsterPoolDT.m_RoleObj.transform.position);
            if (tDis < fRang)
            {
                aData.Add(item);
            }
        }
    }

    public int f_Count()
    {
        return m_List.Count;
    }
}
