namespace FL.Engine.Network
{
    // FLEventDispatcherMono 的事件回调
    public delegate void FLEventListener(FLEventBase e);
}
