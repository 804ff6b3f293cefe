using System;
using UnityEngine;

[Serializable]
public class PlayerDT{

	//角色基本信息
	public int m_iRol_id;
	public int m_iUserId;
	public string m_strName;			//游戏昵称
	public int m_iLv;		        	//角色等级
	
	//人物经验值
	public int m_iExp;			        //玩家升级经验
	
	//资源
	public int m_iUpLevelExp = 0;//升级所需经验

	public int m_iMoneyGame ;       		//金钱
	
	public int m_iMoneyDiamond ;      	//钻石
	
	//档案时间
	public int m_iRegTime ;       		//创建日期
	public int m_iLastLoginOutTime ;		//上次登陆游戏时间

	//角色场景
	public int m_iMainCity;				//主城场景
	
	//体力，挑战值
	public int m_iEnergy =0;			        //体力值
    /// <summary>
    /// m_iEnergyMax starts at 0 until set. No cap on m_iEnergy is enforced here.
    /// </summary>
    public int m_iEnergyMax = 0;
	public int m_iCarryNum;			    //出征人数(携带点数)		
	
	public int m_iBattleTeamId;         	//正出征的战斗组编号
	public int m_iAchievement;			//成就
	public int m_iRelive;			    //复活次数
	
	
	//更严重的限制玩家道具，和建筑的数量
	public int m_iItemBagLimit;         //道具可携带上限_建筑包裹上限
	public int m_iBuildLimit;			//单座建筑等级上限_建筑占用空间上限
        
	
	//声望，军衔，公会，签名
	public int m_iExploit ;            //总功勋
	public int m_iNowExploit; //功勋

	public int m_iTitle;               //称号
	public string m_strSign;                //签名
	public int m_iLogoNpcId;              //图标战将

	public int m_iPower;   //角色战力

	public int m_iRank; //军衔

    public int m_nGuildId;//公会编号
    public int m_nGuildType;//职位
    public int m_nGuildContribution = 0;//公会贡献

	public int m_iEnergyTimes=0;//体力购买次数
	public int m_iGoldTimes;//钻石购买次数

	public int m_iVipLv=0;
    /// <summary>
    /// m_PlayerLvDT and m_VipLvDT are references and start null.
    /// </summary>
    public PlayerLvDT m_PlayerLvDT;

	public int m_iBagExpandTimes = 0;//当天已使用扩展道具上限扩展数量
	public int m_iSignIndex = 0;//记录签到
	
	/// <summary>
	/// iStudyStep starts at 1, while the other counters start at 0.
	/// </summary>
	public int iStudyStep = 1;


	public int m_nCanGainGold;//每小时公会能提供的金币
	public VipLvDT m_VipLvDT;
	public bool m_bFirstReg = false;
	public int m_iVipExp = 0;

    /// <summary>
    /// Two client cache slots, both starting at 0.
    /// </summary>
    public int m_nClientCache1 = 0;
    public int m_nClientCache2 = 0;

}
