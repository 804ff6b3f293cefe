/*
 * Static movement helpers for the AI. They decide whether a role runs automatic AI, pick an
 * unblocked point near a position on the current path grid, and query the grid and map for
 * blocking and the nearest random path.
 */
using UnityEngine;
 
public class BaseAITools  {
    /// <summary>
    /// When global auto-AI is 1, every role is automatic. Otherwise only the local player's own
    /// hero returns false, while another user's hero or any monster returns true.
    /// </summary>
    public static bool f_CheckRoleIsUseAutoAI2(RoleControl tRoleControl)
    {
        if (StaticValue.m_iAutoAI == 1)
        {
            return true;
        }
        else
        {
            if (tRoleControl.f_Get_MonsterPoolDT().m_iUserId == StaticValue.m_PlayerDT.m_iUserId && tRoleControl.f_Get_MonsterPoolDT().m_Role_Type == EM_ROLE_TYPE.HERO)
            {
                return false;
            }
        }
        return true;
    }
    //取得任意的一个点
    public static Vector3 f_GetRandPos(Vector3 Pos, float iDis = 0.5f, int iStartIndex = -99)
    {
        int iPosIndex = -99;
        int iMaxTime = 0;
        Vector3 DefaultPos = Pos;
        // Without a start index the direction is random in 0–6, because the int Range excludes 7.
        // With a start index, a random 0–6 is added and the sum is wrapped by 7 only when it is
        // above 7. For example, 5 + 4 = 9 becomes 2, while 3 + 4 = 7 stays 7.
        if (iStartIndex == -99)
        {
            iPosIndex = UnityEngine.Random.Range(0, 7);
        }
        else
        {
            iStartIndex = iStartIndex + UnityEngine.Random.Range(0, 7);
            if (iStartIndex > 7)
            {
                iPosIndex = iStartIndex % 7;
            }
            else
            {
                iPosIndex = iStartIndex;
            }
        }
        // The step length is drawn once, anywhere from 0 up to iDis.
        iDis = UnityEngine.Random.Range(0f, iDis);
        while (iMaxTime < 7)//只搜7次
        {
            // The height is pinned to the monster plane before each block test.
            Pos.y = ConstCode.MONSTER_Y;
            if (iPosIndex == 0)
            {
                Pos.z -= iDis;
            }
            else if (iPosIndex == 1)
            {
                Pos.x += iDis;
            }
            else if (iPosIndex == 2)
            {
                Pos.z += iDis;
            }
            else if (iPosIndex == 3)
            {
                Pos.x -= iDis;
            }
            else if (iPosIndex == 4)
            {
                Pos.z -= iDis / 2;
                Pos.z += iDis / 2;
            }
            else if (iPosIndex == 5)
            {
                Pos.x -= iDis / 2;
                Pos.z += iDis / 2;
            }
            else if (iPosIndex == 6)
            {
                Pos.x -= iDis / 2;
                Pos.z -= iDis / 2;
            }
            else if (iPosIndex == 7)
            {
                Pos.x += iDis / 2;
                Pos.z += iDis / 2;
            }

            // Pos keeps its offset between attempts, so for most directions each failed try tests
            // a point one step further out. After seven blocked tries, the input position is
            // returned unchanged.
            if (!StaticValue.m_CurPathGridComponent.f_CheckPosIsBlock(Pos))
            {
                return Pos;//有找到就退出
            }
            iMaxTime++;
            if (iPosIndex == 7)//如果到达7
            {
                iPosIndex = 0;
            }
        }
        return DefaultPos;//如果没找到，就返回原始点
    }
    //检查是否寻路死路，True是可通行 Fasle不可通行
    public static bool f_CheckIsNoPath2Walk(Vector3 Pos)
    {
        // Returns the grid's block result for Pos unchanged.
        return StaticValue.m_CurPathGridComponent.f_CheckPosIsBlock(Pos);
    }
    //取得某点的附近的色块
    public static stRandPath f_UpdateNearRandPath(Vector3 Pos)
    {
        return (StaticValue.m_CurMapMain.f_GetNearRandPath(Pos));
    }

}
