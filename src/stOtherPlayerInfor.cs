/*
 * Another player's profile: the packed role summary comes first, then three ints, matching the
 * packet body byte for byte.
 */
using System.Runtime.InteropServices;

// GTC_RequestPlayerInfoResult: 其他玩家的信息
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct stOtherPlayerInfor : SockBaseDT
{
    public sRoleMainInfo m_sMainInfo;
    public int m_nExploitNum;
    public int m_nAchievementNum;
    public int m_nRankId;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
