// 事件: 类型名与附带的数据
public class FLEventBase
{
    public string strType;
    public object oRetData;

    /// <summary>
    /// oRetData defaults to null, so events without data need only the type.
    /// </summary>
    public FLEventBase(string strType, object oRetData = null)
    {
        this.strType = strType;
        this.oRetData = oRetData;
    }
}
