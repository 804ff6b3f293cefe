/*
 * Shows the goods of type 1 as a pick list for one item slot of a battle team. f_Open sorts the
 * goods by m_iId, fills one m_Items entry per distinct goods Id, and marks each entry by whether a
 * team slot already holds it. A click goes to SelectGood, which sends the choice or a removal to
 * the battle panel. Both closing paths hide every entry.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>出战选道具层</summary>
public class ChuzhanSelectItemMain : MonoBehaviour
{
    /// <summary>物品展示预制</summary>
    public GameObject[] m_Items;
    public UIScrollView m_ScrollView;

    List<GoodsPoolDT> _GoodsPoolDTList = new List<GoodsPoolDT>();
    BattleTeamDT _BattleTeamDT;
    /// <summary>
    /// Slot being filled; compared with the 1, 2 or 3 returned by CheckItemInBattle.
    /// </summary>
    int _iSlot;
    public void f_Open(BattleTeamDT tBattleTeamDT, int slot)
    {
        _BattleTeamDT = tBattleTeamDT;
        _iSlot = slot;
        gameObject.SetActive(true);
        _GoodsPoolDTList = StaticValue.m_GoodsPool.f_GetListForType(1);
        #region 排序
        // Sorts ascending by m_iId, e.g. ids 7, 3, 5 become 3, 5, 7.
        _GoodsPoolDTList.Sort(delegate(GoodsPoolDT p, GoodsPoolDT t)
        {
            if (p.m_iId > t.m_iId)
            {
                return 1;
            }
            else
            {
                return p.m_iId < t.m_iId ? -1 : 0;
            }
        });
        #endregion 
        // Goods sharing a goods Id get one entry. checkList holds the Ids shown so far and y
        // counts filled entries, so m_Items needs at least as many objects as there are distinct
        // Ids.
        List<int> checkList = new List<int>();
        int y = 0; //设置Y
        for (int i = 0; i < _GoodsPoolDTList.Count; i++)
        {
            if (checkList.Contains(_GoodsPoolDTList[i].m_GoodDT.Id))
            {
                continue;
            }
            m_Items[y].SetActive(true);
            #region 赋值
            {
                UISprite spIcon = m_Items[y].transform.FindChild("Icon_Sprite").GetComponent<UISprite>();
                // ItemIcon is parsed as an integer to pick the atlas, and the same string is used
                // as the sprite name.
                spIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(_GoodsPoolDTList[i].m_GoodDT.ItemIcon));
                spIcon.spriteName = _GoodsPoolDTList[i].m_GoodDT.ItemIcon;
                m_Items[y].transform.FindChild("Name_Label").GetComponent<UILabel>().text = _GoodsPoolDTList[i].m_GoodDT.ItemName;
                string des = UITools.CalculateFPOrPP(_GoodsPoolDTList[i].m_GoodDT.ItemDescribe);
                m_Items[y].transform.FindChild("Des_Label").GetComponent<UILabel>().text = des;
                m_Items[y].transform.FindChild("Count_Label").GetComponent<UILabel>().text = "数量：" + StaticValue.m_GoodsPool.f_GetHaveNum(_GoodsPoolDTList[i].m_GoodDT.Id);
                // The entry is named with the goods Id so SelectGood can parse it back from the
                // clicked object.
                m_Items[y].name = _GoodsPoolDTList[i].m_GoodDT.Id.ToString();
                // There are three states. An item in no slot gives a clickable, unmarked entry. An
                // item in this slot gives a clickable, marked entry, so a click removes it. An
                // item in another slot gives a marked entry with its collider off.
                if (CheckItemInBattle(_GoodsPoolDTList[i].m_GoodDT.Id) == 0)
                {
                    //没有被上阵
                    m_Items[y].collider.enabled = true;
                    m_Items[y].transform.FindChild("Sel_Sprite").gameObject.SetActive(false);
                }
                else if (CheckItemInBattle(_GoodsPoolDTList[i].m_GoodDT.Id) == _iSlot) //被上阵 但是还是该槽位 
                {
                    m_Items[y].collider.enabled = true;
                    m_Items[y].transform.FindChild("Sel_Sprite").gameObject.SetActive(true);
                }
                else //被上阵 而 且不是该槽位
                {
                    m_Items[y].collider.enabled = false;
                    m_Items[y].transform.FindChild("Sel_Sprite").gameObject.SetActive(true);
                }
            }
            #endregion 
            checkList.Add(_GoodsPoolDTList[i].m_GoodDT.Id);
            y++;
        }
    }
    /// <summary>
    /// 检测id是否 上阵
    /// </summary>
    int CheckItemInBattle(int itemId)
    {
        //等于1则是第一个 2是第二个 0 则单纯没有找到
        if (_BattleTeamDT.tGoodsPoolDT1!=null&&_BattleTeamDT.tGoodsPoolDT1.m_iId == itemId)
        {
            return 1;
        }
        else if (_BattleTeamDT.tGoodsPoolDT2 != null && _BattleTeamDT.tGoodsPoolDT2.m_iId == itemId)
        {
            return 2;
        }
        else if (_BattleTeamDT.tGoodsPoolDT3 != null && _BattleTeamDT.tGoodsPoolDT3.m_iId == itemId)
        {
            return 3;
        }
        // Slots are tested 1, 2, 3 in order and the first match wins; the result is 0 when no slot
        // holds the id.
        return 0;
        
    }
    /// <summary>
    /// 关闭这个页面 不作处理
    /// </summary>
    public void f_Close()
    {
        ResetAll();
        // Closing without a choice tells the battle panel to cancel its selection.
        SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.f_CancleSelect_Item();
        gameObject.SetActive(false);
    }

    void SelectGood(GameObject obj)
    {
        int posType = int.Parse(obj.name);
        GoodsPoolDT mGoodsPoolDT = _GoodsPoolDTList.Find(delegate(GoodsPoolDT p)
        {
            return p.m_iId == posType;
        });
        // Clicking the item already in this slot sends null, which is the removal case; any other
        // click sends the chosen entry.
        if (CheckItemInBattle(mGoodsPoolDT.m_iId) == _iSlot)//此道具已经上阵，而且是本槽位
        {
            SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.f_SetItem2Battle(null);//下阵
        }
        else
        {
            SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.f_SetItem2Battle(mGoodsPoolDT);         //带上阵
        }
        ResetAll();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every entry. f_Open does not do this itself, so it must run between openings.
    /// </summary>
    void ResetPref()//重置
    { 
        for (int i = 0; i < m_Items.Length; i++)
        {
            m_Items[i].SetActive(false);
        }
    }
    void ResetAll()
    {
        ResetPref();
    }

    // Use this for initialization
    void Awake()
    {
        for (int i = 0; i < m_Items.Length; i++)
        {
            // Click handlers are bound once here; f_Open only toggles which entries are active.
            UIEventListener.Get(m_Items[i]).onClick = SelectGood;
        }
    }

}
