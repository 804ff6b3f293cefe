/// <summary>
/// 商店的购买货币 (ShopDT.BuyType)
/// </summary>
public enum eMoneyType
{
    emt_Gold = 1,       //金币
    emt_Diamond = 2,    //钻石
    emt_Score = 9,      //功勋
    emt_marchScore = 10,//征战积分
}
