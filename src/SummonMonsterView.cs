/*
 * Renders the summon panel from the state held by SummonMonster each time that component sends its
 * update event. With no NPC selected it fills the list of monster icons. With an NPC selected it
 * shows that NPC's stats and skill icons, and either the owned group or the unowned group with its
 * requirement slots. Clickable skill icons and item backgrounds carry their ids in their object
 * names, which f_ShowSkillInfo and ShowItemInfo parse back. Disabling the object clears
 * everything.
 */
using UnityEngine;

public class SummonMonsterView : MonoBehaviour
{
    public SummonMonster m_SummonMonster;
    public UISprite[] m_MonsterIconSps;
    public UISprite[] m_SelectedSps;
    public UISprite[] m_ItemIconSps;
    public UISprite[] m_ItemIconBGs;
    public UISprite[] m_SkillIconSps;
    public UILabel m_NameLabel;
    public UILabel m_DesLabel;
    public UILabel m_CarryPointLabel;
    public UILabel m_HealthLabel;
    public UILabel m_AttLabel;
    public UILabel m_MoveSpeedLabel;
    public UISprite m_AttRangeValueSp;
    public UISprite m_RecoverValueSp;
    public UISprite m_PropertySp;
    public UISprite m_MonsterSp;
    public UISprite m_TypeSp;
    public GameObject m_UnSummonGRP;
    public GameObject m_SummonGRP;
    public UISprite m_BtnEvent;
    public UISprite m_BtnChuzhan;
    /// <summary>
    /// One flag for each requirement slot: [0] the required monster's level, [1] the required item.
    /// </summary>
    private bool[] isAllOK;

    /// <summary>
    /// The event data is unused; the choice depends only on whether SummonMonster has a selected
    /// NPC.
    /// </summary>
    public void f_MsgUpdate(object data)
    {
        if (m_SummonMonster.GameNpcDT==null)
        {
            Init_View();
        }
        else
            Update_View();
    }

