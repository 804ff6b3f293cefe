/*
 * One item cell in an item list. f_Init keeps the goods entry and click handler, shows the count
 * only above 1, then greys the icon according to the global UIValueCache.m_eItemListType. OnClick
 * passes the cell itself to the stored handler, and OnDisable clears everything so the reused cell
 * starts fresh on its next f_Init.
 */
using ccU3DEngine;
using UnityEngine;

public class ItemInfo : MonoBehaviour
{
    private ShCallback.shCallbackParam m_Callback;
    private GoodsPoolDT m_GoodsPoolDT;

    public UILabel countLabel;

    public UISprite m_BG;

    public UISprite m_Icon;

    #region 公用函数

    public GoodsPoolDT GoodsPoolDT
    {
        get { return m_GoodsPoolDT;}
    }

    /// <summary>
    /// 初始化道具列表项.
    /// </summary>
    /// <param name="temp">Temp.</param>
    /// <param name="handler">Handler.</param>
    public void f_Init(GoodsPoolDT temp, ShCallback.shCallbackParam handler)
    {
        m_GoodsPoolDT = temp;
        m_Callback = handler;

        string countStr = string.Empty;
        // Counts of 0 or 1 leave the label empty; a count of 5 shows "5".
        if (m_GoodsPoolDT.tHaveNum > 1)
            countStr = m_GoodsPoolDT.tHaveNum.ToString();

        countLabel.text = countStr;

        #region
        if (UIValueCache.m_eItemListType == ItemListType.ITEM_LIST)
        {
            ////全部
        }
        else if (UIValueCache.m_eItemListType == ItemListType.ITEM_BATTLE)
        {
            ////过滤是否被队伍中已经使用
            BattleTeamDT _tBattleTeamDT = StaticValue.m_BattleTeamPool.f_Get(UIValueCache.battleTeamNum);

            // An item already held in any of the team's three goods slots, matched by m_iId, is
            // greyed and loses its handler.
            if ((_tBattleTeamDT.tGoodsPoolDT1 != null && _tBattleTeamDT.tGoodsPoolDT1.m_iId == m_GoodsPoolDT.m_iId) ||
            (_tBattleTeamDT.tGoodsPoolDT2 != null && _tBattleTeamDT.tGoodsPoolDT2.m_iId == m_GoodsPoolDT.m_iId) ||
            (_tBattleTeamDT.tGoodsPoolDT3 != null && _tBattleTeamDT.tGoodsPoolDT3.m_iId == m_GoodsPoolDT.m_iId))
            {
                /// 满足其中条件.
                /// 需要进行变灰处理，并且无响应事件
                m_Icon.color = Color.gray;
                m_Callback = null;
            }
            /// else  不做任何处理
        }
        else if (UIValueCache.m_eItemListType == ItemListType.ITEM_EQUIP)
        {
            ///设置装备置灰

            if (m_GoodsPoolDT.m_iIsSet > 0 || m_GoodsPoolDT.tHaveNum == 0)
            {
                // In equip mode the icon greys when the item is set or none are owned, but the
                // handler is kept, so the cell still answers clicks.
                m_Icon.color = Color.gray;
            }
            else
            {
                // Reset to white because cells are reused across f_Init calls with different
                // items.
                m_Icon.color = Color.white;
            }
        }
        else if (UIValueCache.m_eItemListType == ItemListType.ITEM_LEVELUP)
        {
            /// 使用物品在升级面板
        }
        else if (UIValueCache.m_eItemListType == ItemListType.ITEM_SKILL)
        {
            /// 使用物品在技能面板
        }

        #endregion  
    }
    #endregion

    #region 内部处理
    private void OnClick()
    {
        if (m_Callback != null)
            m_Callback(this);
    }

    void OnDisable()
    {
        // Resetting the colour to white here is what undoes the battle-mode grey, since f_Init
        // does not clear it in that mode.
        m_Callback = null;
        m_GoodsPoolDT = null;
        m_Icon.atlas = null;
        countLabel.text = string.Empty;

        m_Icon.color = Color.white;
    }

    #endregion
}
