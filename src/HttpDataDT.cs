/// <summary>
/// Http 返回的数据
/// </summary>
public class HttpDataDT
{
    public byte[] m_bRetData;       //原始数据
    public string m_strRetData;     //UTF8 文本
}
