using UnityEngine;
using System;
                                
public class BuildDT{

	public int 		Id;            		//建筑ID
	public string 	strName;        	//建筑名称
	public string 	Readme;             //建筑描述
	public string 	Buildicon;          //建筑小图标
	public string 	strPngFile;
	public int 		iCol;               //图片切分时,在几列
	public int 		iRow;              	//图片切分时,在几行
	/// <summary>
	/// Stored as given; no range check is made here.
	/// </summary>
	public int 		OBStype;            //"建筑类型(底座1:装饰2:陷阱3:炮塔)"
	public string 	Builddescribe;      //Tips建筑描述
	public int 		HP;               	//建筑血量
	public float 	Retimereduce;       //回血间隔缩减比
	public int 		LVupEXP;            //升级经验
	public float 	Range;              //射程
	public int 		PreCondition;       //前置条件
	public int 		NpcLVLimit;         //建筑需英雄等级限制
	public string 	NpcID;              //所需特定英雄
	public int 		BuildLV;            //建筑防卫兵等级
	public string 	strEvolveNpcID;     //进化对象的防卫兵
	public string 	SpecialNpcID;       //特定防卫兵
	public int 		BuffID;				//建筑光环
	public string 	BuildTree;          //科技树解锁
	public int 		iRace;          	//建筑种族
	public string 	BuildImage;         //防卫兵ID
	public string 	LvUpGoods;       	//升级素材
	public int 		FP;  				//战力
    public int 		DeathEffect;        //死亡特效
	public float 	fFoot;				//脚底心
	public float 	fHead;				//头部中心
	public int 		MaxLV;				//最大等级
	public string 	GoldCost;   		//建造花费
	public int 		BuildCost;  		//占用空间
	public int 		LayerType;  		//生成层级
	/// <summary>
	/// aSoulPos is not filled from sSoulFit anywhere in this type.
	/// </summary>
	public string sSoulFit;  //二魂三魂适配
	public int[] aSoulPos;  //二魂三魂适配

    /// <summary>
    /// Shallow copy: aSoulPos is shared, so changing its elements affects both copies. Strings need
    /// no copy since they are immutable.
    /// </summary>
    public BuildDT Clone()
    {

        BuildDT tBuildDT = (BuildDT)this.MemberwiseClone();

        return tBuildDT;

    }

}
