/// <summary>
/// StartLvIndex and EndLvIndex are stored as given, with no ordering check.
/// </summary>
public class NpcIndexDT {
	
    public int Id;
    public string strName;		//名称
	public string NpcDescribe;	//图鉴描述
	
	public string job;//职业定位
	
	public int StartLvIndex;
	public int EndLvIndex;
	
	public string NpcIcon;//		图鉴图标

	public string GetCondition;     // 获得条件
	public string BasicPower;       // 初始属性加成
}
