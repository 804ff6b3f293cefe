/*
 * Shows one synthesis recipe and performs it. f_Open stores the SyntheticDT and calls
 * UpdateCompInfo, which fills in the result's icon, name, description, count and cost. It also
 * parses the needed materials into the item slots with owned and needed counts, and unlocks the
 * synthesis button only when every material is sufficient. f_Synthetic checks gold and sends the
 * request, and a reply of 0 refreshes the view so the counts and button reflect the new stock.
 * Each material slot's GameObject name holds its goods id for UITools.ShowItemInfo; Awake and
 * f_Close reset it to "0".
 */
using UnityEngine;
using ccU3DEngine;


public class SynthesisDetail : MonoBehaviour
{
	public UISprite m_ItemIcon;

	public UISprite m_MoneySp;
    
	/// <summary>
	/// 合成价格
	/// </summary>
	public UILabel m_PriceLabel;

    public UILabel m_NameLabel;

    public UILabel m_DesLabel;

    public UILabel m_CountLabel;
    
    /// <summary>
	/// 需要的栏位Icon
	/// </summary>
	public UISprite[] items;

	/// <summary>
	/// 背包物品面板
	/// </summary>
	public UISprite[] itemBGs;

    public UISprite m_SynthesisButton;

    public UILabel m_CoinLabel;

    public UILabel m_DiamondLabel;

	/// <summary>
	/// One entry per needed material, true when the owned amount meets the need.
	/// </summary>
	bool[] isAllOK;
	SyntheticDT m_SyntheticDT;

    public void f_Open(SyntheticDT tSyntheticDT)
    {
		gameObject.SetActive (true);
		m_SyntheticDT = tSyntheticDT;

        /// 将底部页码设置为消失
        SettingPanelMain.instance.m_PageCount.gameObject.SetActive(false);

        UpdateCompInfo ();
    }

    public void f_Close()
    {
        ///当界面关闭后，重设每个格子的名称
        foreach (UISprite sp in itemBGs)
        {
            sp.name = "0";
        }
		m_SyntheticDT = null;
		// Locks the button so a reopened view starts locked until UpdateCompInfo unlocks it.
		UITools.BtnLockOrUnlock (m_SynthesisButton, true, 2);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新合成界面
    /// </summary>
	public void UpdateCompInfo()
	{            
		GoodDT _tempDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(m_SyntheticDT.GetGoods);
		m_ItemIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(_tempDT.ItemIcon));
		m_ItemIcon.spriteName = _tempDT.ItemIcon;
		m_NameLabel.text = _tempDT.ItemName;
		m_DesLabel.text = _tempDT.ItemDescribe;
		m_CountLabel.text = m_SyntheticDT.GetNum.ToString ();
        //更新资金量  
        m_CoinLabel.text = "" + StaticValue.m_PlayerDT.m_iMoneyGame;
        m_DiamondLabel.text = "" + StaticValue.m_PlayerDT.m_iMoneyDiamond;

        // A nonzero gold price is shown with the gold icon. Otherwise the diamond price is shown,
        // even when it is 0.
        if (m_SyntheticDT.NeedGold != 0)
        {
            m_MoneySp.spriteName = "Icon_Gold";
            m_PriceLabel.text = m_SyntheticDT.NeedGold.ToString();
        }
        else
        {
            m_MoneySp.spriteName = "Icon_Diamond";
            m_PriceLabel.text = m_SyntheticDT.NeedDiamond.ToString();
        }
		// strNeed holds entries split by '#', each "goodsId;count". For "101;2#205;1", slot 0
		// needs 2 of goods 101 and slot 1 needs 1 of goods 205.
		string[] strArray = ccMath.f_String2ArrayString (m_SyntheticDT.strNeed,"#");
		// Sized by the entry count, so any entries beyond the number of slots stay false and keep
		// the button locked.
		isAllOK = new bool[strArray.Length];
		for (int i=0; i<items.Length; i++) {
			if(i < strArray.Length){                                                                                                                                                                                                                                                     
				int[] idArray = ccMath.f_String2ArrayInt(strArray[i],";");
				_tempDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(idArray[0]);
				items[i].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(_tempDT.ItemIcon));
				items[i].spriteName = _tempDT.ItemIcon;
				itemBGs[i].collider.enabled = true;
				// Naming the slot with the goods id lets the click handler set in Awake know which
				// item to show.
				itemBGs[i].name = _tempDT.Id.ToString();


                ////需要的数量 需求的数量
                UILabel needNumLabel = items[i].transform.FindChild("Count_Label").GetComponent<UILabel>();

                ///拥有的数量
                int iNum = StaticValue.m_GoodsPool.f_GetHaveNum(_tempDT.Id);

                // Owning 3 of 2 shows "3/2". Owning 1 of 2 shows "1/2" behind a colour tag and
                // marks the slot short.
                if (iNum >= idArray[1])
                {
                    needNumLabel.text = iNum + "/" + idArray[1];
					isAllOK [i] = true;
                }
                else
					if(iNum >= 0)
                {
					needNumLabel.text = "[FF6464]" + iNum + "/" + idArray[1];
					isAllOK[i] = false;
                }
                else
                {
					// A negative owned count is displayed as 0.
					needNumLabel.text = "[FF6464]0" + "/" + idArray[1];
					isAllOK[i] = false;
                }
			}else{
				// Slots without an entry lose their collider, icon and count text.
				itemBGs[i].collider.enabled = false;
				items[i].atlas = null;
				items[i].transform.FindChild("Count_Label").GetComponent<UILabel>().text = string.Empty;
			}
		}

