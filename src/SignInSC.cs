/*
 * Holds sign-in reward records keyed by id, each tagged with a year, month, count and reward text.
 * f_LoadSCForData parses the text block into the dictionary. f_Get fetches one record, and
 * f_GetByMonth collects every record for a given year and month.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignInSC
{
    /// <summary>
    /// A repeated Id makes Add throw; the catch in the parse loop logs it, so the first record is
    /// kept.
    /// </summary>
    Dictionary<int, SignInDT> m_aData = new Dictionary<int, SignInDT>();

    //================================================
    /*
     * 功	能：加载数据
    */
    public void f_LoadSCForData(string strBuild)
    {
        DispSaveData(strBuild);
    }

    //================================================
    /*
     * 功	能：分析初始的数据
    */
    void DispSaveData(string ppSQL)
    {
        //=== 解析每一行的记录 ===
        string[] strRow ={ "1#QW" };
        string[] strLine = ppSQL.Split(strRow, System.StringSplitOptions.None);

        //=== 解析每一行的数据 ===
        string[] scLine = { "|" };
        // Only text after the first "1#QW" separator is used; each "|" piece is parsed inside its
        // own try.
        string[] scResult = strLine[1].Split(scLine, System.StringSplitOptions.None);

        for (int i = 0; i < scResult.Length; i++)
        {
            try
            {
                if (scResult[i] == string.Empty)
                {
                    MessageBox.DEBUG("建筑脚本存在空记录, " + i);
                    continue;
                }
                string[] scNum = { "@," };
                // Five "@," fields are read: id, year, month, count and reward text, which is kept
                // as a raw string. A short record throws and is skipped.
                string[] scSC = scResult[i].Split(scNum, System.StringSplitOptions.None);

                int iMovePos = 0;
                SignInDT cDT = new SignInDT();
                cDT.Id = ccMath.atoi(scSC[iMovePos++]);
                if (!CheckEro.f_CheckId(cDT.Id))
                {
                    MessageBox.DEBUG("建筑脚本Id错误, " + i);
                    continue;
                }
                cDT.Year = ccMath.atoi(scSC[iMovePos++]);
                cDT.Month = ccMath.atoi(scSC[iMovePos++]);
                cDT.Count = ccMath.atoi(scSC[iMovePos++]);
                cDT.Rewards = scSC[iMovePos++];
                m_aData.Add(cDT.Id, cDT);
            }
            catch
            {
                MessageBox.DEBUG("建筑脚本记录存在错误, " + i);
            } 
        }
    }

    //================================================
    /*
     * 功	能：得到签到数据
     * 摘	要：根据编号取数据
     * 参	数：iId
     * 返回值 : SignInDT
    */
    public SignInDT f_Get(int iId)
    {
        SignInDT pDT = null;
        m_aData.TryGetValue(iId, out pDT);
        // Null when the id is unknown.
        return pDT;
    }


    public List<SignInDT> f_GetByMonth(int iYear, int iMonth)
    {
        List<SignInDT> list = new List<SignInDT>();

        // Scans all records. The result follows dictionary enumeration order, not id order, and is
        // empty if nothing matches.
        foreach (SignInDT pDT in m_aData.Values)
        {
            if (pDT.Year == iYear && pDT.Month == iMonth)
            {
                list.Add(pDT);
            }
        }

        return list;
    }
}
