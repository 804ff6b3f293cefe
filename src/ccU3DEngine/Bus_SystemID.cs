namespace ccU3DEngine
{
    // 发送包头 byVar 的子系统号 (游戏服的包用 8)
    public enum Bus_SystemID
    {
        SYSTEM_ID_Chat = 9,
    }
}
