using UnityEngine;

public class EffectDT{
	
	public int Id;//	效果ID	
	public string strName;	//	名称
	public string strIcon;	//	对应图片
	public int iACTrow;	//	行
	public int iACCols;	//	列
	public int[] aFrame;//	帧对应顺序适用
	public int iTime;	//	所需时间

	public int iPlayCount;//播放次数

	public float fYplace;//	生成位置高度	(对应比例)
	public int[] aAlpha;//	透明值


    /// <summary>
    /// Shallow copy: the aFrame and aAlpha arrays are shared between copies.
    /// </summary>
    public EffectDT Clone()
    {

        return (EffectDT)this.MemberwiseClone();


    }

}
