/*
 * Fixed-layout account messages for creating an account and for entering the game. With Pack = 1
 * there is no padding, so AccountCreate takes 28 + 28 = 56 bytes and AccountEnter takes 4 + 28 +
 * 28 + 4 + 8 = 72 bytes.
 */
using UnityEngine;
using System.Runtime.InteropServices;

#region 创角

//创角消息结构体
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CMsg_CTG_AccountCreate
{
    /// <summary>
    /// ByValTStr keeps at most 27 characters plus a terminator in these 28 bytes, and longer text
    /// is cut.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_strAccount;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_strPassword;
}

#endregion

#region 登录
//登录消息结构体
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CMsg_CTG_AccountEnter
{
    public int m_state;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_strAccount;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_strPassword;
    public int m_dwServerID;
    public long m_GamePlayerPoint;
}

#endregion
