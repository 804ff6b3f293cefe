/*
 * Packed wire structs for guild records, guild creation, notice changes and guild list entries.
 * The file also holds player signatures, a random role name and two plain integer nodes. Each
 * struct lays out its fields in declared order with no padding and stores strings as fixed inline
 * Ansi buffers.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Same 8-byte shape as basicNode: two Int32s.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct basicNode3 : SockBaseDT
{
    public Int32 value1;
    public Int32 value2;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}

/// <summary>
/// A single Int32, 4 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct basicNode1 : SockBaseDT
{
    public Int32 value1;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}

/// <summary>
/// Eleven ints (44 bytes), then the 28-byte name and 64-byte announcement buffers, 136 bytes in
/// all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sGuild : SockBaseDT
{
    public int m_id;
    public int m_owner_id;
    public int m_template_id;
    public int m_level;
    public int m_exp;
    public int m_logo_id;
    public int m_hp;
    public int m_value1;
    public int m_value2;
    public int m_value3;
    public int m_value4;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_name;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string m_announcement;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}

/// <summary>
/// Declared without an access modifier, so it is internal to the assembly, as are the next four
/// structs. Five ints and a 28-byte name make 48 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct sGuildMember : SockBaseDT
{
    public int m_node_type;
    public int m_id;
    public int m_nFirstNpcId;//首发精灵
    public int m_nGuildType;
    public int m_nGuildContribution;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_name;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}

/// <summary>
/// 8 + 28 = 36 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct stCreateGuild : SockBaseDT
{
    public int m_iUserid;
    public int m_iLogoId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_name;
    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}

/// <summary>
/// 8 + 64 = 72 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct stChangeNotice : SockBaseDT
{
    public int m_iUserid;
    public int m_iUnionId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string strNotice;
    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}

/// <summary>
/// The name sits between m_id and m_level, so the fields start at byte offsets 0, 4, 32, 36 and 40,
/// 44 bytes in total. Reordering the fields would shift every later offset.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct sGuildListData : SockBaseDT
{
    public int m_id;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_name;
    public int m_level;
    public int m_iLogo;
    public int m_member_num;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}

/// <summary>
/// 4 + 64 = 68 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct sSignature : SockBaseDT
{
    public int m_iUserId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cSignature;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}

/// <summary>
/// Holds only a 28-byte name buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sRandName : SockBaseDT 
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_szRoleName;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}
