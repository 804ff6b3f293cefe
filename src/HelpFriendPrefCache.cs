/*
 * Builds a helper-pick row from a MonsterPoolDT: head icon, helper name and level, then a title
 * and relation label that say stranger unless the owner is in the friend pool. The row is named by
 * owner user id and wired to the click callback; f_Reset hides it and unwires the click.
 */
using UnityEngine;
 public class HelpFriendPrefCache : PrefCacheBase
{
    public UILabel m_TitleLabel;
    public UILabel m_RelashipLabel;
	
	public UILabel m_NpcNameLabel;
    public UISprite m_HeadIcon;
	
	public override void f_Init(object temp, UIEventListener.VoidDelegate onClickFunc)
	{
        MonsterPoolDT tempMonsterPoolDT =
            (MonsterPoolDT)temp;
        this.gameObject.SetActive(true);
        this.m_HeadIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(tempMonsterPoolDT.m_GameNpcDT.iNpcIcon);
        this.m_HeadIcon.spriteName = tempMonsterPoolDT.m_GameNpcDT.iNpcIcon.ToString();
        // The [RRGGBB] ... [-] pairs are NGUI inline color tags around the fixed text.
        this.m_NpcNameLabel.text = string.Format("[FFC864]助战英雄：[-]{0} [FFC864]（{1}级）[-]",
            tempMonsterPoolDT.m_GameNpcDT.strName, tempMonsterPoolDT.m_GameNpcDT.basicLV);

        this.gameObject.name = tempMonsterPoolDT.m_iUserId.ToString();
        UIEventListener.Get(this.gameObject).onClick = onClickFunc;
        // Stranger text is the default and is overwritten below when the friend pool knows this
        // user id.
        this.m_TitleLabel.text = "陌生的朋友";
        this.m_RelashipLabel.text = "关系：[FF6464]陌生人";
        FriendDT tempFriendDT = StaticValue.m_FriendPool.f_Get(tempMonsterPoolDT.m_iUserId);
        if (tempFriendDT != null)
        {
            this.m_TitleLabel.text = tempFriendDT.strName;
            this.m_RelashipLabel.text = "关系：[00FF00]好友";
        } 
	}
    
    public override void f_Reset()
    {
        this.gameObject.SetActive(false);
        UIEventListener.Get(this.gameObject).onClick = null;
    }
    
}
