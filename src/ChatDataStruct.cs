/*
 * Declares fixed-layout value types exchanged with the chat server. Each is packed with no
 * padding, so its byte image matches the wire format field for field, and each implements
 * SockBaseDT.Clone as a boxed memberwise copy.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

#region 世界频道聊天信息

/// <summary>
/// Sequential layout with Pack 1 keeps the fields in declared order with no gaps. ByValTStr strings
/// are inline fixed buffers in the default Ansi charset, one byte per character, so this struct is
/// 4 + 20 + 8 = 32 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sChatSvrInfor : SockBaseDT
{
    public Int32 m_wPort;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
    public string m_szIP;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
    public string m_strCheckString;

    public SockBaseDT Clone()
    {
        // MemberwiseClone boxes a copy of the struct's value. The string fields refer to immutable
        // strings, so changes to the original never reach the copy.
        SockBaseDT stScreenData = (SockBaseDT)this.MemberwiseClone();
        return stScreenData;
    }
}

/// <summary>
/// 4 + 8 = 12 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sLoginChatSvr : SockBaseDT
{
    public Int32 m_iUserId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
    public string m_strCheckString;

    public SockBaseDT Clone()
    {
        SockBaseDT stScreenData = (SockBaseDT)this.MemberwiseClone();
        return stScreenData;
    }
}

/// <summary>
/// The 64-bit id comes first, then eight 32-bit fields: 8 + 32 = 40 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sMSG_CChatMsg : SockBaseDT
{
    public Int64 id;
    public Int32 sender_id;
    public Int32 sender_first_hero_id;
    public Int32 type;
    public Int32 priority;
    public Int32 addressee_id;
    public Int32 sender_time;
    public Int32 type_item;
    public Int32 iLv;

    public SockBaseDT Clone()
    {
        SockBaseDT stScreenData = (SockBaseDT)this.MemberwiseClone();
        return stScreenData;
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct stEnterChatSvrRelt : SockBaseDT
{
    public Int32 iUserId;
    public Int32 iResult;

    public SockBaseDT Clone()
    {
        SockBaseDT stScreenData = (SockBaseDT)this.MemberwiseClone();
        return stScreenData;
    }
}

/// <summary>
/// 4 + 64 = 68 bytes. A sign longer than the buffer is truncated when marshalled.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sChangeSign : SockBaseDT
{
    public Int32 m_iUserId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string m_strSign;

    public SockBaseDT Clone()
    {
        SockBaseDT stScreenData = (SockBaseDT)this.MemberwiseClone();
        return stScreenData;
    }
}
#endregion
