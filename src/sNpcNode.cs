using System.Runtime.InteropServices;

// CMsg_GTC_NpcData / GTC_FriendHeroData 的一项: m_node_type 0 初始 1 新增 2 更新 3 删除
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sNpcNode : SockBaseDT
{
    public int m_node_type;
    public sNpc m_npc;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
