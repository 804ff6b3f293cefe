/*
 * Parses the guide script text into WeakDT rows and serves them grouped by iPartId. Parsing
 * appends to the same list, so loading twice keeps both sets.
 */
using UnityEngine;

public class WeakSC 
{
    private System.Collections.Generic.List<WeakDT> m_aData = new System.Collections.Generic.List<WeakDT>();

    public void f_LoadSCForData(string ppSQL)
    {
        DispSaveData(ppSQL);
    }

    private void DispSaveData(string ppSQL)
    {
        // Only the text after the first "1#QW" marker is used. Records are split on "|" and fields
        // on "@,", in this order: id, button path, arrow side, notice, delay, edge line, part id,
        // condition, mask alpha.
        string[] aStrArray = ppSQL.Split(new string[] { "1#QW" }, System.StringSplitOptions.None);
        string[] aASC = aStrArray[1].Split(new string[] { "|" }, System.StringSplitOptions.None);
        for (int i = 0; i < aASC.Length; i++)
        {
            try
            {
                if (aASC[i] == string.Empty)
                {
                    MessageBox.DEBUG("Buff脚本存在空记录");
                    continue;
                }
                string[] aASC_ITEM = aASC[i].Split(new string[] { "@," }, System.StringSplitOptions.None);

                int aASC_INDEX = 0;
                WeakDT tData = new WeakDT();
                tData.iId = ccMath.atoi(aASC_ITEM[aASC_INDEX++]);

                // Rows whose id fails CheckEro.f_CheckId are skipped. Any exception, such as too
                // few fields, drops only that record.
                if (!CheckEro.f_CheckId((int)tData.iId))
                {
                    MessageBox.DEBUG("Buff脚本Id错误");
                    continue;
                }

                tData.sButtonPos = aASC_ITEM[aASC_INDEX++];
                tData.m_iArrowSide = ccMath.atoi(aASC_ITEM[aASC_INDEX++]);
                tData.sNotice = aASC_ITEM[aASC_INDEX++];
                tData.iDelay = ccMath.atoi(aASC_ITEM[aASC_INDEX++]);
                tData.m_iEdgeLine = ccMath.atoi(aASC_ITEM[aASC_INDEX++]);
                tData.iPartId = ccMath.atoi(aASC_ITEM[aASC_INDEX++]);
                tData.iCondition = ccMath.atoi(aASC_ITEM[aASC_INDEX++]);
                tData.fMaskAlpha = ccMath.atof(aASC_ITEM[aASC_INDEX++]);
                m_aData.Add(tData);
            }
            catch
            {
                MessageBox.DEBUG("Buff脚本记录存在错误");
            }
        }   //end for
    }

    //按Lv 查找弱引导列表
    public System.Collections.Generic.List<WeakDT> f_GetByIndex(int index)
    {
        System.Collections.Generic.List<WeakDT> aList = new System.Collections.Generic.List<WeakDT>();
        // FindAll returns a new list in load order each call, and it is empty when no row has that
        // part id.
        aList = m_aData.FindAll(p => p.iPartId == index);
        return aList;
    }
}
