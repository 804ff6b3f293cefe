/*
 * Recharge window with a VIP progress header and two tabs, diamond recharge and VIP info.
 * UpdatePanelView fills the VIP level, progress bar, ratio and diamonds still needed, using player
 * VIP exp and the VIP table. It runs once in Start and on each UI_UPDATE_VIEW broadcast while
 * enabled. f_OpenPanel and f_ClosePanel also set the global open-panel flag, and opening always
 * starts on the recharge tab.
 */
using UnityEngine;

public class PayPanel : MonoBehaviour
{
    public RechargeDiamond m_RechargeDiamond;
    public VIPLvInfoView m_VIPLvInfoView;
    public GameObject m_VipTips;
    public UILabel m_VipLv;
    public UISlider m_VipLvSlider;
    public UILabel m_VipLvRatio;

    public UILabel m_NextNeedDiamond;
    public UILabel m_NextVipLv;

    void Start()
    {
        UpdatePanelView(null);
    }

    private void UpdatePanelView(object data)
    {
        int vipLv = StaticValue.m_PlayerDT.m_iVipLv;
        m_VipLv.text = string.Format("VIP {0}", vipLv);
        VipLvSC vSC = glo_Main.GetInstance().m_SC_Pool.m_VipLvSC;

        // At the highest level the tip is hidden and the bar is full, with that level's UpLvPay
        // shown as x/x.
        if (vipLv == vSC.GetMaxVIPLevel())
        {
            //最高级了
            m_VipTips.SetActive(false);
            int showValue = vSC.f_Get(vipLv).UpLvPay;
            int nowValue = StaticValue.m_PlayerDT.m_iVipExp;
            m_VipLvSlider.value = 1f;
            m_VipLvRatio.text = string.Format("{0}/{1}",showValue, showValue);

        }
        else
        {
            //显示下级vip需要钻石数目
            int showValue = vSC.f_Get(vipLv + 1).UpLvPay;
            int nowValue = StaticValue.m_PlayerDT.m_iVipExp;
            m_NextNeedDiamond.text = (showValue - nowValue).ToString();
            m_NextVipLv.text = string.Format("VIP {0}", vipLv + 1);

            // The float cast avoids integer division, which would give 0 for any partial progress.
            m_VipLvSlider.value = (float)nowValue / showValue;
            m_VipLvRatio.text = string.Format("{0}/{1}", nowValue, showValue);
        }
        
        
    }

    //开启面板，默认打开钻石充值信息
    public void f_OpenPanel()
    {
        gameObject.SetActive(true);
        OpenDiamondRecharge();
        StaticValue.m_isOpenUIPanel = true;
    }

    public void OpenDiamondRecharge()
    {
        // The two tabs are toggled together so only one is ever active.
        m_RechargeDiamond.gameObject.SetActive(true);
        m_VIPLvInfoView.gameObject.SetActive(false);
    }

    public void OpenVipInfo()
    {
        m_RechargeDiamond.gameObject.SetActive(false);
        m_VIPLvInfoView.gameObject.SetActive(true);

        int vipLv = 0;
        if (StaticValue.m_PlayerDT.m_iVipLv > 0)
        {
            vipLv = StaticValue.m_PlayerDT.m_iVipLv;
        }
        else
        {
            vipLv = 1;//玩家的vip等级为0，默认显示1级，防止列表界面显示为0
        }

        m_VIPLvInfoView.ShowVipInfo(vipLv);
    }


    public void f_ClosePanel()
    {
        StaticValue.m_isOpenUIPanel = false;
        gameObject.SetActive(false);
    }

    /////////////////////////////////////
    //进入面板时添加监听，退出面板时移除监听，需要加入On_Disable，等该脚本的gameobject SetActive(false)的时候会监听
    private void OnEnable()
    {
        // Added on every enable and removed on every disable, so a hidden panel gets no updates
        // and the listener is never added twice.
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.UI_UPDATE_VIEW, UpdatePanelView, this);
    }

    private void OnDisable()
    {
        glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(UIMessageDef.UI_UPDATE_VIEW, UpdatePanelView, this);
    }
    //////////////////////////////////////
}
