using Xunit;

// 引擎替身与游戏的单例都是全局状态: 测试依次运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 登陆的测试各像新开的程序: 游戏连接的单例 (记着登陆后各块数据是否已收到) 重新建
static class TestProcess
{
    public static void f_New()
    {
        typeof(GameSocket).GetField("_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }
}
