/*
 * Paged list of synthesis recipes. Each category handler resets to the first page, moves the
 * highlight to the pressed sprite and loads the recipes of type 1 to 4 from the synthetic config
 * pool. It then calls Update_List, which sorts them by SyntheticID, works out the page count and
 * fills the cached cells. Clicking a cell finds its recipe from the cell's name and opens
 * SynthesisMain's detail view.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ccU3DEngine;


public class SynthesisPanel : UIDragMainV2
{
    public SynthesisDetail scDetail;

    /// <summary>
    /// Null until a category handler assigns it; Update_List and f_Click use it directly.
    /// </summary>
    List<SyntheticDT> _SyntheticDTList;

    UISprite spCache;
    protected override float XPos
    {
        get
        {
            return 180;
        }
    }

    protected override void Create_List ()
	{        
		// index walks the current page's entries; each cache slot takes the next entry, or is
		// hidden once the entries run out.
		int index=iPage * iPageNum;
		for (int i=0; i<m_PrefCaches.Length; i++) {
			if( index >= iPage * iPageNum && index < (iPage + 1) * iPageNum){
                ////此处检测有无SyntheticDT数据
                if (index < _SyntheticDTList.Count)
                {
                    // With 8 recipes and 6 per page, page 1 shows entries 6 and 7 in slots 0 and 1
                    // and hides the remaining slots.
                    m_PrefCaches[i].gameObject.SetActive(true);
                    m_PrefCaches[i].f_Init(_SyntheticDTList[index], UITools.ShowItemInfo, f_Click, OnDragToChangePage);
                    index++;
                }
                else
                {
                    m_PrefCaches[i].gameObject.SetActive(false);
                }
				
			}
		}
    }

	protected override void Update_List ()
	{
        ////序号排序1,2,3,4
        _SyntheticDTList.Sort(delegate(SyntheticDT p, SyntheticDT t)
        {
            // Ascending order by SyntheticID.
            if (p.SyntheticID < t.SyntheticID) return -1;
			else if (p.SyntheticID > t.SyntheticID) return 1;
			else return 0;
        });

        // The page count rounds up: 8 recipes at 6 per page give 2 pages.
        iPageMax = _SyntheticDTList.Count / iPageNum;
		if (_SyntheticDTList.Count % iPageNum != 0) {
			iPageMax++;
		}
		Create_List ();
		f_CheckArrowState ();
	}

    protected void f_Click(GameObject obj)
    {
        // The cell name is "SyntheticID#GetNum", and both parts must match, so recipes sharing an
        // id but differing in count resolve to the right one.
        int[] id = ccMath.f_String2ArrayInt(obj.name,"#");
        SyntheticDT tSyntheticDT = _SyntheticDTList.Find(delegate(SyntheticDT p) { return p.SyntheticID == id[0] && p.GetNum == id[1]; });

        // No match leaves the view unchanged.
        if (tSyntheticDT == null)
            return;
        SettingPanelMain.instance.m_SynthesisMain.f_OpenCompDetail(tSyntheticDT);
    }
    /// <summary>
    /// 材料
    /// </summary>
	public void f_GetCailiao(UISprite sp)
    {
        iPage = 0;
        if (spCache != null)
        {
            UITools.SetOrCancleHighlight(spCache, false);
        }
        UITools.SetOrCancleHighlight(sp, true);
		spCache = sp;
        _SyntheticDTList = glo_Main.GetInstance().m_SC_Pool.m_SyntheticSC.f_GetListByType(1);
        Update_List();
    }

    /// <summary>
    /// 召唤石
    /// </summary>
	public void f_GetZhaohuanshi(UISprite sp)
    {
        iPage = 0;
        if (spCache != null)
        {
            UITools.SetOrCancleHighlight(spCache, false);
        }
        UITools.SetOrCancleHighlight(sp, true);
		spCache = sp;
        _SyntheticDTList = glo_Main.GetInstance().m_SC_Pool.m_SyntheticSC.f_GetListByType(2);
        Update_List();
    }


    /// <summary>
    /// 装备
    /// </summary>
	public void f_GetEquip(UISprite sp)
    {
        iPage = 0;
        if (spCache != null)
        {
            UITools.SetOrCancleHighlight(spCache, false);
        }
        UITools.SetOrCancleHighlight(sp, true);
		spCache = sp;
        _SyntheticDTList =  glo_Main.GetInstance().m_SC_Pool.m_SyntheticSC.f_GetListByType(3);
        Update_List();
    }


    /// <summary>
    /// 圣物
    /// </summary>
	public void f_Shengwu(UISprite sp)
    {
        iPage = 0;
        if (spCache != null)
        {
            UITools.SetOrCancleHighlight(spCache, false);
        }
		UITools.SetOrCancleHighlight(sp, true);
		spCache = sp;
		_SyntheticDTList = (glo_Main.GetInstance().m_SC_Pool.m_SyntheticSC.f_GetListByType(4));
        Update_List();
    }    
	/// <summary>
	/// 打开
	/// </summary>
	public void f_Open()
	{
		// Only starts the base behaviour; the list is filled when a category handler runs.
		InitBehaviour();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void f_Close()
    {
        SettingPanelMain.instance.m_ArrowGRP.SetActive(false);
        f_ResetPrefCaches();
        // The page is reset so the next opening starts from page 0; the category handlers reset it
        // as well.
        iPage = 0;
        ReleaseBehaviour();
    }

    void Awake()
    {
        // The same animation callback that FriendPanel assigns in its Awake.
        m_shAnimCallBackParam = SettingPanelMain.instance.m_UIAnimationTools.f_Anim_Two;
    }
}
