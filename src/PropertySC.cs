/*
 * Holds a table of properties keyed by id, each with a name and seven float values.
 * f_LoadSCForData parses the text block into the dictionary, and f_GetName returns a name.
 * f_GetMagic2RoleProperty picks one of the seven floats by a column index, returning -99 when the
 * id or the index has no entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropertySC {
    /// <summary>
    /// Keyed by record Id; a repeated Id makes Dictionary.Add throw, which the parse loop catches,
    /// so the first record with that Id is kept.
    /// </summary>
    Dictionary<int, PropertyDT> m_aData = new Dictionary<int, PropertyDT>();

	//================================================
    /*
     * 功	能：构造函数
    */
    public PropertySC()
    {

    }
	
    public void f_LoadSCForData(string strBuild)
    {
        DispSaveData(strBuild);
    }

	void DispSaveData(string ppSQL)
    {
        // Empty input is logged and leaves the table unchanged.
        if (ppSQL == string.Empty)
        {
            MessageBox.DEBUG("属性脚本为空");
            return;
        }
        string[] strRow ={ "1#QW" };
        string[] strLine = ppSQL.Split(strRow, System.StringSplitOptions.None);


        string[] scLine = { "|" }; 
        // Records after the first "1#QW" separator are split on "|"; each is parsed in its own
        // try, so one bad record only skips itself.
        string[] scResult = strLine[1].Split(scLine, System.StringSplitOptions.None); 

        for(int i=0; i<scResult.Length; i++)
        {
            try
            {
                if(scResult[i] == string.Empty)
                {
                    MessageBox.DEBUG("属性脚本存在空记录, " + i );
                    continue;
                }

                string[] scNum = { "@," }; 
                // Nine "@,"-separated fields are expected: id, name and fData0 to fData6. Fewer
                // fields throw an index error that is caught below, and the record is dropped.
                string[] scSC = scResult[i].Split(scNum, System.StringSplitOptions.None);

                int iMovePos = 0;     
                PropertyDT cDT = new PropertyDT();
                cDT.Id = ccMath.atoi(scSC[iMovePos++]);
                cDT.strName = scSC[iMovePos++];
                cDT.fData0 = ccMath.atof(scSC[iMovePos++]);
                cDT.fData1 = ccMath.atof(scSC[iMovePos++]);
                cDT.fData2 = ccMath.atof(scSC[iMovePos++]);
                cDT.fData3 = ccMath.atof(scSC[iMovePos++]);
                cDT.fData4 = ccMath.atof(scSC[iMovePos++]);
                cDT.fData5 = ccMath.atof(scSC[iMovePos++]);
                cDT.fData6 = ccMath.atof(scSC[iMovePos++]);
                m_aData.Add(cDT.Id, cDT);     
            }
            catch
            {
                MessageBox.DEBUG("属性脚本记录存在错误, " + i);
            } 
        }
    }

    public string f_GetName( int iId )
    {
        PropertyDT pDT = null;
        // TryGetValue leaves pDT null for an unknown id, which yields an empty name.
        m_aData.TryGetValue(iId, out pDT);
        if (pDT == null)
        {
            return string.Empty;
        }
        return pDT.strName;
    }

	//================================================
    /*
     * 功	能：得到技能属性对应角色属性的数值
     * 返回值 : fValue
    */

    public float f_GetMagic2RoleProperty(int iMagicProperty, int iRolePropery)
    {
        PropertyDT pDT = null;
        m_aData.TryGetValue(iMagicProperty, out pDT);
        if (pDT != null)
        {
            if (pDT.Id == iMagicProperty)
            {
                // iRolePropery selects the column: 0 returns fData0, up to 6 returning fData6. Any
                // other value, negative or above 6, falls through to -99.
                if (iRolePropery == 0)
                {
                    return pDT.fData0;
                }
                else if (iRolePropery == 1)
                {
                    return pDT.fData1;
                }
                else if (iRolePropery == 2)
                {
                    return pDT.fData2;
                }
                else if (iRolePropery == 3)
                {
                    return pDT.fData3;
                }
                else if (iRolePropery == 4)
                {
                    return pDT.fData4;
                }
                else if (iRolePropery == 5)
                {
                    return pDT.fData5;
                }
                else if (iRolePropery == 6)
                {
                    return pDT.fData6;
                }
            }
        }
        // -99 is the not-found value for both an unknown id and an out-of-range column, so callers
        // must test for it rather than for zero.
        return -99f;
    }


}
