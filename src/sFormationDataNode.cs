/*
 * Packed wire record for one formation. It holds 21 ints in declared order, 84 bytes: node type,
 * key and owner, then three hero slots, twelve npc slots and three item slots.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sFormationDataNode : SockBaseDT
{
    public int m_node_type;
    public int m_key;
    public int m_owner_id;
    public int m_hero_list1;
    public int m_hero_list2;
    public int m_hero_list3;
    public int m_npc_list1;
    public int m_npc_list2;
    public int m_npc_list3;
    public int m_npc_list4;
    public int m_npc_list5;
    public int m_npc_list6;
    public int m_npc_list7;
    public int m_npc_list8;
    public int m_npc_list9;
    public int m_npc_list10;
    public int m_npc_list11;
    public int m_npc_list12;
    public int m_item_list1;
    public int m_item_list2;
    public int m_item_list3;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}
