/*
 * Parses a text table of campaign stages into StateDT records and serves lookups over them.
 * f_LoadSCForData hands the text to DispSaveData, which turns each row into a record and passes it
 * to SaveStateDT. SaveStateDT files the same object both in a flat list kept in load order and in
 * a per-Race list. f_Get scans the flat list, while f_GetPlayerWorld and f_GetList search one
 * Race's list. Nothing is cleared before loading, so a second load appends to the first.
 */
using System;
using System.Collections.Generic;

/*===============================================================
** 战役关卡
================================================================*/
public class StateSC
{
    /// <summary>
    /// Every stored stage in load order; duplicate Ids are kept, so an Id lookup returns the first
    /// one loaded.
    /// </summary>
    private List<StateDT> m_aData        = new List<StateDT>();
    /// <summary>
    /// Maps a Race value to its stages in load order; these are the same objects held in m_aData,
    /// so a change made through either shows in both.
    /// </summary>
    private Dictionary<int, List<StateDT>> n_dicRace = new Dictionary<int,List<StateDT>>();

    public StateSC() 
    {
    }

    public void f_LoadSCForData(string ppSQL)
    {

        DispSaveData(ppSQL);
    }

    private void DispSaveData(string ppSQL)
    {
        // Only the piece after the first "1#QW" is read and anything after a second one is
        // ignored; if the separator is absent this indexing throws outside the per-row try and
        // ends the whole load.
        string[] acSaveField = ppSQL.Split(new string[] { "1#QW" }, StringSplitOptions.None);
        string[] acRowStr = acSaveField[1].Split(new string[] { "|" }, StringSplitOptions.None);
        for (int i = 0; i < acRowStr.Length; i++)
        {
            // Any exception while reading a row, such as too few fields or an unparsable value,
            // drops just that row; SaveStateDT runs last, so a half-read row is never stored.
            try
            {
                if (acRowStr[i] == string.Empty)
                {
                    MessageBox.DEBUG("State脚本存在空记录");
                    continue;
                }
                string[] acField = acRowStr[i].Split(new string[] { "@," }, StringSplitOptions.None);
                int iCode = 0;
                StateDT pc = new StateDT();
                pc.m_iStateType         = 0;

                pc.Id                   = ccMath.atoi(acField[iCode++]);
                if (CheckEro.f_CheckId(pc.Id) == false)
                {
                    MessageBox.DEBUG("State脚本Id错误");
                    continue;
                }
                pc.strName              = acField[iCode++];
                pc.strStateName         = acField[iCode++];
                pc.LoadReadme           = acField[iCode++];
                pc.LoadPngID            = ccMath.atoi(acField[iCode++]);
                pc.MapID                = ccMath.atoi(acField[iCode++]);
                pc.Race                = ccMath.atoi(acField[iCode++]);
                pc.MapName              = acField[iCode++];
                pc.Mode                 = ccMath.atoi(acField[iCode++]);
                pc.Difficulty           = ccMath.atoi(acField[iCode++]);
                pc.PassNumber           = ccMath.atoi(acField[iCode++]);
                pc.sBattleClass         = acField[iCode++];

                // Both buff ids come from one field; if it yields fewer than two numbers the
                // indexing throws and the catch drops the whole row.
                int[] Buff               = ccMath.f_String2ArrayInt(acField[iCode++], ";");
                pc.NpcBuffID            = Buff[0];
                pc.PlayerBuffID         = Buff[1];

                int[] RequiredLV            = ccMath.f_String2ArrayInt(acField[iCode++], ";");
                // Only exactly two numbers give a level range, e.g. [10, 20] sets start 10 and end
                // 20; any other count leaves both at 0 instead of failing the row.
                if (RequiredLV.Length == 2)
                {
                    pc.RequiredLV_Start         = RequiredLV[0];
                    pc.RequiredLV_End           = RequiredLV[1];
                }
                else
                {
                    pc.RequiredLV_Start         = 0;
                    pc.RequiredLV_End           = 0;
                }
                pc.AchievementID        = ccMath.atoi(acField[iCode++]);
                pc.OpenLock             = ccMath.atoi(acField[iCode++]);
                pc.EnargyPoint          = ccMath.atoi(acField[iCode++]);
                pc.AwardEXP             = ccMath.atoi(acField[iCode++]);
                pc.AwardItemID          = ccMath.atoi(acField[iCode++]);
                pc.AwardStateId         = acField[iCode++];
                pc.WinConditions        = acField[iCode++];
                pc.LoseConditions       = acField[iCode++];
                pc.StateIcon            = ccMath.atoi(acField[iCode++]);
                pc.BeginMessage         = acField[iCode++];
                pc.EndMessage           = acField[iCode++];
                pc.StartPoint           = acField[iCode++];
                pc.TaskID               = ccMath.atoi(acField[iCode++]);
                pc.WinMessage           = acField[iCode++];
                pc.LoseMessage          = acField[iCode++];
                pc.TimeLimit            = acField[iCode++];
                pc.BossSound            = ccMath.f_String2ArrayInt(acField[iCode++], ";");
                pc.End2Message          = acField[iCode++];

                pc.DeleteStateId         = ccMath.atoi(acField[iCode++]);
                pc.DropShow             = acField[iCode++];

                pc.PathPoint             = acField[iCode++];
                pc.m_iStateScType        = 0;

                pc.EndDelay             = ccMath.atoi(acField[iCode++]);
                pc.BGMusic              = ccMath.atoi(acField[iCode++]);

                SaveStateDT(pc);
            }
            catch
            {
                MessageBox.DEBUG("State脚本记录存在错误");
            }
        }
        f_GetList(1,1);
    }

    private void SaveStateDT(StateDT tStateDT)
    {
        List<StateDT> aiMap = null;
        if(n_dicRace.TryGetValue(tStateDT.Race, out aiMap) == true)
        {
            aiMap.Add(tStateDT);
        }
        else
        {
            aiMap = new List<StateDT>();
            aiMap.Add(tStateDT);
            n_dicRace.Add(tStateDT.Race, aiMap);
        }
        m_aData.Add(tStateDT);
    }

    /// <summary>
    /// Searches only the Race 0 list, so a stage with this Id filed under another Race is not found
    /// and null is returned.
    /// </summary>
    public StateDT f_GetPlayerWorld(int iId)
    {
        List<StateDT> map;
        if (n_dicRace.TryGetValue(0, out map) == true)
        {
            foreach (StateDT pp in map)
            {
                if (pp.Id == iId)
                {
                    return pp;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when no stage has this Race but an empty list when the Race exists and none
    /// match the difficulty, so callers must handle both; the items are the shared stage objects.
    /// </summary>
    public List<StateDT> f_GetList(int iRaceId, int iDifficulty)
    {
        List<StateDT> aiMap = null;
        List<StateDT> ret   = null;
        if (n_dicRace.TryGetValue(iRaceId, out aiMap) == true)
        {
            ret = new List<StateDT>();
            foreach (StateDT pp in aiMap)
            {
                if (pp.Difficulty == iDifficulty)
                {
                    ret.Add(pp);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Linear scan over every stage regardless of Race; a miss logs the Id and returns null.
    /// </summary>
    public StateDT f_Get(int iId)
    {
        foreach (StateDT pp in m_aData)
        {
            if (pp.Id == iId)
            {
                return pp;
            }
        }
        MessageBox.DEBUG("无效的关卡Id " + iId);
        return null;
    }
}