    /// <summary>
    /// The highlight sprite shown last, kept so the next update can hide it.
    /// </summary>
    UISprite m_SelectedSp;
    /// <summary>
    /// Extra icon slots beyond the list are cleared and have their collider disabled so they can't
    /// be selected.
    /// </summary>
    private void Init_View()
    {
        for (int i = 0; i < m_MonsterIconSps.Length; i++)
        {
            if (i < m_SummonMonster.GameNpcDTList.Count)
            {
                m_MonsterIconSps[i].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(m_SummonMonster.GameNpcDTList[i].iNpcIcon);
                m_MonsterIconSps[i].spriteName = m_SummonMonster.GameNpcDTList[i].iNpcIcon.ToString();
                m_MonsterIconSps[i].collider.enabled = true;
            }
            else
            {
                m_MonsterIconSps[i].atlas = null;
                m_MonsterIconSps[i].collider.enabled = false;
            }

        }
    }
    /// <summary>
    /// 界面展示
    /// </summary>
    private void Update_View()
    {
        // Only the previous highlight is hidden, so exactly one is visible once this has run.
        if (m_SelectedSp != null)
        {
            m_SelectedSp.alpha = 0;
        }
        m_SelectedSp = m_SelectedSps[m_SummonMonster.Index];
        m_SelectedSp.alpha = 1;
        m_MonsterSp.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(m_SummonMonster.GameNpcDT.iNpcIcon);
        m_MonsterSp.spriteName = m_SummonMonster.GameNpcDT.iNpcIcon.ToString();
        // Taken from the first skill only; stays 0 if that skill slot is empty.
        float attrange = 0;
        for (int i = 0; i < m_SkillIconSps.Length; i++)
        {
            // Ids of -1, 0 or -99 count as an empty slot.
            if (m_SummonMonster.MagicIDList[i] == -1 || m_SummonMonster.MagicIDList[i] == 0 || m_SummonMonster.MagicIDList[i] == -99)
            {
                // An empty slot shows "Icon_Add" when the table field for that slot is 0,
                // otherwise "Icon_Lock".
                string sname = "Icon_Lock";
                switch (i)
                {
                    case 0:
                        if (m_SummonMonster.GameNpcDT.iMagicId1 == 0)
                        {
                            sname = "Icon_Add";
                        }
                        break;
                    case 1:
                        if (m_SummonMonster.GameNpcDT.iMagicId2 == 0)
                        {
                            sname = "Icon_Add";
                        }
                        break;
                    case 2:
                        if (m_SummonMonster.GameNpcDT.iMagicId3 == 0)
                        {
                            sname = "Icon_Add";
                        }
                        break;
                    case 3:
                        if (m_SummonMonster.GameNpcDT.iSpellH == 0)
                        {
                            sname = "Icon_Add";
                        }
                        break;
                }
                m_SkillIconSps[i].atlas = SettingPanelMain.instance.m_MainUIAtlas;
                m_SkillIconSps[i].spriteName = sname;
                // A name of "0" makes f_ShowSkillInfo ignore clicks on this icon.
                m_SkillIconSps[i].name = "0";
            }
            else
            {
                MagicDT tMagicDT = glo_Main.GetInstance().m_SC_Pool.m_MagicSC.f_Get(m_SummonMonster.MagicIDList[i]);
                if (i == 0)
                {
                    attrange = tMagicDT.fCastingRange;
                }
                m_SkillIconSps[i].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(tMagicDT.strIcon));
                m_SkillIconSps[i].spriteName = tMagicDT.strIcon;
                // The skill id kept in the name is what f_ShowSkillInfo parses when this icon is
                // clicked.
                m_SkillIconSps[i].name = tMagicDT.Id.ToString();
                

            }
            m_SkillIconSps[i].MakePixelPerfect();
        }
        //是否召唤
        if (m_SummonMonster.IsHasLit[m_SummonMonster.Index])
        {
            m_SummonGRP.SetActive(true);
            m_UnSummonGRP.SetActive(false);
        }
        else
        {
            m_UnSummonGRP.SetActive(true);
            m_SummonGRP.SetActive(false);
            // Rebuilt on every update; both flags start false.
            isAllOK = new bool[2];
            string[] Cdts = ccMath.f_String2ArrayString(m_SummonMonster.NpcID,"#");
            for (int i = 0; i < Cdts.Length; i++)
            {
                int[] npcs = ccMath.f_String2ArrayInt(m_SummonMonster.NpcID, ";");
                for (int j = 0;j< m_ItemIconSps.Length; j++)
                {
                    UILabel tCnLabel = m_ItemIconSps[j].transform.FindChild("Count_Label").GetComponent<UILabel>();
                    // Slot 0 shows the required monster from field [1]. Its background name
                    // becomes "1#" plus that id for ShowItemInfo.
                    if (j==0)
                    {
                        GameNpcDT tGameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(npcs[1]);
                        m_ItemIconSps[j].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(tGameNpcDT.iNpcIcon);
                        m_ItemIconSps[j].spriteName = tGameNpcDT.iNpcIcon.ToString();
                        m_ItemIconBGs[j].name ="1#"+ npcs[1].ToString();

                        //怪物等级不足
                        GameNpcDT tMonterNpcDT = m_SummonMonster.GameNpcDTList.Find((GameNpcDT p) => { return p.iTeamID == tGameNpcDT.iTeamID; });
                        // The requirement is met when the listed NPC of the same team is owned and
                        // its basicLV is at least the required one; for example an owned level-3
                        // monster meets a need of 3 but not 4.
                        int npcIndex = m_SummonMonster.GameNpcDTList.IndexOf(tMonterNpcDT);
                        int tNeedBasicLv = tGameNpcDT.basicLV;
                        if (m_SummonMonster.IsHasLit[npcIndex] && tMonterNpcDT.basicLV >= tNeedBasicLv)
                        {
                            tCnLabel.text = "LV" + tNeedBasicLv;
                            isAllOK[j] = true;
                        }
                        else
                        {
                            tCnLabel.text = "[FF6464]LV" + tNeedBasicLv;
                            isAllOK[j] = false;
                        }

                    }
                    else if (j==1)
                    {
                        GoodDT tGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(npcs[2]);
                        m_ItemIconSps[j].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(tGoodDT.ItemIcon));
                        m_ItemIconSps[j].spriteName = tGoodDT.ItemIcon;
                        // Slot 1 shows the required item from field [2]. Its background name
                        // becomes "2#" plus the item id.
                        m_ItemIconBGs[j].name = "2#" + npcs[2].ToString();

                        // Exactly one of the item is needed, so a count of 0 shows as a red "0/1".
                        int tGoodCn = StaticValue.m_GoodsPool.f_GetHaveNum(npcs[2]);
                        if (tGoodCn >= 1)
                        {
                            tCnLabel.text = tGoodCn +"/"+1;
                            isAllOK[j] = true;
                        }
                        else
                        {
                            tCnLabel.text = "[FF6464]"+tGoodCn + "/" + 1;
                            isAllOK[j] = false;
                        }
                    }
                    else
                    {
                        // Any further slots are blanked and named "0" so clicks on them do
                        // nothing.
                        m_ItemIconSps[j].atlas = null;
                        m_ItemIconBGs[j].name = "0";
                        tCnLabel.text = string.Empty;
                    }
                }
            }
            //--按钮锁住
            UITools.BtnLockOrUnlock(m_BtnEvent, false, 2);
            // The button is first called with false, then again with true as soon as one
            // requirement is unmet.
            foreach (bool t in isAllOK)
            {
                if (!t)
                {
                    UITools.BtnLockOrUnlock(m_BtnEvent, true, 2);
                    break;
                }
            }
           }
        // These fields are shown for both owned and unowned NPCs.
        m_PropertySp.spriteName = UITools.GetPropertySprite(m_SummonMonster.GameNpcDT.iProperty);
        m_TypeSp.spriteName = UITools.GetTendencyStr(m_SummonMonster.GameNpcDT.iAI);

        m_NameLabel.text = m_SummonMonster.GameNpcDT.strName;
        m_DesLabel.text = m_SummonMonster.GameNpcDT.Readme;
        m_CarryPointLabel.text = "携带值 " + m_SummonMonster.GameNpcDT.CarryPoint;
        m_HealthLabel.text = m_SummonMonster.GameNpcDT.HP.ToString();
        m_AttLabel.text = m_SummonMonster.GameNpcDT.iFP + "";
        // Maps the range to a fill that meets at 2: range 1 gives 2/6, range 2 gives 4/6 on either
        // branch, and range 4 gives 6/6.
        if (attrange>2)
        {
            m_AttRangeValueSp.fillAmount = (attrange+2) / 6;
        }
        else
        {
            m_AttRangeValueSp.fillAmount = attrange * 2 / 6;
        }
        m_MoveSpeedLabel.text = "" + (m_SummonMonster.GameNpcDT.fMoveSpeed * 10);

        // For example HPS 6 gives a fill of 0.5.
        m_RecoverValueSp.fillAmount = m_SummonMonster.GameNpcDT.HPS / 6f * 0.5f;

    }

    /// <summary>
    /// go is a skill icon; its name is a skill id, and "0" means an empty slot.
    /// </summary>
    public void f_ShowSkillInfo(GameObject go)
    {
        int id = int.Parse(go.name);
        if (id == 0)
        {
            return;
        }
        // The highlight goes on the icon's parent sprite and replaces any earlier highlight stored
        // in the shared cache.
        UISprite tUISprite = go.transform.parent.GetComponent<UISprite>();
        if (UIValueCache.spCache != null)
        {
            UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
        }
        UIValueCache.spCache = tUISprite;
        UITools.SetOrCancleHighlight(UIValueCache.spCache, true);
        MagicDT tMagicDT = glo_Main.GetInstance().m_SC_Pool.m_MagicSC.f_Get(id);
        UITools.ShowSkillInfo(tMagicDT, m_SummonMonster.GameNpcDT);


    }
    //显示物品信息
    private void ShowItemInfo(GameObject obj)
    {
        // The name is "0", "1#npcId" or "2#itemId"; a "0" name stops here.
        int[] info = ccMath.f_String2ArrayInt(obj.name,"#");
        if (info[0] == 0)
        {
            return;
        }

        // A monster requirement highlights its slot and shows the NPC's name and description.
        if (info[0] == 1)
        {
            //点亮
            if (UIValueCache.spCache!=null)
            {
                UITools.SetOrCancleHighlight(UIValueCache.spCache,false);
            }
            UIValueCache.spCache = obj.GetComponent<UISprite>();
            UITools.SetOrCancleHighlight(UIValueCache.spCache, true);

            GameNpcDT npedt = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(info[1]);
            SettingPanelMain.instance.ShowItemInfo(npedt.strName, npedt.Readme);
        }
        else if (info[0] == 2)
        {
            // An item requirement is shown by giving the object a bare item-id name just for this
            // call.
            string temp = obj.name;

            obj.name = info[1].ToString();
            
            UITools.ShowItemInfo(obj);
            
            // Restores the "2#" name so the next click is parsed the same way.
            obj.name = temp;
        }

    }


    /// <summary>
    /// Clears all icons, names, highlights, labels and fills, and hides both groups, so reopening
    /// starts from a blank panel.
    /// </summary>
    private void Reset_View()
    {
        for (int i = 0; i < m_MonsterIconSps.Length; i++)
        {
                m_MonsterIconSps[i].atlas = null;
 

        }

        for (int i = 0; i < m_SkillIconSps.Length; i++)
        {
            m_SkillIconSps[i].name = "0";
            m_SkillIconSps[i].atlas = null;
        }
        for (int i = 0; i<m_SelectedSps.Length; i++)
        {
            m_SelectedSps[i].alpha = 0;
        }

        for (int i = 0; i < m_ItemIconSps.Length; i++)
        {
            m_ItemIconSps[i].atlas = null;
        }
        for (int i = 0; i < m_ItemIconBGs.Length; i++)
        {
            m_ItemIconBGs[i].name = "0";
        }
        if (UIValueCache.spCache != null)
        {
            UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
        }
        m_MonsterSp.atlas = null;
        m_PropertySp.spriteName = string.Empty;
        m_TypeSp.spriteName = string.Empty;
        m_NameLabel.text = string.Empty;
        m_DesLabel.text = string.Empty;
        m_CarryPointLabel.text = string.Empty;
        m_HealthLabel.text = string.Empty;
        m_AttLabel.text = string.Empty;
        m_MoveSpeedLabel.text = string.Empty;
        m_AttRangeValueSp.fillAmount = 0f;
        m_RecoverValueSp.fillAmount = 0f;
        m_UnSummonGRP.SetActive(false);
        m_SummonGRP.SetActive(false); 
    }

    void OnDisable()
    {
        Reset_View();
    }
	void Awake () {
        // Every item background starts named "0", so clicks before the first update are ignored.
        for (int i = 0; i < m_ItemIconBGs.Length; i++)
        {
            m_ItemIconBGs[i].name = "0";
            UIEventListener.Get(m_ItemIconBGs[i].gameObject).onClick = ShowItemInfo;
        }
	}
	

	
}
