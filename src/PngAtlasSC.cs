/*
 * Maps icon id ranges to UI atlases. f_LoadSCForData parses text records of id, start id and end
 * id into a list. f_Get and f_Get_S find the first record whose inclusive range holds an icon id,
 * then lazily load the full or "s" atlas from Resources and cache it on that record. f_Destory
 * drops both cached references on every record so the next lookup loads again; the records
 * themselves stay.
 */
using UnityEngine;
using System.Collections.Generic;

public class PngAtlasSC
{
    /// <summary>
    /// Kept in parse order; the lookups scan it front to back and return the first range that
    /// matches, so overlapping ranges resolve to the earlier record.
    /// </summary>
    List<PngAtlasDT> m_aData = new List<PngAtlasDT>();

    //================================================
    /*
     * 功	能：构造函数
    */
    public PngAtlasSC()
    {

    }

    //================================================
    /*
     * 功	能：加载数据
    */
    public void f_LoadSCForData(string ppSQL)
    {
        DispSaveData(ppSQL);
    }

    //================================================
    /*
     * 功	能：分析初始的数据
    */
    void DispSaveData(string ppSQL)
    {
     
        //=== 解析每一行的记录 ===
        string[] strRow ={ "1#QW" };
        // Only the piece after the first "1#QW" separator is parsed; text before it and after any
        // second separator is ignored. This parser has no try/catch, so a record with fewer than
        // three fields throws to the caller and the remaining records are not parsed.
        string[] strLine = ppSQL.Split(strRow, System.StringSplitOptions.None);

        //=== 解析每一行的数据 ===
        string[] scLine = { "|" };
        string[] scResult = strLine[1].Split(scLine, System.StringSplitOptions.None);

        for (int i = 0; i < scResult.Length; i++)
        {
            // An empty piece, such as the one after a trailing "|", is logged and skipped.
            if (scResult[i] == string.Empty)
            {
                MessageBox.DEBUG("NPC脚本存在空记录");
                continue;
            }

            string[] scNum = { "@," };
            // Fields are split on "@,"; the first three are read in order as id, start id and end
            // id, and any further fields are ignored.
            string[] scSC = scResult[i].Split(scNum, System.StringSplitOptions.None);

            int iMovePos = 0;
            PngAtlasDT pDT;
            
            pDT = new PngAtlasDT();
            pDT.iId = ccMath.atoi(scSC[iMovePos++]);
            // Records whose id fails CheckEro.f_CheckId are logged and not stored.
            if (!CheckEro.f_CheckId(pDT.iId))
            {
                MessageBox.DEBUG("Magic脚本Id错误");
                continue;
            }
            pDT.iStartId = ccMath.atoi(scSC[iMovePos++]);
            pDT.iEndId = ccMath.atoi(scSC[iMovePos++]);
            // Atlases start unloaded; GetAtlas and GetAtlas_S fill them on first request.
            pDT.m_Atlas = null;
            pDT.m_Atlas_S = null;
            m_aData.Add(pDT);

        }
    }

    //================================================
    /*
     * 功	能：得到图集
	 * 返回值 : UIAtlas
    */

    public UIAtlas f_Get(int iIconId)
    {
        int iIndex = 0;
        foreach (PngAtlasDT m_Data in m_aData)
        {
            // The nested tests amount to iStartId <= iIconId <= iEndId. For a record 100..199, ids
            // 100, 150 and 199 all match, while 99 and 200 fall through to the next record.
            if (m_Data.iStartId < iIconId)
            {
                if(m_Data.iEndId > iIconId)
                {
                    return GetAtlas(iIndex, m_Data);
                }
                else if(m_Data.iEndId == iIconId)
                {
                    return GetAtlas(iIndex, m_Data);
                }
            }
            else if (m_Data.iStartId == iIconId)
            {
                return GetAtlas(iIndex, m_Data);
            }
            
            iIndex++;   
        }
        // Reached when no record's range holds the id, including when the list is empty.
        MessageBox.ASSERT("缺少物品图集 ID:" + iIconId);
        return null;
    }
    //中图标
    public UIAtlas f_Get_S(int iIconId)
    {
        // Same inclusive range scan as f_Get, but returns the atlas from the "s" folder through
        // GetAtlas_S.
        int iIndex = 0;
        foreach (PngAtlasDT m_Data in m_aData)
        {
            if (m_Data.iStartId < iIconId)
            {
                if (m_Data.iEndId > iIconId)
                {
                    return GetAtlas_S(iIndex, m_Data);
                }
                else if (m_Data.iEndId == iIconId)
                {
                    return GetAtlas_S(iIndex, m_Data);
                }
            }
            else if (m_Data.iStartId == iIconId)
            {
                return GetAtlas_S(iIndex, m_Data);
            }

            iIndex++;
        }
        MessageBox.ASSERT("缺少物品图集 ID:" + iIconId);
        return null;
    }

    UIAtlas GetAtlas_S(int iIndex, PngAtlasDT DataDT)
    {
        if (DataDT.m_Atlas_S == null)
        {
            // For record id 7 this builds "PngAtlas/s7/7_Atlas". A failed load leaves the cache
            // null, so the next call tries again.
            string strPath = string.Format("PngAtlas/s{0}/{1}_Atlas", DataDT.iId, DataDT.iId);
            UIAtlas Atlas = Resources.Load(strPath, typeof(UIAtlas)) as UIAtlas;
            DataDT.m_Atlas_S = Atlas;
        }
        return DataDT.m_Atlas_S;
    }

    UIAtlas GetAtlas(int iIndex, PngAtlasDT DataDT)
    {
        if (DataDT.m_Atlas == null)
        {
            // For record id 7 the path is "PngAtlas/7/7_Atlas"; a loaded atlas is cached on the
            // record and reused by later calls.
            string strPath = string.Format("PngAtlas/{0}/{1}_Atlas", DataDT.iId, DataDT.iId);
            UIAtlas Atlas = Resources.Load(strPath, typeof(UIAtlas)) as UIAtlas;
            DataDT.m_Atlas = Atlas;
        }
        return DataDT.m_Atlas;
    }

    public void f_Destory()
    {
        // Only clears references; the record list and ranges stay, so f_Get and f_Get_S still work
        // and reload on demand.
        for(int i=0;i<m_aData.Count;i++)
        {
            PngAtlasDT Data = m_aData[i];
            Data.m_Atlas = null;
            Data.m_Atlas_S = null;
        }
    }
    
}
