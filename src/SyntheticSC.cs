/*
 * Holds the synthesis table as SyntheticDT records parsed from text and answers lookups by id and
 * by type. DispSaveData empties the list first, so each load replaces the previous data, and empty
 * input leaves it empty. Each row is split into fields read in fixed order, and a row that fails
 * anywhere is dropped while the rest still load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*===============================================================
** 合成脚本
================================================================*/
public class SyntheticSC : MonoBehaviour
{
    private ccU3DEngine.ccCallback m_CallBackHandler;
    /// <summary>
    /// Public and returned as-is by f_GetALL, so outside code sees and can change the very list
    /// that a reload clears and refills.
    /// </summary>
    public List<SyntheticDT> m_aData      = new List<SyntheticDT>();

    public SyntheticSC()
    {
    }

    public void f_LoadSCForData(string ppSQL)
    {
        DispSaveData(ppSQL);
    }

    public bool f_Load(ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        return true;
    }

    private void DispSaveData(string ppSQL)
    {
        m_aData.Clear();
        if (ppSQL == string.Empty)
        {
            MessageBox.DEBUG("合成脚本为空");
            return;
        }
        // Only the text after the first "1#QW" is read; without that separator the indexing throws
        // outside the per-row try and the load stops with the list still empty.
        string[] acSaveField = ppSQL.Split(new string[] { "1#QW" }, StringSplitOptions.None);
        string[] acRowStr = acSaveField[1].Split(new string[] { "|" }, StringSplitOptions.None);
        for (int i = 0; i < acRowStr.Length; i++)
        {
            try
            {
                if (acRowStr[i] == string.Empty)
                {
                    MessageBox.DEBUG("合成脚本存在空记录, " + i);
                    continue;
                }
                string[] acField = acRowStr[i].Split(new string[] { "@," }, StringSplitOptions.None);
                int iCode = 0;
                SyntheticDT pc = new SyntheticDT();
                pc.SyntheticID      = ccMath.atoi(acField[iCode++]);
                if (CheckEro.f_CheckId(pc.SyntheticID) == false)
                {
                    MessageBox.DEBUG("合成脚本Id错误, " + i);
                    continue;
                }
                pc.strNeed          = acField[iCode++];
                pc.GetGoods         = ccMath.atoi(acField[iCode++]);
                pc.GetNum           = ccMath.atoi(acField[iCode++]);
                pc.NeedGold         = ccMath.atoi(acField[iCode++]);
                pc.NeedDiamond      = ccMath.atoi(acField[iCode++]);
                pc.SucRand          = ccMath.atof(acField[iCode++]);
                pc.iType            = ccMath.atoi(acField[iCode++]);

                m_aData.Add(pc);
            }
            catch
            {
                MessageBox.DEBUG("合成脚本记录存在错误, " + i);
            }
        }
    }

    /// <summary>
    /// Returns the first record with this id in load order, or null with no log message when none
    /// matches.
    /// </summary>
    public SyntheticDT f_Get(int iId)
    {
        foreach (SyntheticDT pp in m_aData)
        {
            if (pp.SyntheticID == iId)
            {
                return pp;
            }
        }
        return null;
    }

    /// <summary>
    /// Always returns a new list, empty when no record has this type.
    /// </summary>
    public List<SyntheticDT> f_GetListByType(int iType)
    {
        List<SyntheticDT> ret = new List<SyntheticDT>();
        foreach (SyntheticDT pp in m_aData)
        {
            if (pp.iType == iType)
            {
                ret.Add(pp);
            }
        }
        return ret;
    }

    public List<SyntheticDT> f_GetALL()
    {
        return m_aData;
    }
}
