namespace ccU3DEngine
{
    // ccSoket 收到一个包后在游戏线程上调用的路由 (见 ccSoket 顶部的包格式)
    // iResult: 包的字节数, 连接断开时为 -1; bytes 从包体开始; stNetMsgHead 是同一个包按发送包头的写法 (命令号与长度); wTemp: 本连接收到的第几个包
    public delegate void ccSocketRouter(int iResult, PackHead stHead, byte[] bytes, NetMsgHead stNetMsgHead, ushort wTemp);
}
