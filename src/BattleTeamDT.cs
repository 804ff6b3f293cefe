/*
 * Describes one battle team by id, with three monster slots, three goods slots and a list of
 * defending monsters. The constructor leaves every slot null and gives an empty list. Clone builds
 * a new team in which each non-null slot is replaced by that slot's own Clone.
 */
using UnityEngine;
using System.Collections;

public class BattleTeamDT {
	
	public int m_iId;
	
	public MonsterPoolDT m_MonsterPoolDT1 = null;
	
	public MonsterPoolDT m_MonsterPoolDT2 = null;
	
	public MonsterPoolDT m_MonsterPoolDT3 = null;

	//防守怪物的集合
	public ArrayList m_aMonsterList = null;
	
	//当前出征时的参战道具
	public GoodsPoolDT tGoodsPoolDT1 = null;
	public GoodsPoolDT tGoodsPoolDT2 = null;
	public GoodsPoolDT tGoodsPoolDT3 = null;

    public BattleTeamDT(int iId)
    {
        m_iId = iId;

        m_MonsterPoolDT1 = null;

        m_MonsterPoolDT2 = null;

        m_MonsterPoolDT3 = null;

        m_aMonsterList = new ArrayList();

        tGoodsPoolDT1 = null;
        tGoodsPoolDT2 = null;
        tGoodsPoolDT3 = null;

    }

    /// <summary>
    /// Null slots stay null in the copy. Each non-null slot is copied through its own Clone, so the
    /// depth of that copy depends on the slot type's Clone.
    /// </summary>
    public BattleTeamDT Clone()
    {

        BattleTeamDT t = new BattleTeamDT(this.m_iId);
     
        t.m_MonsterPoolDT1 = this.m_MonsterPoolDT1 != null ? this.m_MonsterPoolDT1.Clone() : null;

        t.m_MonsterPoolDT2 = this.m_MonsterPoolDT2 != null ? this.m_MonsterPoolDT2.Clone() : null;

        t.m_MonsterPoolDT3 = this.m_MonsterPoolDT3 != null ? this.m_MonsterPoolDT3.Clone() : null;

        // ArrayList.Clone is a shallow copy. The new team gets its own list, but its elements are
        // the same objects as in the source, so a change to an element shows in both teams.
        t.m_aMonsterList = (ArrayList)this.m_aMonsterList.Clone();

        t.tGoodsPoolDT1 = this.tGoodsPoolDT1 != null ? this.tGoodsPoolDT1.Clone() : null;
        t.tGoodsPoolDT2 = this.tGoodsPoolDT2 != null ? this.tGoodsPoolDT2.Clone() : null;
        t.tGoodsPoolDT3 = this.tGoodsPoolDT3 != null ? this.tGoodsPoolDT3.Clone() : null;

        return t;

    }

}
