// 动画事件带出的字符串 (FLEventBase.oRetData)
public class EventRetDT
{
    /// <summary>
    /// Holds the string the animation event carries.
    /// </summary>
    public string m_strRet;

    public EventRetDT(string strRet)
    {
        m_strRet = strRet;
    }
}
