/*
 * Packed ladder result record: the enemy oid, the map id and an operation result enum, in that
 * order.
 */
using System.Runtime.InteropServices;

// 响应网络数据结构

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct stLadderRet : SockBaseDT
{
    public int /*Oid*/		m_nEnemyOid;	///< 敌人oid
    public int /*int*/		m_nMapId;
    public eMsgOperateResult		m_nResult;
    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}
