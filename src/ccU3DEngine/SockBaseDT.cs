// 网络消息结构的接口: ccSocketMessagePool 按注册的原型把包体转成该结构后 Clone() 交给回调
public interface SockBaseDT
{
    SockBaseDT Clone();
}
