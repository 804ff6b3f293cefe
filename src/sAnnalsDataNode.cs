    /*
     * Packed 8-byte wire record of two ints: a node type, then an annal id.
     */
    using UnityEngine;
using System.Runtime.InteropServices;



[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sAnnalsDataNode : SockBaseDT
{
    public int m_node_type;
    public int m_annal_id;
    
    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
