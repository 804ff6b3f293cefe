using System.Collections;

namespace ccU3DEngine
{
    // 带两个整数与一组结构的回调 (ccSocketMessagePool 的 Int2/Int3 消息: iData1, 个数, 结构表)
    public delegate void ccCallback_Int2(int iData1, int iData2, ArrayList aData);
}
