/*
 * Moves units that stand near a door-type building onto its door point and sends each along a
 * random path, once the building's AI has been switched on. f_OpenAI must be called before
 * f_Update does anything. Each frame DoAI gathers units within the building's range and keeps only
 * those CheckDestTeamIsOK accepts for the building's target team.
 */
using UnityEngine;
using System.Collections.Generic;
public class BuildAI
{
    private Build m_hBuildParent;
    /// <summary>
    /// Stays false until f_OpenAI is called, and nothing here sets it back to false.
    /// </summary>
    private bool m_bHaveAI = false;
    public BuildAI(Build tBuild)
    {
        m_hBuildParent = tBuild;
    }
    public void f_OpenAI()
    {
        m_bHaveAI = true;
    }
    public void f_Update()
    {
        if (m_bHaveAI)
        {
            DoAI();
        }
    }
    private void DoAI()
    {
        int iDestTeam = m_hBuildParent.f_GetDestTeam();
        // Only OBJECT_POSDOOR buildings act, so other build types do nothing each frame.
        if (m_hBuildParent.f_GetBuildInfor().m_iBuildType == EM_BUILD_TYPE.OBJECT_POSDOOR)
        {
            List<MonsterPoolDT> tMPDTRangList;
            // The search centre is the building position with z moved by -0.15.
            Vector3 tRolePos = new Vector3(this.m_hBuildParent.transform.position.x,
                                                       this.m_hBuildParent.transform.position.y,
                                                       this.m_hBuildParent.transform.position.z - 0.15f);
            tMPDTRangList = RoleTools.f_GetRangEffectRole(tRolePos,
                                                         -99,
                                                         m_hBuildParent.f_GetBuildInfor().m_BuildDT.Range);
            if (tMPDTRangList.Count > 0)
            {
                foreach (MonsterPoolDT tMonsterPoolDT in tMPDTRangList)
                {
                    if (CheckDestTeamIsOK(iDestTeam, tMonsterPoolDT))
                    {
                        RoleControl tRoleControl = RoleTools.f_GetRoleControl(tMonsterPoolDT);
                        if (tRoleControl != null)
                        {
                            // A matching unit is stopped, placed at the door, then given a path id
                            // fetched separately for each unit.
                            tRoleControl.f_StopWalk();
                            tRoleControl.f_SetPos(m_hBuildParent.f_GetPostDoor());
                            //随机路径终点位置寻路
                            tRoleControl.f_SetRandPath(m_hBuildParent.f_GetNextRandPathId());
                        }
                    }
                }
            }
        }
    }
    //检查队伍是否可选择
    private bool CheckDestTeamIsOK(int iDestTeam, MonsterPoolDT tMonsterPoolDT)
    {
        // With -98 and building user 5, a unit with user 7 passes, but units with user 5, 0 or -99
        // fail. With -99 or 0, only units whose user id equals that value pass. Any other team
        // value accepts every unit.
        if (iDestTeam == -99)
        {
            if (tMonsterPoolDT.m_iUserId == -99)
            {
                return true;
            }
        }
        else if (iDestTeam == -98)
        {
            if (tMonsterPoolDT.m_iUserId == 0)
            {
                return false;
            }
            
            if (tMonsterPoolDT.m_iUserId != -99 &&
                tMonsterPoolDT.m_iUserId != this.m_hBuildParent.f_GetBuildInfor().m_iUserId)
            {
                return true;
            }
        }
        else if (iDestTeam == 0)
        {
            if (tMonsterPoolDT.m_iUserId == 0)
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        // Reached when a branch above matched no unit, so the unit is rejected.
        return false;
    }
}
