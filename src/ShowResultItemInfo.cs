/*
 * Shows a column of reward icons. f_ShowResult makes one prefab copy per basicNode2 under the
 * scroll view. It picks the sprite from value1 or, for items, from the value2 lookup, labels it
 * "x" plus value3 and steps each copy 50 units down. f_Close hides the panel and destroys every
 * copy it made.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 结果显示面板
/// </summary>
public class ShowResultItemInfo : MonoBehaviour
{
    /// <summary>
    /// 结果内容
    /// </summary>
    public UISprite m_GetItemIconPref;

    public UIScrollView m_ObjsParentSV;

    List<GameObject> _InitObjs = new List<GameObject>();


    public void f_ShowResult(System.Collections.ArrayList aList)
    {
        // An empty list returns before the panel is shown.
        if (aList.Count == 0) return;

        gameObject.SetActive(true);
        m_ObjsParentSV.panel.alpha = 1;

        // Because y drops before each copy is placed, the entries land at y -10, -60, -110 and so
        // on.
        Vector3 v3 = new Vector3(-50, 40, 0);

        for (int i = 0; i < aList.Count; i++)
        {
            basicNode2 temp = (basicNode2)aList[i];
            UISprite itemIconPref = GameObject.Instantiate(m_GetItemIconPref) as UISprite;
            itemIconPref.transform.parent = m_ObjsParentSV.transform;
            itemIconPref.transform.localScale = Vector3.one;



            UIAtlas atlas = SettingPanelMain.instance.m_MainUIAtlas;
            string spName = string.Empty;

            // Values 1, 2, 6, 10 and 5 use fixed sprites from the main atlas. Any other value
            // looks up item value2, parses its ItemIcon as an integer to choose the atlas and uses
            // the same string as the sprite name.
            if (temp.value1 == 1)
            {
                spName = "Icon_Gold";
            }
            else if (temp.value1 == 2)
            {
                spName = "Icon_Diamond";
            }
            else if (temp.value1 == 6)
            {
                spName = "Icon_Medal";
            }
            else if (temp.value1 == 10)
            {
                spName = "Icon_EXP";
            }
            else if (temp.value1 == 5)
            {
                spName = "Icon_Energy";
            }
            else
            {
                GoodDT goodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(temp.value2);
                atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get_S(int.Parse(goodDT.ItemIcon));
                spName = goodDT.ItemIcon;
            }

            itemIconPref.atlas = atlas;
            itemIconPref.spriteName = spName;


            // The prefab must have a child named "Count_Label" with a UILabel.
            itemIconPref.transform.FindChild("Count_Label").GetComponent<UILabel>().text = "x" + temp.value3;


            v3.y -= 50;
            itemIconPref.transform.localPosition = v3;

            _InitObjs.Add(itemIconPref.gameObject);
        }
        // Resets the scroll after all entries are added, so the view starts at the top of the new
        // content.
        m_ObjsParentSV.ResetPosition();
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void f_Close()
    {
        m_ObjsParentSV.ResetPosition();
        // Alpha 0 hides the content; f_ShowResult sets it back to 1.
        m_ObjsParentSV.panel.alpha = 0;
        this.gameObject.SetActive(false);

        for (int i = 0; i < _InitObjs.Count; i++)
        {
            GameObject.Destroy(_InitObjs[i].gameObject);
        }
        _InitObjs.Clear();
    }
}
