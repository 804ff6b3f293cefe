/// <summary>
/// 商店扣费的货币 (ShopDT.BuyType, 同 eMoneyType 的值)
/// </summary>
public enum EM_SHOP_TYPE
{
    GOLD = eMoneyType.emt_Gold,
    DIAMOND = eMoneyType.emt_Diamond,
    EXPLOIT = eMoneyType.emt_Score,
}
