/*
 * Holds the login role data the server sends, a main and a sub info block in packed sequential
 * layout.
 */
using System.Runtime.InteropServices;

// GTC_RoleData: 登陆后的角色数据
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CMsg_GTC_AccountLoginRelt : SockBaseDT
{
    public sRoleMainInfo m_sMainInfo;
    public sRoleSubInfo m_sSubInfo;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
