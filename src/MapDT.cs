using UnityEngine;

/// <summary>
/// Position and area fields are kept as unparsed strings in this type.
/// </summary>
public class MapDT{

    public int Id;
    public int iStateId;

    public int iType;
    public int iMapBuildId;
    public string strData1;

	//副本
    public int TaskID;    //任务编号

	//总图
	public string RallyPoint;//集合点
	public int iTeam;//阵型
	public string strRevivePoint;//阵法复活点

	//地图刷怪
	public int NpcType;//刷怪类型   0 固定      1 随机
	public string NpcWalkPos;//刷怪的位置信息
	public string NpcTriggerArea;//触发区域
	public int RandomPos;//随机刷怪位置
	public int Unmatched;//掉落ID 公用

}
