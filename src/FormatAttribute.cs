/*
 * Turns a packed string of entries, each an id and a value, into an Attribute. f_Format splits the
 * text on "#", and f_Disp stores each entry in the matching field. Entries that repeat an id
 * overwrite the earlier value. The two f_DispItemData overloads add a bonus to an integer stat: a
 * value below 1 is taken as a fraction, and any other value as a flat amount.
 */
using System;

public class FormatAttribute
{
    public FormatAttribute()
    {

    }

    public static Attribute f_Format(string ppSQL)
    {
        Attribute tAttribute=new Attribute(0);
        // StringSplitOptions.None keeps empty pieces, so a trailing "#" still sends an empty entry
        // to f_Disp.
        string[] aData = ppSQL.Split(new string[]{"#"}, StringSplitOptions.None);
        for (int i = 0; i < aData.Length; i++)
        { 
            f_Disp(aData[i],ref tAttribute);
        }

        return tAttribute;
    }

    /// <summary>
    /// Parses one "id;value" entry. A recognised id writes its field by plain assignment, and an
    /// unrecognised id changes nothing. aData[1] is read without a length check, so any entry whose
    /// id matches must contain a semicolon and a value.
    /// </summary>
    private static void f_Disp(string ppSQL, ref Attribute tAttribute)
    { 
        string[] aData = ppSQL.Split(new string[]{";"}, StringSplitOptions.None);

        int iENum = ccMath.atoi(aData[0]);
        if (iENum == (int)EM_ATTRIBUTE.MONEY)
        {
            tAttribute.fMoney = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.DIAMOND)
        {
            tAttribute.fDiamond = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.NPCEXP)
        {
            tAttribute.fNpcExp = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.NPCHP)
        {
            tAttribute.fNpcHp = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.NPCATTACK)
        {
            tAttribute.fNpcAttack = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.BUILDEXP)
        {
           
            tAttribute.fBuildExp = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.BUILDHP)
        {
            tAttribute.fBuildHp = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.PLAYEREXP)
        {
            tAttribute.fPlayerExp = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.PLAYERPOWER)
        {
            tAttribute.fPlayerPower = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.PLAYERDATA)
        {
            tAttribute.fPlayerData = ccMath.atof(aData[1]);
        }
        else if (iENum == (int)EM_ATTRIBUTE.PLAYERFEATS)
        {
            tAttribute.fPlayerFeats = ccMath.atof(aData[1]);
        }
    }

    /// <summary>
    /// A fraction scales the current value: 200 with fData 0.25 becomes 200 + 50 = 250. A flat
    /// amount adds directly: 200 with fData 30 becomes 230. fData of exactly 1 adds 1, and any
    /// negative fData, even -5, takes the fraction branch.
    /// </summary>
    public static void f_DispItemData(ref int iAttributeData, float fData)
    {
        if (fData < 1)
        {
            // The cast truncates toward zero, so 7 with fData 0.2 adds (int)1.4 = 1.
            iAttributeData += (int)(iAttributeData * fData);
        }
        else
        {
            iAttributeData += (int)fData;
        }
    }

    /// <summary>
    /// Same rule as above, except the fraction is taken of iMaxData, not the current value. A
    /// current 300 with max 1000 and fData 0.1 becomes 300 + 100 = 400.
    /// </summary>
    public static void f_DispItemData(ref int iAttributeData, int iMaxData, float fData)
    {
        if (fData < 1)
        {
            iAttributeData += (int)(iMaxData * fData);
        }
        else
        {
            iAttributeData += (int)fData;
        }
    }
}
