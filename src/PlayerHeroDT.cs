using UnityEngine;

/// <summary>
/// m_iSet picks where the card sits; m_iX and m_iY give its position there.
/// </summary>
public class PlayerHeroDT{

	//号码牌ID
	public int m_iId;
	
	//0战场   1转盘
	public int m_iSet;
	
	//位置
	public int m_iX;
	public int m_iY;
	
	public int m_iEqumId;//战将	
	
	public int m_iExp;	
	public int m_iLv;
	
	public int m_iAppHP;			//生命 分配
	public int m_iAppRecHP;        //生命恢复分配
	public int m_iAppAttack;		//攻击分配
	public int m_iAppMagic;		//魔法加成
	public int m_iAppAttackSpeed;	//攻击速度
	public int m_iAppMoveSpeed;	//移动速
	public int m_iAppDef;		//防御
	public int m_iAppDefMagc;      //魔法防御
}
