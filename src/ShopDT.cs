using UnityEngine;

public class ShopDT{

	////购买类型1固定价格2随机价格3每天限购
	public int Id;//	类型编号	
	public int BuyType;//1固定价格2随机价格3限购4打折
	public int BuyPrice;//	价格基数/打折力度(100为原价)/限购次数
	public int BuyNum;//	购买商品数量
	public int CanBuy;//等级需求
	public int iDisplay;//可出售标签
	public int iSortId;//排序编号
	public int ItemId;

	public int Discount;//打折
	
	public GoodDT m_GoodDT = null;

    /// <summary>
    /// Discount defaults to 100, which BuyPrice's note gives as full price. CanBuy defaults to 0.
    /// </summary>
    public ShopDT()
    {
		CanBuy = 0;
		Discount = 100;
    }
}
