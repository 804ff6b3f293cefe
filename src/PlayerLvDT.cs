/// <summary>
/// One configuration row per player level; no value is validated here.
/// </summary>
public class PlayerLvDT{
	//玩家等级配置信息
	public int LV;//等级
	public int UpLvExp;//升级所需经验
	public int UpLvID;//升级消耗道具编号
	public int EnargyPoint;//体力点数
	public int CarryPoint;//携带点数
	public int Relive;//复活次数
	public int ItemBagLimit;//  道具上限
	public int BuildLimit;//    单座建筑等级上限
	public int BuildLVLimit;//  总建筑等级上限
	public int HeroBoxLimit;// 号码牌表格上限
	public int MonsterBoxLimit;// 怪物表格上限
	public int EnargyReward;// 升级奖励体力值
	public string AwardStateId;//奖励礼品编号
	public int PlayerFP;//玩家战力
	public string sNewFunctionDes;
}
