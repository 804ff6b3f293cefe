/// <summary>
/// 公会数据
/// </summary>
public class UnionDT
{
    public int iId;
    public string strName;
    public int iLv;
    public int iExp;
    public int iHp;
    public int iPower;
    public int iLogo;
    public int iUserCount;
    public string strReadme;                //公告
    public int iCreateUserId;               //会长
    public string strCreateUserNick;
    /// <summary>
    /// UnionPool.CallBack_SaveMyUnion fills this by looking up iLv in the guild level table.
    /// </summary>
    public GuildLvDT m_GuildLvDT;           //公会等级表的数据
    /// <summary>
    /// UnionPool.f_FindUnion drops every entry whose value is not OR_Succeed.
    /// </summary>
    public int m_iTmpResult;                //请求的结果 (eMsgOperateResult)
}
