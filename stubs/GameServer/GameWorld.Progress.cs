// 替身: 游戏服务器的成长部分 (不是重写的服务器): 任务, 签名, 新手引导走到的段.
// 任务的 m_id 用 TaskSC Id (客户端领奖后按 TaskSC Id 删任务); 进度在 m_check1: TaskPoint "目标种类;目标Id;数量".
using System.Collections.Generic;
using ccU3DEngine;

namespace StandInServer
{
    public partial class GameWorld
    {
        // CTG_RequestTaskList: TaskSC 中没领过奖励的任务 (接受了的带进度, 其余未接受), GTC_TaskData node 0; 然后 OT_RequestTaskList
        [Request(SocketCommand.CTG_RequestTaskList)]
        public void f_TaskList(Account a, byte[] aBody, List<Packet> aPush)
        {
            List<SockBaseDT> aTask = new List<SockBaseDT>();
            foreach (string[] aRow in m_Sc["TaskSC"].m_aRows)
            {
                int iTaskId = int.Parse(aRow[0]);
                int iIndex = a.m_aTask.FindIndex(p => p.m_id == iTaskId);
                if (!a.m_aTaskDone.Contains(iTaskId))
                {
                    aTask.Add(new sTaskNode { m_task = iIndex >= 0 ? a.m_aTask[iIndex] : NewTask(iTaskId, eTaskState.sot_UNACCEPT) });
                }
            }
            aPush.Add(new Packet(SocketCommand.GTC_TaskData, f_List(aTask.ToArray())));
            PushResult(aPush, eMsgOperateType.OT_RequestTaskList, (int)eMsgOperateResult.OR_Succeed);
        }

        // CTG_RequestGiveTask: 没接受也没领过奖励的 TaskSC 任务接受为未完成, GTC_TaskData node 1 (客户端收到即接受成功);
        // 别的请求客户端没有可等的回应, 不回
        [Request(SocketCommand.CTG_RequestGiveTask)]
        public void f_GiveTask(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iTaskId = f_Int(aBody, 0);
            if (m_Sc["TaskSC"].f_Get(iTaskId) == null || a.m_aTaskDone.Contains(iTaskId) || a.m_aTask.Exists(p => p.m_id == iTaskId))
            {
                return;
            }
            sTask tTask = NewTask(iTaskId, eTaskState.sot_UNCOMPLETE);
            a.m_aTask.Add(tTask);
            aPush.Add(new Packet(SocketCommand.GTC_TaskData, f_List(new sTaskNode { m_node_type = 1, m_task = tTask })));
        }

        // 目标达成: 接受了的未完成任务中同一目标的进度加 1, 到 TaskPoint 的数量就完成; GTC_TaskData node 2
        void TaskProgress(Account a, eTaskCheckPointType eType, int iTargetId, List<Packet> aPush)
        {
            ScTable tTaskSC = m_Sc["TaskSC"];
            for (int i = 0; i < a.m_aTask.Count; i++)
            {
                sTask tTask = a.m_aTask[i];
                if (tTask.m_state != (int)eTaskState.sot_UNCOMPLETE || tTask.m_check1.m_enCheckPoint != (int)eType || tTask.m_check1.m_nID != iTargetId)
                {
                    continue;
                }
                tTask.m_check1.m_nValue++;
                if (tTask.m_check1.m_nValue >= ccMath.f_String2ArrayInt(tTaskSC.f_Str(tTaskSC.f_Get(tTask.m_id), "TaskPoint"), ";")[2])
                {
                    tTask.m_state = (int)eTaskState.sot_COMPLETE;
                    tTask.m_check1.m_nState = eTaskState.sot_COMPLETE;
                }
                a.m_aTask[i] = tTask;
                aPush.Add(new Packet(SocketCommand.GTC_TaskData, f_List(new sTaskNode { m_node_type = 2, m_task = tTask })));
            }
        }

        // CTG_RequestTaskAward: 完成了的任务给 TaskSC.DropOutID 的奖励, 只一次 (记为领过), 解锁 TaskSC.AddAnnals 的编年史;
        // 回 CTG_DropResult OT_GiveTask 和奖励表 (客户端随即删掉这个任务), 没完成的奖励表为空
        [Request(SocketCommand.CTG_RequestTaskAward)]
        public void f_TaskAward(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iTaskId = f_Int(aBody, 0);
            int iIndex = a.m_aTask.FindIndex(p => p.m_id == iTaskId && p.m_state == (int)eTaskState.sot_COMPLETE);
            List<basicNode2> aDrop = new List<basicNode2>();
            if (iIndex >= 0)
            {
                ScTable tTaskSC = m_Sc["TaskSC"];
                string[] aTask = tTaskSC.f_Get(iTaskId);
                a.m_aTask.RemoveAt(iIndex);
                a.m_aTaskDone.Add(iTaskId);
                aDrop = f_GiveDrop(a, tTaskSC.f_Int(aTask, "DropOutID"), aPush);
                int iAnnal = tTaskSC.f_Int(aTask, "AddAnnals");
                if (iAnnal > 0 && !a.m_aAnnals.Contains(iAnnal))
                {
                    a.m_aAnnals.Add(iAnnal);
                    aPush.Add(new Packet(SocketCommand.GTC_AnnalsData, f_List(new sAnnalsDataNode { m_node_type = 1, m_annal_id = iAnnal })));
                }
            }
            aPush.Add(new Packet(SocketCommand.CTG_DropResult, f_Int2((int)eMsgOperateType.OT_GiveTask, aDrop)));
        }

        // 任务的进度从 0 起: TaskPoint 的目标种类和 Id
        sTask NewTask(int iTaskId, eTaskState eState)
        {
            ScTable tTaskSC = m_Sc["TaskSC"];
            int[] aPoint = ccMath.f_String2ArrayInt(tTaskSC.f_Str(tTaskSC.f_Get(iTaskId), "TaskPoint"), ";");
            sTask tTask = new sTask();
            tTask.m_id = iTaskId;
            tTask.m_template_id = iTaskId;
            tTask.m_state = (int)eState;
            tTask.m_check_num = 1;
            tTask.m_check1.m_enCheckPoint = aPoint[0];
            tTask.m_check1.m_nID = aPoint[1];
            tTask.m_check1.m_nState = eState;
            return tTask;
        }

        // CTG_ChangeRoleSignature: 记下签名 (屏蔽词客户端已用 UITools.IsLegal 挡下), 登陆时随角色数据发回; 回 OT_ChangeRoleSignature
        [Request(SocketCommand.CTG_ChangeRoleSignature)]
        public void f_ChangeSignature(Account a, byte[] aBody, List<Packet> aPush)
        {
            a.m_strSignature = f_Read<sChangeSign>(aBody).m_strSign;
            PushResult(aPush, eMsgOperateType.OT_ChangeRoleSignature, (int)eMsgOperateResult.OR_Succeed);
        }

        // CTG_ChangeRoleNewBieGuide: 新手引导走到的段 (-99 走完了), 登陆时作 m_iStudyStep 发回; 客户端不等回应
        [Request(SocketCommand.CTG_ChangeRoleNewBieGuide)]
        public void f_NewBieGuide(Account a, byte[] aBody, List<Packet> aPush)
        {
            a.m_iStudyStep = f_Int(aBody, 0);
        }
    }
}
