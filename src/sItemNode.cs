using System.Runtime.InteropServices;

// CMsg_GTC_ItemData 的一项: m_node_type 0 初始 1 新增 2 更新 3 删除; m_operate_type 是引起变化的操作
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sItemNode : SockBaseDT
{
    public int m_node_type;
    public sItem m_item;
    public eMsgOperateType m_operate_type;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
