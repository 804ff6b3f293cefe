using System.Runtime.InteropServices;

// GTC_AccountEnterResult: 登陆结果 (m_result 0 成功, 否则 eMsgOperateResult) 与服务器时间 (Unix 秒)
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CMsg_GTC_LoginRelt : SockBaseDT
{
    public int m_result;
    public int m_iServerTime;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
