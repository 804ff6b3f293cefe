using System.Runtime.InteropServices;

namespace ccU3DEngine
{
    // 发送包头 (客户端 -> 服务器), 8 字节, 小端. 格式见 ccSoket
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NetMsgHead
    {
        public byte byHostCmd;          // 主命令 (SocketCommand.MSG_CGameMsg)
        public byte byVar;              // 子系统 (游戏 8, 聊天 Bus_SystemID.SYSTEM_ID_Chat)
        public ushort wAssistantCmd;    // 消息号 (SocketCommand)
        public ushort wLen;             // 包体长度, 由 ccSoket.f_CreateSocketPack 填写
        public ushort wTemp;            // 地图分区 (Bus_MapSub)
    }
}
