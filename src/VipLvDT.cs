/// <summary>
/// Holds one VIP level's values as public fields, including several limits.
/// </summary>
public class VipLvDT
{    
    public int Id;	
	public int UpLvPay;	
	public string Describe;	
	public int ItemBagLimit;	
	public int BuyColdLimit;	
	public int BuyEnargyPointLimit;	
	public int ActivityLimit;	
	public int HardModeLimit;
}
