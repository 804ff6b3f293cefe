/*
 * Packed role summary read directly from packet bytes. Its name is a fixed 28-character inline
 * field, so the struct's byte size never depends on the name.
 */
using System.Runtime.InteropServices;

// 角色主信息 (GTC_RoleData 内, 天梯对手, 查找玩家); 名字可为 "帐号@昵称"
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sRoleMainInfo : SockBaseDT
{
    public int m_nRoleGUID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_szRoleName;
    public int m_nLevel;
    public int m_nFirstNpcId;
    public int m_nLadderNum;
    public int m_nRoleVipLv;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
