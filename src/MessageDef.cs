/*
 * Holds the string names of game messages. Each value equals its field's name, so a message's text
 * and its field match. Every member is static, so the class is used without an instance.
 */
using UnityEngine;


/// <summary>
/// The fields are static rather than const, so an assignment at run time would change the name seen
/// by all code reading it.
/// </summary>
public class MessageDef
{
	public MessageDef ()
	{
	}
	// 数据加载完成
	public static string LOADSCSUC ="LOADSCSUC";
	//点击等待建筑(免费移动建筑,交换,购买放置)
	public static string CLICKWAITBUILD = "CLICKWAITBUILD";
	// 关闭等待建筑(免费移动建筑,交换,购买放置)
	public static string CLOSEWAITBUILD ="CLOSEWAITBUILD";
	//暂停游戏
	public static string PAUSEGAME ="PAUSEGAME";
	//恢复游戏
	public static string RESUMEGAME ="RESUMEGAME";
	//战斗结束
	public static string BATTLEOVER ="BATTLEOVER";
	//提出设置任意点
	public static string SETWALKPOS = "SETWALKPOS";
	//提出设置任意点
	public static string SETWALKPOSSUC = "SETWALKPOSSUC";
	//更新英雄魔法值
	public static string UPDATEHEROMAGIC = "UPDATEHEROMAGIC";
	//更新道具CD
	public static string UPDATEGOODSCD = "UPDATEGOODSCD";
	//更新英雄Hp
	public static string UPDATEHEROBLOOD = "UPDATEHEROBLOOD";

	//更新英雄死亡倒计时
	public static string UPDATEDIEINFOR = "UPDATEDIEINFOR";
	public static string UPDATERELIVE = "UPDATERELIVE";

	//相机移动
	public static string MOVECAMERA = "MOVECAMERA";
	//动画播放结束			跳转阶段
	public static string PLAYSPRITECOMPLETE = "PLAYSPRITECOMPLETE";
	//技技能攻击
	public static string MAGICATTACK = "MAGICATTACK";
	public static string PLAYSPRITEFRAMEEVENT = "PLAYSPRITEFRAMEEVENT";
	//修改显示坐标
	public static string SETXY = "SETXY";

	// 向NGUI发送开启英雄血条
	public static string UI_OPENCLOSE_BLOOD = "UI_OPENCLOSE_BLOOD";
	// 向NGUI发送被选择英雄
	public static string UI_SELECTHERO = "UI_SELECTHERO";

	public static string SYS_INIT = "SYS_INIT";

	//取消选择建筑物
	public static string UNSELBUILD = "UNSELBUILD";

	//建筑死亡事件
	public static string BUILDDIE= "BUILDDIE";

	//新手点击上阵精灵,显示对话框
	public static string SHOWCHATMSG= "SHOWCHATMSG";

	//开启关闭挑战界面
	public static string UI_OPENCLOSE_EFFECT = "UI_OPENCLOSE_EFFECT";
	//人物死亡掉钱
	public static string DIEMONEY = "DIEMONEY";
	//新手引导移动人物到指定位置
	public static string NOOB_MOVETOPOSTIONSUCC = "NOOB_MOVETOPOSTIONSUCC";
	//新手引导检测魔法CD
	public static string NOOB_CHECKMAGIC = "NOOB_CHECKMAGIC";
	//新手引导使用了魔法
	public static string NOOB_USEMAGICSUCC = "NOOB_USEMAGICSUCC";
	//新手引导使用了药水
	public static string NOOB_USEGOODSSUCC = "NOOB_USEGOODSSUCC";
	//战斗结束到选择副本界面
	public static string NOOB_BATTLEOVER = "NOOB_BATTLEOVER";
	//结束战斗 播放视频通知结束战斗
	public static string PLAYMOVIE ="PLAYMOVIE";
	//关闭对话框
	public static string CLOSECHAT ="CLOSECHAT";
	// UI更新技能锁情况 只传一个参数bool型来决定是否要锁技能
	public static string NOOB_UI_SKILL_LOCK ="NOOB_UI_SKILL_LOCK";

	//存档是否可以建造建筑物
	public static string CANBUILDING = "CANBUILDING";
	//战斗UI操作事件 在战斗结束的时候供战斗阶段类统一使用
	public static string BATTLEUIOPERATION = "BATTLEUIOPERATION";
	//销毁模块(ComponentObeject)
	public static string READYDESTORYROLE = "READYDESTORYROLE";
}