		_tempDT = null;

		// The first false entry locks the button and returns; only an all-true array reaches the
		// unlock.
		foreach (bool item in isAllOK) {
			if(!item){
				UITools.BtnLockOrUnlock (m_SynthesisButton, true, 2);
				return ;
			}
		}
		UITools.BtnLockOrUnlock (m_SynthesisButton, false, 2);
	}

    /// <summary>
    /// 检测背包是否有足够的此物品
    /// </summary>
    /// <param name="id">编号</param>
    /// <param name="needNum">需求数量</param>
    bool CheckBagHasThisItem(int id,int needNum)
    {
        ///获取拥有的数量
        int iNum = StaticValue.m_GoodsPool.f_GetHaveNum(id);
        // For example, owning 2 with 2 needed returns true, and owning 1 returns false.
        if (iNum < needNum)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 合成物品
    /// </summary>
    public void f_Synthetic()
    {
		GoodDT _tempDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(m_SyntheticDT.GetGoods);
		string CopyNum = m_SyntheticDT.GetNum.ToString ();
		string BigName = _tempDT.ItemName;    
		// Too little gold shows a message with a button to f_Go2LianJin and returns without
		// sending anything.
		if (m_SyntheticDT.NeedGold > StaticValue.m_PlayerDT.m_iMoneyGame)
        {//提示金币不足
            string str = "金币不足";
            SettingPanelMain.instance.f_ShowResult(str, new ccCallback(SettingPanelMain.instance.m_UIOpenAppoinUI.f_Go2LianJin),"前往炼金",true); 

            return;
        }

		// Results of type 4 back up the hero pool before the request is sent.
		if (_tempDT.iType == 4) {
			UITools.f_HeroPoolBackup();
		}
       
        /// 询问网络，确认是否发送成功
		SettingPanelMain.instance.f_ShowWaitHint ();
		GameSocket.GetInstance().f_Synthetic(m_SyntheticDT,new ccCallback(CallBack_SyntheticDT_SuccessOrDefeat), this);
    }

	void CallBack_SyntheticDT_SuccessOrDefeat(object data)
	{
		// 0 means success: a message is shown and UpdateCompInfo reruns to show the reduced
		// materials. The wait hint closes after either reply.
		if((int)data == 0){
			GoodDT _tempDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(m_SyntheticDT.GetGoods);
			string str = string.Format("合成{0}个{1}成功！",m_SyntheticDT.GetNum,_tempDT.ItemName);
			SettingPanelMain.instance.ShowTextAnim_ResultInfo(str, 35);
			UpdateCompInfo ();
		}else{
			string str = "合成失败!";
			SettingPanelMain.instance.f_ShowResult(str, null, "确定", false);
		}
		SettingPanelMain.instance.f_CloseWaitHint ();
	}

	void Awake()
	{
		foreach (UISprite sp in itemBGs) {			
			sp.name = "0";
			// Every material slot opens item info on click, reading the goods id from its name.
			UIEventListener.Get(sp.gameObject).onClick = UITools.ShowItemInfo;
		}

	}
}
