/*
 * One battle item-bar slot. A click uses the goods in slot m_iIndex through GameSocket, unless the
 * slot is locked or empty.
 */
using UnityEngine;

//=====================================================================================
//作　用:战斗界面上的道具栏 (Item_1..3), 点击使用出战带的道具; 新手引导时锁定
//=====================================================================================
public class ItemBehaviour : MonoBehaviour
{
    public int m_iIndex;                //道具栏序号
    public UISprite m_LockSprite;       //锁定显示

    bool m_bLock = false;

    /// <param name="pUnlockAttack">锁定时是否仍可使用</param>
    public void f_Lock(bool pUnlockAttack)
    {
        // f_Lock(true) leaves the slot usable with the lock sprite hidden. f_Lock(false) locks it
        // and shows the sprite.
        m_bLock = !pUnlockAttack;
        m_LockSprite.gameObject.SetActive(m_bLock);
    }

    public void f_UnLock()
    {
        m_bLock = false;
        m_LockSprite.gameObject.SetActive(false);
    }

    void OnClick()
    {
        // No request is sent when the slot is locked or the battle goods pool has nothing at this
        // index.
        if (m_bLock || StaticValue.m_BattleGoodsPool.f_Get(m_iIndex) == null)
        {
            return;
        }
        GameSocket.GetInstance().f_BattleUIUseGoods(m_iIndex, null, this);
    }
}
