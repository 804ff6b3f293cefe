namespace ccU3DEngine
{
    // 通用回调: 结果或数据装在 Obj 里
    public delegate void ccCallback(object Obj);
}
