/*
 * Holds one synthesis entry as public fields, with no behaviour.
 */
using UnityEngine;

public class SyntheticDT
{   
	public int SyntheticID;
	public string strNeed;
	public int GetGoods;	
	public int GetNum;	
	public int NeedGold;	
	public int NeedDiamond;	
	public float SucRand;	
	public int iType;
}
