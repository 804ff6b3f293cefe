/// <summary>
/// One scripted story step: iCmd picks the event, and sAction holds its raw data.
/// </summary>
public class MovieDT
{
	public int iMovieID;//所属剧情
	public int iPartID;//剧情组ID	
	public int iEdit;//编辑地图信息
	
	public int iType;//类型
	
	public string sAction;//事件内容
	public int iCmd;//事件类型 1创建 2移动 3战斗 4暂停 5武技 6传送 7删除
	public float fDelayTime;//延迟时间
	
	public string sStartSign;//对象
	public int iStartSide;
	
	public string sMovePos;//移动位置
	public float iMoveSpeed;//移动速度
	
	public string sNotice;//提示类型
	public int iPlayCount;//播放次数一般是无限次

	public int iSceneID;
}
