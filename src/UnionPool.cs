/*
 * A singleton that holds the player's union and a map from member user Id to rank, and routes
 * union requests through GameSocket. Create, dissolve and member-list requests store the caller's
 * handler, and the matching On_CallBack_* reply updates local state, calls that handler once and
 * then clears it. Notice, search and leader-transfer requests instead wrap the handler so local
 * state changes only on OR_Succeed. Dissolve, kick, rank and notice requests read m_MyUnionDT.iId
 * or fields, so a union must already be saved before they are called.
 */
using System.Collections;
using System.Collections.Generic;
using ccU3DEngine;

/// <summary>
/// 公会池: 我的公会与成员, 公会请求经 GameSocket 发出, 回复在这里整理
/// </summary>
public class UnionPool
{
    private static UnionPool _Instance = null;

    public static UnionPool GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new UnionPool();
        }
        return _Instance;
    }

    /// <summary>
    /// 我的公会 (没有为 null)
    /// </summary>
    public UnionDT m_MyUnionDT = null;

    //成员的会阶 (用户Id -> CH_Executive)
    Dictionary<int, int> m_aMemberPower = new Dictionary<int, int>();

    ccCallback m_CreateUnionCallback;
    ccCallback m_UnCreateUnionCallback;
    ccCallback m_MemberListCallback;

    #region 服务器回复
    /// <summary>
    /// 服务器推送我的公会 (GTC_GuildData, Id 0 为没有公会)
    /// </summary>
    public void CallBack_SaveMyUnion(UnionDT pUnionDT)
    {
        // The level row is looked up before the Id-0 check, so a "no union" push also gets a
        // lookup for its iLv.
        pUnionDT.m_GuildLvDT = glo_Main.GetInstance().m_SC_Pool.m_GuildLvSC.f_Get(pUnionDT.iLv);
        //进出公会 (加入, 被踢出, 解散): 开着的公会页面换成这时的按钮
        bool bChange = (m_MyUnionDT == null) != (pUnionDT.iId == 0);
        m_MyUnionDT = pUnionDT.iId == 0 ? null : pUnionDT;
        UIValueCache.myUnionDT = m_MyUnionDT;
        // The union page is rebuilt only if the settings panel exists and its union page is open.
        if (bChange && SettingPanelMain.instance && SettingPanelMain.instance.gonghuiMain.isOpen)
            SettingPanelMain.instance.gonghuiMain.f_OpenPanel();
    }

    public void On_CallBack_CreateUnion(UnionDT tUnionDT)
    {
        if (tUnionDT.m_iTmpResult == (int)eMsgOperateResult.OR_Succeed)
        {
            CallBack_SaveMyUnion(tUnionDT);
            // The rank map is reset so that it holds only the creator, at Creater rank, until a
            // member list arrives.
            m_aMemberPower.Clear();
            m_aMemberPower[tUnionDT.iCreateUserId] = (int)CH_Executive.Creater;
        }
        // The handler is one-shot: it is cleared after the call, so a later reply with no new
        // request reaches no handler.
        if (m_CreateUnionCallback != null)
        {
            m_CreateUnionCallback(tUnionDT);
            m_CreateUnionCallback = null;
        }
    }

    public void On_CallBack_UnCreateUnion(object obj)
    {
        // obj must box an int; anything else throws on this cast.
        if ((int)obj == (int)eMsgOperateResult.OR_Succeed)
        {
            m_MyUnionDT = null;
            m_aMemberPower.Clear();
        }
        if (m_UnCreateUnionCallback != null)
        {
            m_UnCreateUnionCallback(obj);
            m_UnCreateUnionCallback = null;
        }
    }

    /// <summary>
    /// 成员列表 (sGuildMember) -> FriendDT 列表
    /// </summary>
    public void On_CallBack_GTC_GuildMemberData(int iData1, int iNum, ArrayList aData)
    {
        List<BasePoolDT> aList = new List<BasePoolDT>();
        // The rank map is rebuilt from this reply alone, so ranks of users missing from the list
        // are dropped.
        m_aMemberPower.Clear();
        for (int i = 0; i < iNum; i++)
        {
            // Only the first iNum items of aData are read; if aData holds fewer, the index throws.
            sGuildMember tMember = (sGuildMember)aData[i];
            FriendDT tFriendDT = new FriendDT();
            tFriendDT.iUserId = tMember.m_id;
            tFriendDT.strName = tMember.m_name;
            tFriendDT.iTeamLeaderNpcId = tMember.m_nFirstNpcId;
            tFriendDT.iGongxian = tMember.m_nGuildContribution;
            m_aMemberPower[tMember.m_id] = tMember.m_nGuildType;
            aList.Add(tFriendDT);
        }
        if (m_MyUnionDT != null)
        {
            // The member count of the cached union is taken from the length of this list.
            m_MyUnionDT.iUserCount = iNum;
        }
        if (m_MemberListCallback != null)
        {
            m_MemberListCallback(aList);
            m_MemberListCallback = null;
        }
    }
    #endregion

    #region 请求
    public void f_CreateUnion(string strName, int iIconID, ccCallback handler, object pParent)
    {
        // The handler is kept so that On_CallBack_CreateUnion can call it when the create reply
        // arrives.
        m_CreateUnionCallback = handler;
        GameSocket.GetInstance().f_RequestCreateGuild(strName, iIconID, handler);
    }

    public void f_UnCreateUnion(ccCallback handler)
    {
        // The handler is kept for On_CallBack_UnCreateUnion.
        m_UnCreateUnionCallback = handler;
        GameSocket.GetInstance().f_RequestUnCreateGuild(m_MyUnionDT.iId, handler);
    }

    /// <summary>
    /// 查找公会, -99 为取公会列表; 回复 List&lt;UnionDT&gt;
    /// </summary>
    public void f_FindUnion(int iUnionId, ccCallback handler, object pParent)
    {
        // -99 asks for the union list instead of a single union.
        if (iUnionId == -99)
        {
            GameSocket.GetInstance().f_GetUnionList(handler);
        }
        else
        {
            //没找到 (m_iTmpResult 不为成功) 时列表为空
            GameSocket.GetInstance().f_FindUnion(iUnionId, (object obj) =>
            {
                // A search with no match therefore reaches the handler as an empty list, not null.
                handler(((List<UnionDT>)obj).FindAll(p => p.m_iTmpResult == (int)eMsgOperateResult.OR_Succeed));
            });
        }
    }

    public void f_MyRequestJionUnion(int iUnionId, ccCallback handler, object pParent)
    {
        GameSocket.GetInstance().f_MyRequestJionUnion(iUnionId, handler);
    }

    /// <summary>
    /// 我的公会的成员 (-99 我的公会); 回复 List&lt;BasePoolDT&gt; (FriendDT)
    /// </summary>
    public void f_GetMyUnionUserList(int iUnionId, ccCallback handler, object pParent)
    {
        // The handler waits for On_CallBack_GTC_GuildMemberData; a second call before the reply
        // replaces the first handler.
        m_MemberListCallback = handler;
        GameSocket.GetInstance().f_RequestGuildMember();
    }

    public void f_NoticeUnion(int iUnionId, string strNotice, ccCallback handler, object pParent)
    {
        GameSocket.GetInstance().f_NoticeUnion(iUnionId, strNotice, (object obj) =>
        {
            if ((int)obj == (int)eMsgOperateResult.OR_Succeed)
            {
                // The local notice text changes only after the server reports success.
                m_MyUnionDT.strReadme = strNotice;
            }
            handler(obj);
        });
    }

    public void f_KickUser(int iUserId, ccCallback handler, object pParent)
    {
        GameSocket.GetInstance().f_GuildDeleteMember(m_MyUnionDT.iId, iUserId, handler);
    }

    public void f_Add2Admin(int iUserId, ccCallback handler, object pParent)
    {
        GameSocket.GetInstance().f_GuildSetMemberPower(m_MyUnionDT.iId, iUserId, (int)CH_Executive.Admin, handler);
    }

    public void f_Add2Member(int iUserId, ccCallback handler, object pParent)
    {
        GameSocket.GetInstance().f_GuildSetMemberPower(m_MyUnionDT.iId, iUserId, (int)CH_Executive.Member, handler);
    }

    /// <summary>
    /// 转让会长, 成功后两人会阶对调
    /// </summary>
    public void f_Add2Create(int iUserId, string strName, ccCallback handler, object pParent)
    {
        GameSocket.GetInstance().f_GuildSetMemberPower(m_MyUnionDT.iId, iUserId, (int)CH_Executive.Creater, (object obj) =>
        {
            if ((int)obj == (int)eMsgOperateResult.OR_Succeed)
            {
                int iOldCreater = m_MyUnionDT.iCreateUserId;
                int iPower;
                // The old leader takes the new leader's previous rank. For example, if B was
                // Admin, A becomes Admin and B becomes Creater; if B had no entry in the map, A
                // becomes Member.
                m_aMemberPower[iOldCreater] = m_aMemberPower.TryGetValue(iUserId, out iPower) ? iPower : (int)CH_Executive.Member;
                m_aMemberPower[iUserId] = (int)CH_Executive.Creater;
                m_MyUnionDT.iCreateUserId = iUserId;
                m_MyUnionDT.strCreateUserNick = strName;
            }
            handler(obj);
        });
    }
    #endregion

    #region 会阶
    public bool f_CheckIsCreate(int iUserId)
    {
        // Leadership is judged by iCreateUserId, not by the rank map, so it stays correct before
        // any member list has loaded.
        return m_MyUnionDT != null && m_MyUnionDT.iCreateUserId == iUserId;
    }

    public bool f_CheckIsAdmin(int iUserId)
    {
        return CheckPower(iUserId, CH_Executive.Admin);
    }

    public bool f_CheckIsMember(int iUserId)
    {
        return CheckPower(iUserId, CH_Executive.Member);
    }

    bool CheckPower(int iUserId, CH_Executive ePower)
    {
        int iPower;
        // A user with no entry in the map, for example before a member list arrives, counts as
        // neither Admin nor Member.
        return m_aMemberPower.TryGetValue(iUserId, out iPower) && iPower == (int)ePower;
    }
    #endregion
}
