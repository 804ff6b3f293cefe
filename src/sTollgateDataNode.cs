/*
 * Packed wire record that pairs a node type with an inline sTollgate value.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sTollgateDataNode : SockBaseDT
{
    public int m_node_type;
    public sTollgate m_sTollgate;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}
