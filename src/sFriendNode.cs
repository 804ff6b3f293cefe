/*
 * Packed wire record for one friend entry: two ints, a 28-byte name buffer, then five ints, 56
 * bytes in declared order.
 */
using UnityEngine;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sFriendNode : SockBaseDT
{
    public int m_node_type;

    public int m_nRoleGUID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_szRoleName;
    public int m_nLevel;
    public int m_nFirstNpcId;
    public int m_nLadderNum;
    public int m_nRoleVipLv;
	public int m_friendly_degree;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
