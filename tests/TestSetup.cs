using Xunit;

// 引擎替身与游戏的单例都是全局状态: 测试依次运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]
