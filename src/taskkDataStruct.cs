/*
 * Packed wire records for tasks. sTaskNode holds a node type and an inline sTask, and
 * sTaskListNode holds a node type and a task id in 8 bytes.
 */
using UnityEngine;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sTaskNode : SockBaseDT
{
    public int m_node_type;
    public sTask m_task;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}
;
//任务列表
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sTaskListNode : SockBaseDT
{
    public int m_node_type;
    public int  m_task_id;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
}
;
