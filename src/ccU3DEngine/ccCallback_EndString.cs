namespace ccU3DEngine
{
    // 结构后跟一段直到包尾的字符串的消息的回调
    public delegate void ccCallback_EndString(object Obj, string strEnd);
}
