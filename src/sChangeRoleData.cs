/*
 * Network item holding one changed role attribute: a packed, sequential struct that listeners read
 * from packet bytes and receive as a clone.
 */
using System.Runtime.InteropServices;

// CMsg_GTC_ChangeRoleData 的一项: 角色某项属性的新值
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sChangeRoleData : SockBaseDT
{
    public eChangeRoleDataType m_eChangeType;
    public int m_dwValue;

    // 属性名 (调试显示)
    public string f_GetDataType()
    {
        return m_eChangeType.ToString();
    }

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
