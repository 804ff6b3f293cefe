/*
 * Plain data structs for game records. Most use sequential layout with Pack = 1, so their fields
 * sit back to back in declared order with no padding. Those packed structs hold only 4-byte
 * numbers, int-backed enums and fixed-size strings, so each has a byte size that follows from its
 * fields. sTask nests five sCheck values inline, and sGuildData wraps one sGuild. The remaining
 * structs declare no explicit layout and some hold Unity or list references.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public struct DieDT
{
    public EffectDT m_EffectDT;
    public List<Sprite> m_aDieSprite;
}

internal struct PngAtlasDT
{
    public int iId;
    public int iStartId;
    public int iEndId;
    public UIAtlas m_Atlas;
    public UIAtlas m_Atlas_S;
}

/// <summary>
/// Sixteen 4-byte fields, so the packed struct is 64 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sBuild
{
    public int m_id;
    public int m_owner_id;
    public int m_template_id;
    public float m_x;
    public float m_y;
    public float m_z;
    public int m_exp;
    public float m_monster_x;
    public float m_monster_y;
    public float m_monster_z;
    public int m_current_monster;
    public int m_iMapBuildId;
    public int m_build_lv;
    public int m_produce_count;
    public int m_last_time;
    public int m_create_time;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCheck
{
    /// <summary>
    /// Four 4-byte fields make 16 bytes. m_nState is an int-backed enum, so it also takes 4 bytes,
    /// with named values 0, 2, 5 and 6.
    /// </summary>
    public int m_enCheckPoint;
    public int m_nID;
    public int m_nValue;
    public eTaskState m_nState;
}

/// <summary>
/// This struct has no Pack setting, but every field is an int or an int array. When marshaled, the
/// arrays are laid inline with 3, 12 and 3 slots, giving 2 + 18 ints, or 80 bytes.
/// </summary>
public struct sFormation
{
    public int m_key;
    public int m_owner_id;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] m_hero_list;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public int[] m_npc_list;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] m_item_list;
}

internal struct sGuildData
{
    public sGuild m_sGuild;
}

/// <summary>
/// Five ints, so 20 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sItem
{
    public int m_id;
    public int m_owner_id;
    public int m_template_id;
    public int m_num;
    public int m_used;
}

/// <summary>
/// Thirteen ints, so 52 bytes. The four skill slots are separate fields, which keeps the layout
/// flat.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sNpc
{
    public int m_id;
    public int m_owner_id;
    public int m_template_id;
    public int m_exp;
    public int m_equip_id;
    public int m_add_hp;
    public int m_add_attack_num;
    public int m_type;
    public int m_owner_build_id;
    public int m_Skill_1;
    public int m_Skill_2;
    public int m_Skill_3;
    public int m_Skill_4;
}

/// <summary>
/// One int followed by 28, 28 and 48 single-byte characters under the default ANSI charset, 108
/// bytes in all. Each string keeps at most SizeConst minus one characters plus a terminator.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sPrivInfo
{
    public int m_dwAccountId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_szAccountName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_szPassword;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
    public string m_szUserLocalId;
}

/// <summary>
/// Eighteen ints (72 bytes), then a 64-byte signature string, then nine more ints (36 bytes), so
/// 172 bytes in all under ANSI.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sRoleSubInfo
{
    public int m_nRoleExp;
    public int m_nDiamond;
    public int m_nMoney;
    public int m_nMapId;
    public int m_nEnergy;
    public int m_nCarryNum;
    public int m_nItemBagLimit;
    public int m_nBuildLimit;
    public int m_nReviveNum;
    public int m_nFormationId;
    public int m_nAchievementNum;
    public int m_nExploitNum;
    public int m_nStandingsNum;
    public int m_nRankId;
    public int m_nRankingNum;
    public int m_nGuildId;
    public int m_nGuildType;
    public int m_nGuildContribution;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string m_strSignatur;
    public int m_nEnergyTimes;
    public int m_nGoldTimes;
    public int m_iStudyStep;
    public int m_nBagExpandTimes;
    public int m_nSignIndex;
    public int m_nCanGainGold;
    public int m_nVipExp;
    public int m_nClientCache1;
    public int m_nClientCache2;
}

/// <summary>
/// Four ints followed by five inline 16-byte sCheck values, so 16 + 80 = 96 bytes. The checks are
/// separate fields, so code reaches each one by name, not by index.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sTask
{
    public int m_id;
    public int m_template_id;
    public int m_state;
    public int m_check_num;
    public sCheck m_check1;
    public sCheck m_check2;
    public sCheck m_check3;
    public sCheck m_check4;
    public sCheck m_check5;
}

/// <summary>
/// Four ints, so 16 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sTollgate
{
    public int m_template_id;
    public int m_state;
    public int m_map_id;
    public int m_num;
}

public struct stUseGood
{
    public int iKeyId;
    public int iNum;
}
