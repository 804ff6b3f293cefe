/*
 * One entry in the recharge list. SetPref binds a pay record to the labels and the recommend
 * badge. A click sends a pay request for that record and shows a wait hint. The reply closes the
 * hint and, on success, broadcasts UI_UPDATE_VIEW so RechargeDiamond reloads its list.
 */
using UnityEngine;
using ccU3DEngine;

public class PayPrefCache : MonoBehaviour {

    public UILabel m_Title;
    public UILabel m_Describe;
    public UILabel m_Cost;
    public GameObject m_Recommend;

    PayDT m_payDT;

    public void SetPref(PayDT iPayDT)
    {
        m_payDT = iPayDT;

        m_Title.text = iPayDT.strName;
        m_Describe.text = iPayDT.Describe;
        m_Cost.text = string.Format("{0}元", iPayDT.Cost);

        if (iPayDT.Recommend == (int)eRecommend.recommend)
            m_Recommend.SetActive(true);
        else
            m_Recommend.SetActive(false);
    }

    /// <summary>
    /// SetPref must have run first, because the request uses the stored record's ID.
    /// </summary>
    void OnClick()
    {
        GameSocket.GetInstance().f_Request_Pay(m_payDT.ID, CallBack_RequestPay);
        SettingPanelMain.instance.f_ShowWaitHint();
    }
    void CallBack_RequestPay(object data)
    {
        //关闭等待界面
        SettingPanelMain.instance.f_CloseWaitHint();

        bool bIsReturnOK = false;

        if (data != null)
        {
            // Null data, or data that is not a boxed int (the cast throws and is logged), counts
            // as a failed payment.
            try
            {
                eMsgOperateResult pay_result = (eMsgOperateResult)((int)data);
                if (pay_result == eMsgOperateResult.OR_Succeed)
                {
                    bIsReturnOK = true;
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("pay return is wrong: " + e.Message);
            }
        }


        if (bIsReturnOK)
        {
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.UI_UPDATE_VIEW, null);
        }
        else
        {
            MessageBox.DEBUG("支付失败");
        }
    }
}
