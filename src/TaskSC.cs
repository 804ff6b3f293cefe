/*
 * Parses the task table into TaskDT records held in a dictionary keyed by Id, and looks them up by
 * Id. Each row after the "1#QW" separator is split into fields read in fixed order. A row that is
 * empty, fails the Id check, is too short or cannot be parsed is skipped with a debug message
 * while the other rows still load.
 */
using System;
using System.Collections.Generic;

/*===============================================================
** 任务脚本
================================================================*/
public class TaskSC
{
    /// <summary>
    /// Dictionary.Add throws on a repeated key, so the first row with a given Id wins and later
    /// ones are dropped by the catch. The map is never cleared, so a second load only adds Ids not
    /// already present.
    /// </summary>
    private Dictionary<int, TaskDT> m_aData         = new Dictionary<int, TaskDT>();

    public TaskSC() 
    {
    }

    public void f_LoadSCForData(string ppSQL)
    {

        DispSaveData(ppSQL);
    }

    private void DispSaveData(string ppSQL)
    {
        string[] acSaveField = ppSQL.Split(new string[] { "1#QW" }, StringSplitOptions.None);
        // If the separator is missing there is no second piece, and this indexing throws outside
        // the per-row try, ending the load before any row is read.
        string[] acRowStr = acSaveField[1].Split(new string[] { "|" }, StringSplitOptions.None);
        for (int i = 0; i < acRowStr.Length; i++)
        {
            try
            {
                if (acRowStr[i] == string.Empty)
                {
                    MessageBox.DEBUG("Buff脚本存在空记录");
                    continue;
                }
                string[] acField = acRowStr[i].Split(new string[] { "@," }, StringSplitOptions.None);
                int iCode = 0;
                TaskDT pc = new TaskDT();
                pc.Id                   = ccMath.atoi(acField[iCode++]);
                if (CheckEro.f_CheckId(pc.Id) == false)
                {
                    MessageBox.DEBUG("Buff脚本Id错误");
                    continue;
                }
                pc.TaskName             = acField[iCode++];
                pc.TaskTip              = acField[iCode++];
                pc.TaskDescribe         = acField[iCode++];
                pc.UnReachMessage       = acField[iCode++];
                pc.GetTaskMessage       = acField[iCode++];
                pc.AcceptMessage        = acField[iCode++];
                pc.SubmitTaskMessage    = acField[iCode++];
                pc.FinishMessage        = acField[iCode++];
                pc.DropOutID            = ccMath.atoi(acField[iCode++]);
                pc.GiveSkill            = ccMath.atoi(acField[iCode++]);
                pc.GiveTask             = acField[iCode++];
                pc.TaskAuto             = ccMath.atoi(acField[iCode++]);
                pc.TaskType             = ccMath.atoi(acField[iCode++]);
                pc.PreCondition         = acField[iCode++];
                pc.TaskPoint            = acField[iCode++];
                pc.Note                 = ccMath.atoi(acField[iCode++]);
                pc.Achievement          = ccMath.atoi(acField[iCode++]);

                pc.AddAnnals            = ccMath.atoi(acField[iCode++]);
                pc.AnnalsMessage        = acField[iCode++];

                pc.NpcBook              = ccMath.atoi(acField[iCode++]);
                pc.LogoTip              = acField[iCode++];

                pc.sDestroyType         = acField[iCode++];
                pc.sShortcut            = acField[iCode++];
                pc.iTaskIcon            = ccMath.atoi(acField[iCode++]);

                // Stored only after every field has been read, so a row failing partway leaves
                // nothing behind.
                m_aData.Add(pc.Id, pc);
            }
            catch
            {
                MessageBox.DEBUG("Buff脚本记录存在错误");
            }
        }
    }

    /// <summary>
    /// Returns null when no task has this Id, without logging.
    /// </summary>
    public TaskDT f_Get(int iId)
    {
        TaskDT pcData = null;
        m_aData.TryGetValue(iId, out pcData);
        return pcData;
    }
}
