/// <summary>
/// 公会会阶, 与 eUnionMemberType (服务器的 m_nGuildType) 同值
/// </summary>
public enum CH_Executive
{
    Creater = eUnionMemberType.eCreate,
    Admin = eUnionMemberType.eAdmin,
    Member = eUnionMemberType.eUser,
}
