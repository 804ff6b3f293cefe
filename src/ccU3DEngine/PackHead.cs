using System.Runtime.InteropServices;

namespace ccU3DEngine
{
    // 接收包头 (服务器 -> 客户端), 18 字节, 小端. 格式见 ccSoket
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PackHead
    {
        public int iBodyLen;        // 包体长度
        public int iPackType;       // 消息号 (SocketCommand), ccSocketMessagePool 以它为键
        public int iRecvUserID;     // 接收者的用户Id (未指定为 0)
        public short iTemp;
        public short iTemp1;
        public short iTemp2;
    }
}
