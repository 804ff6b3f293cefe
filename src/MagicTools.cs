/*
 * Static checks on skill data: whether a string contains the letter M, and whether a MagicDT's
 * casting type is the summon-slave kind.
 */
using UnityEngine;

/// <summary>
/// 技能工具类
/// </summary>
public class MagicTools
{
    public static bool f_CheckIsMagic2(string strMagic)
    {
        // Case-sensitive and position-free, so both "M" and "AM3" pass.
        if (strMagic.IndexOf("M") != -1)
        {
            return true;
        }
        return false;
    }

    public static bool f_CheckIsSunmmon(MagicDT tMagicDT)
    {
        if (tMagicDT.CastingType == (int)EM_MagicType.SummonSlave)
        {
            return true;
        }
        return false;
    }
}
