using System.Runtime.InteropServices;

// GTC_BuildData 的一项: m_node_type 0 初始 1 新增 2 更新 3 删除 (eUpdateNodeType)
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BuildNode : SockBaseDT
{
    public int m_node_type;
    public sBuild m_build;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
