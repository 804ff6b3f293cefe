/*
 * Shows the level-up screen for one creature held by m_BattleLevelUp: the item slots chosen in the
 * shared UIValueCache.itemArray, the exp and coins those items add up to, and the stats of the
 * level that exp reaches. Update_View is the refresh path, reached through f_MsgUpdate. It runs
 * Update_Exp first, because the next-level lookup and every exp label read the totals that step
 * writes into _fAddExp and m_BattleLevelUp.NeedCoin. OnDisable runs Reset_View, which clears the
 * shared item cache and puts labels, sliders and buttons back into their locked placeholder state.
 */
using UnityEngine;

public class BattleLevelUpView : MonoBehaviour
{
    public BattleLevelUp m_BattleLevelUp;
    public UILabel m_CoinLabel;
    public UILabel m_CurLevelLabel;
    public UILabel m_NextLevelLabel;
    public UILabel m_CurHealthLabel;
    public UILabel m_NextHealthLabel;
    public UILabel m_CurAttLabel;
    public UILabel m_NextAttLabel;
    public UISlider slider;
    public UISlider sliderAddExp;
    public UILabel m_curEx;
    public UILabel m_getEx;
    public UILabel m_NeedCoin;
    public UILabel m_CanNotLevel;
    public UITexture m_headLogo;
    public UISprite m_BtnEvent;
    public UISprite[] m_ItemSlots;
    public UISprite[] m_AddItemSlots;
    public UISprite[] m_BtnUnSels;
   
    public UISprite m_BtnSprite;
    public UISprite m_BtnOneKeySprite;

    private GameNpcDT m_NextNPCDT;
    private int[] needItemsID;
    /// <summary>
    /// Total exp the selected items add. Each Update_Exp recomputes it from zero, and AddExp
    /// truncates it to an int.
    /// </summary>
    private float _fAddExp = 0;
    public int AddExp { get { return (int)_fAddExp; } }
    public int m_NextLevel;
    

    /// <summary>
    /// The message payload is ignored; any call simply redraws the whole view from the current
    /// data.
    /// </summary>
    public void f_MsgUpdate(object data)
    {
        Update_View();
    }

