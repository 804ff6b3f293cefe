/*
 * Shows the privileges of one VIP level as a page of a drag view. ShowVipInfo sets the page index,
 * title, description and neighbour buttons. The arrow buttons step one level at a time. A page
 * change in the base class is mapped back to a level through Update_List.
 */
using UnityEngine;

public class VIPLvInfoView : UIDragMainV2
{
    public UILabel m_Title;
    public UILabel m_Describe;

    public UILabel m_LeftVipDes;
    public UILabel m_RightVipDes;

    int curShowVipLv = 0;

    // Use this for initialization
	void Start ()
    {
        iPageMax = glo_Main.GetInstance().m_SC_Pool.m_VipLvSC.GetMaxVIPLevel();
	}
	
    public void ShowVipInfo(int iVipLv)
    {
        // Start is run by hand when this method is called before Unity has run it, so the maximum
        // level is known for the edge checks.
        if (iPageMax == 0)
            Start();

        // Pages are zero-based, so level 1 is page 0.
        iPage = iVipLv - 1;
        curShowVipLv = iVipLv;

        VipLvDT dt = glo_Main.GetInstance().m_SC_Pool.m_VipLvSC.f_Get(iVipLv);

        m_Title.text = string.Format("VIP {0}等级特权", iVipLv);
        m_Describe.text = dt.Describe;

        m_LeftVipDes.text = string.Format("查看VIP {0}", iVipLv - 1);
        m_RightVipDes.text = string.Format("查看VIP {0}", iVipLv + 1);


        m_LeftVipDes.transform.parent.gameObject.SetActive(true);
        m_RightVipDes.transform.parent.gameObject.SetActive(true);

        if (iVipLv == 1)
            m_LeftVipDes.transform.parent.gameObject.SetActive(false);
        else if (iVipLv == iPageMax)
            m_RightVipDes.transform.parent.gameObject.SetActive(false);
    }

    public void LeftBtnClick()
    {
        ShowVipInfo(curShowVipLv - 1);
    }

    public void RightBtnClick()
    {
        ShowVipInfo(curShowVipLv + 1);
    }

    protected override void Update_List()
    {
        base.Update_List();
        ShowVipInfo(iPage + 1);
    }

    void OnEnable()
    {
        // Assigning onPress replaces any earlier press handler on the BG sibling.
        UIEventListener.Get(transform.parent.FindChild("BG").gameObject).onPress = OnDragToChangePage;
    }
}
