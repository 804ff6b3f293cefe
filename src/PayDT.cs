/// <summary>
/// 充值货物类
/// </summary>
public class PayDT  {
	
	//充值货物的编号
	public int ID;
	
	//货物类型（钻石，心愿值）
	public int Sort;
	
	//钻石名字
	public string strName;
	
	//描述
	public string Describe;
	
	//得到钻石数量
	public int GetDiamonds;
	
	//所需花费
	public int Cost;

	//所需花费的数量
	public int CostNum;

	//推荐顺序
	public int Recommend;
	
	//玩家已经充值的数量
	public int PayedNum;


    //初始
	public PayDT(){
        
		//将玩家已经充值的区域定义0
		PayedNum = 0;
			
	}
	
}
