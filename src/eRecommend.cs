/// <summary>
/// 充值项是否推荐 (PayDT.Recommend)
/// </summary>
public enum eRecommend
{
    recommend = 1,
}
