using UnityEngine;
/// <summary>
/// 技能数据结构
/// </summary>
public class BattleGoodsPoolDT
{
    /// <summary>
    /// 技能列表中的第几个，
    /// </summary>
    public int m_iIndex;
    /// <summary>
    /// 技能CD
    /// </summary>
    public float fMagicCDTime;
    /// <summary>
    /// 道具信息
    /// </summary>
    public GoodsPoolDT m_GoodsPoolDT;
}
