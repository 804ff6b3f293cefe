/*
 * Builds the recharge grid. On start, and whenever UI_UPDATE_VIEW is broadcast while enabled, it
 * asks the pay table to load its list. It then filters the records. When the count changes it
 * rebuilds the PayPrefCache items; otherwise it rebinds the existing items in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class RechargeDiamond : MonoBehaviour
{

	public  GameObject              m_ItemList;
	public  GameObject              m_PayPrefab;
    private List<PayPrefCache>      prefList = new List<PayPrefCache>();
	private List<PayDT>             payDTList = new  List<PayDT>();


	void Start ()
	{

		f_GetPayList (null);
	}
	
	private void f_GetPayList (object data)
	{
        glo_Main.GetInstance().m_SC_Pool.m_PaySC.f_GetPayList(CallBack_GetPayList);
	}

    void CallBack_GetPayList(object data)
    {
        UpdateList();
    }

    void CreateList()
    {
        Vector3 pos = Vector3.zero;

        // Items form two columns 460 apart and rows 120 apart; for example, item 3 lands at x 460,
        // y -120.
        for (int i = 0; i < payDTList.Count; i++)
        {
            if (i % 2 == 0)
                pos.x = 0;
            else
                pos.x = 460;

            pos.y = -120 * (i / 2);

            GameObject obj = NGUITools.AddChild(m_ItemList, m_PayPrefab);
            obj.transform.localPosition = pos;

            PayPrefCache cache = obj.GetComponent<PayPrefCache>();
            cache.SetPref(payDTList[i]);

            prefList.Add(cache);
        }
    }

    void UpdateList()
    {
        GetShowList();

        if (prefList.Count != payDTList.Count)
        {
            ClearList();

            CreateList();
        }
        else
        {
            for (int i = 0; i < prefList.Count; i++)
            {
                prefList[i].SetPref(payDTList[i]);
            }
        }
    }

    void ClearList()
    {
        for (int i = 0; i < prefList.Count; i++)
        {
            Destroy(prefList[i].gameObject);
        }
        prefList.Clear();
    }

    void GetShowList()
    {
        payDTList.Clear();

        int iSortNum = 0;  //调整充值顺序

        List<PayDT> tempList = glo_Main.GetInstance().m_SC_Pool.m_PaySC.m_aData;
        for (int i = 0; i < tempList.Count; ++i)
        {
            // This skips records whose purchase count has reached CostNum. A CostNum of 0 never
            // triggers the skip.
            if (tempList[i].CostNum != 0 && tempList[i].PayedNum >= tempList[i].CostNum)
                continue;

            // Only the last kept record is compared, so only consecutive runs of one Sort value
            // collapse to their first. For example, sorts 1,1,2,1 keep 1,2,1. A leading record
            // with Sort 0 is also skipped, because iSortNum starts at 0.
            if (iSortNum == tempList[i].Sort)
                continue;

            payDTList.Add(tempList[i]);

            iSortNum = tempList[i].Sort;
        }
    }

    void OnEnable()
    {
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.UI_UPDATE_VIEW, f_GetPayList, this);
    }

    void OnDisable()
    {
        glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(UIMessageDef.UI_UPDATE_VIEW, f_GetPayList, this);
    }
}
