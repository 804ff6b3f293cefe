using UnityEngine;

/// <summary>
/// Drop configuration row; reward fields stay unparsed strings here.
/// </summary>
public class DropOutDT {
	
	/*--------------------策划用的DropOu数据---------*/
	public int Id;	
	public string StaticRewards;	//掉落				(固定)
	public string DropItem;	//	掉落表
	public string TaskBookShow;//任务掉落表显示
	
	/*--------------------策划用的DropOu数据---------*/

}
