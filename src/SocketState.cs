// 登陆后各块初始数据是否已收到 (GameSocket.CheckGameDataRecvIsOK)
public class SocketState
{
    public bool m_PlayerData;
    public bool m_BuildData;
    public bool m_NpcData;
    public bool m_GoodsData;
    public bool m_BattleTeamData;
    public bool m_StateData;

    // 六块都到了才算登陆完成
    public bool f_IsSuc()
    {
        // Any one flag still false keeps login pending, e.g. five blocks received but m_StateData
        // false returns false.
        return m_PlayerData && m_BuildData && m_NpcData && m_GoodsData && m_BattleTeamData && m_StateData;
    }
}