    private void Update_View()
    {
        Update_Exp();
        // The lookup takes the summed item exp, so the "next" stats shown are those of the level
        // the chosen items reach, which need not be one level up.
        m_NextNPCDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_GetNextLvDT(m_BattleLevelUp.MonsterPoolDT, (int)_fAddExp);//得到下一等级的异常体信息
        needItemsID = ccMath.f_String2ArrayInt(m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT.LvUpGoods, "#");
        m_headLogo.mainTexture = UITools.GetLogoTex(m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT.NpcImage);
        #region 当前等级 下一等级
        m_CurHealthLabel.text = "" + m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT.HP;
        m_NextHealthLabel.text = "" + m_NextNPCDT.HP;
        UITools.SetPropertiesCompare(m_CurHealthLabel, m_NextHealthLabel);
        m_CurAttLabel.text = "" + m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT._FP;
        m_NextAttLabel.text = "" + m_NextNPCDT._FP;
        UITools.SetPropertiesCompare(m_CurAttLabel, m_NextAttLabel);
        m_CurLevelLabel.text = "" + m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT.basicLV;
        m_NextLevelLabel.text = "" + m_NextNPCDT.basicLV;
        m_NextLevel = m_NextNPCDT.basicLV;
        UITools.SetPropertiesCompare(m_CurLevelLabel, m_NextLevelLabel);
        #endregion
        #region 经验 加上道具
        m_curEx.text = m_BattleLevelUp.MonsterPoolDT.m_iExp.ToString() + " / " + m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT.iUpLvExp.ToString();
        // Both bars divide by iUpLvExp; for example, 40 exp of 200 with 100 added gives 0.2 on
        // slider and 0.7 on sliderAddExp.
        slider.value =(float) m_BattleLevelUp.MonsterPoolDT.m_iExp / (float)m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT.iUpLvExp;
        sliderAddExp.value = (m_BattleLevelUp.MonsterPoolDT.m_iExp + _fAddExp) / m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT.iUpLvExp; 
        #endregion
        m_CoinLabel.text ="" + StaticValue.m_PlayerDT.m_iMoneyGame;
        m_NeedCoin.text = "" + m_BattleLevelUp.NeedCoin;
        m_CanNotLevel.text = "";
        m_getEx.text = "";
        // For a creature with no further level, the one-key and confirm buttons are locked, the
        // coin label shows "--" and slot clicks are disabled before returning.
        if (m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT.iUpLvID == 0)//代表异常体不够升级
        {
            LockOrUnLock(false);
            UITools.BtnLockOrUnlock(m_BtnEvent, true, 2);
            m_CoinLabel.text = "--";
            //增加槽区域
            foreach (UISprite spr in m_ItemSlots)
            {
                spr.collider.enabled = false;
            }
            return;
        }
        LockOrUnLock(true);
        // When levels remain but no item is selected, confirm stays locked and the "+exp" label
        // stays empty.
        if (_fAddExp == 0)
        {
            UITools.BtnLockOrUnlock(m_BtnEvent, true, 2);
            return;
        }
        m_getEx.text = "+" + _fAddExp.ToString();
        UITools.BtnLockOrUnlock(m_BtnEvent, false, 2);
    }
    /// <summary>
    /// 锁定一键 或解锁一键
    /// </summary>
    private void LockOrUnLock(bool unLock)
    {
        // The one-key sprite name is the same in both states; only its collider and the label
        // outline color change.
        UILabel tLabel = m_BtnOneKeySprite.GetComponentInChildren<UILabel>();
        m_BtnOneKeySprite.spriteName = "Button_OneKey";
        if (unLock)
        {
            m_BtnOneKeySprite.collider.enabled = true;
        }
        else
        {          
            m_BtnOneKeySprite.collider.enabled = false;
        }
        if (tLabel != null)
        {
            if (unLock)
            {
                tLabel.effectColor = new Color(197f / 255f, 176f / 255f, 117f / 255f);//颜色是 C5B075
            }
            else
            {
                tLabel.effectColor = new Color(117f / 255f, 106f / 255f, 80f / 255f);//自定义灰色
            }
        }
    }
    /// <summary>
    /// 计算总经验
    /// </summary>
    private void Update_Exp()
    {
        // Both totals start at zero so that removed items stop counting. Every slot index is
        // visited, so m_ItemSlots, m_BtnUnSels and m_AddItemSlots must be at least as long as
        // itemArray.
        m_BattleLevelUp.NeedCoin = 0;
        _fAddExp = 0;
        for (int i = 0; i < UIValueCache.itemArray.Length; ++i)
        {
            //如果不等于0
            if (UIValueCache.itemArray[i].iKeyId != 0 && UIValueCache.itemArray[i].iNum == 1)
            {
                int Id = StaticValue.m_GoodsPool.f_GetId(UIValueCache.itemArray[i].iKeyId);
                GoodDT BasicInfo = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(Id);
                Attribute TempInfo = FormatAttribute.f_Format(BasicInfo.UseEffect);
                m_BattleLevelUp.NeedCoin += BasicInfo.GoldCost;
                m_ItemSlots[i].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(BasicInfo.ItemIcon));
                m_ItemSlots[i].spriteName = BasicInfo.ItemIcon;
                m_BtnUnSels[i].gameObject.SetActive(true);
                m_AddItemSlots[i].gameObject.SetActive(false);
                // An fNpcExp above 1 is a flat amount, while 1 or less is a share of this level's
                // iUpLvExp. So 0.25 with an iUpLvExp of 400 adds 100, and exactly 1 adds a whole
                // level.
                if (TempInfo.fNpcExp > 1)
                {
                    _fAddExp += TempInfo.fNpcExp;
                }
                else
                {
                    _fAddExp += TempInfo.fNpcExp * m_BattleLevelUp.MonsterPoolDT.m_GameNpcDT.iUpLvExp;
                }
            }
            else
            {
                m_ItemSlots[i].atlas = null;
                m_AddItemSlots[i].gameObject.SetActive(true);
                m_BtnUnSels[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 清空选项
    /// </summary>
    public void ClearItemIconSps()
    {
        foreach (UISprite spr in m_ItemSlots)
        {
            spr.atlas = null;
        }
        for(int i=0;i<UIValueCache.itemArray.Length;++i)
        {
            // This writes to the shared cache, so every reader of UIValueCache.itemArray sees the
            // slots as emptied.
            UIValueCache.itemArray[i].iKeyId = 0;
            UIValueCache.itemArray[i].iNum=0;
            m_AddItemSlots[i].gameObject.SetActive(true);
        }
    }

    private void Reset_View()
    {
        ClearItemIconSps();      
        m_headLogo.mainTexture = null;
        m_CurLevelLabel.text = "0";
        m_NextLevelLabel.text = "[BAAC91]0";
        m_CurHealthLabel.text = "0";
        m_NextHealthLabel.text = "[BAAC91]0";
        m_CurAttLabel.text = "0";
        m_NextAttLabel.text = "[BAAC91]0";
        m_curEx.text = "0/0";
        m_getEx.text = "";
        slider.value = 0;
        sliderAddExp.value = 0;
        // This runs after ClearItemIconSps has switched these markers on, so the reset leaves them
        // hidden.
        foreach (UISprite spr in m_AddItemSlots )
        {
            spr.gameObject.SetActive(false);
        }
        // Re-enables the slot colliders that Update_View turns off for a creature with no further
        // level.
        foreach (UISprite spr in m_ItemSlots)
        {
            spr.collider.enabled = true;
        }
        foreach (UISprite spr in m_BtnUnSels)
        {
            spr.gameObject.SetActive(false);
        }
        UITools.BtnLockOrUnlock(m_BtnEvent, true, 2);
        UILabel tLabel = m_BtnOneKeySprite.GetComponentInChildren<UILabel>();
        m_BtnOneKeySprite.spriteName = "Button_OneKeyLock";
        if (m_BtnOneKeySprite.collider)
        {
            m_BtnOneKeySprite.collider.enabled = false;
        }
        if (tLabel != null)
        {
            tLabel.effectColor = new Color(116f / 255f, 104f / 255f, 70f / 255f);
        }
    }

    void OnEnable()
    {
        m_CoinLabel.text = "" + StaticValue.m_PlayerDT.m_iMoneyGame;
        UITools.SetOrCancleHighlight(m_BtnSprite, true);
    }
    void OnDisable()
    {
        // Because the view resets on disable, selected items do not survive leaving the panel.
        Reset_View();
        UITools.SetOrCancleHighlight(m_BtnSprite, false);
    }
}
