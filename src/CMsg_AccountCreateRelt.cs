using System.Runtime.InteropServices;

// GTC_AccountCreateRelt: 建号结果 (m_result 0 成功, 否则 eMsgOperateResult); 也是 CTG_ChangeRoleName 的请求体 (m_result = 用户Id, m_strAccount = 新名字)
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CMsg_AccountCreateRelt : SockBaseDT
{
    public int m_result;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
    public string m_strAccount;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
