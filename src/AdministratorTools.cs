/// <summary>
/// 聊天里的本地调试命令
/// </summary>
public class AdministratorTools
{
    /// <summary>
    /// 是本地命令时执行并返回 true (不再发给聊天服务器)
    /// </summary>
    public static bool f_ChatMsg(string strMsg)
    {
        if (strMsg == "#debug")
        {
            GloData.m_bDebug = !GloData.m_bDebug;
            MessageBox.DEBUG("调试模式:" + GloData.m_bDebug);
            return true;
        }
        return false;
    }
}
