namespace ccU3DEngine
{
    // 发送包头 wTemp 的地图分区
    public enum Bus_MapSub
    {
        MainMap = 0,
    }
}
