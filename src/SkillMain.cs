/*
 * Fills the battle skill bar from the current hero's skills, with slot i showing skill number i+1.
 * A click on a usable skill becomes the pending StaticValue.m_UIMagicDT, which the next map click
 * casts. Cooldown messages for the current hero set the matching mask's fill, and messages for
 * other units are ignored. UpdateSkillInfo must be called when the current hero changes, because
 * nothing in this class reacts to that.
 */
using UnityEngine;

//=====================================================================================
//作　用:战斗界面的技能栏, 显示当前英雄的技能1-4及冷却; 点击技能选中, 再点击地图施放
//=====================================================================================
public class SkillMain : MonoBehaviour
{
    public UISprite[] m_SkillIcons;     //技能图标(按钮)
    public UISprite[] m_SkillCDMasks;   //冷却遮罩

    void Start()
    {
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.UPDATEHEROMAGIC, OnUpdateHeroMagic, this);
        for (int i = 0; i < m_SkillIcons.Length; i++)
        {
            UIEventListener.Get(m_SkillIcons[i].gameObject).onClick = OnClickSkill;
        }
    }

    void OnDestroy()
    {
        // The global main may already be gone during teardown, so removal is skipped then.
        if (glo_Main.GetInstance() != null)
        {
            glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.UPDATEHEROMAGIC, OnUpdateHeroMagic, this);
        }
    }

    //刷新当前英雄的技能
    public void UpdateSkillInfo()
    {
        MonsterPoolDT tHero = StaticValue.m_CurHitHero;
        for (int i = 0; i < m_SkillIcons.Length; i++)
        {
            MagicDT tMagicDT = null;
            if (tHero != null)
            {
                tMagicDT = tHero.m_RoleMagic.f_GetMagicDT(i + 1);
            }
            // Slots with no hero or no skill at that number are hidden; m_SkillCDMasks must be at
            // least as long as m_SkillIcons.
            if (tMagicDT == null)
            {
                m_SkillIcons[i].gameObject.SetActive(false);
                continue;
            }
            m_SkillIcons[i].gameObject.SetActive(true);
            m_SkillIcons[i].spriteName = tMagicDT.strIcon;
            m_SkillCDMasks[i].fillAmount = 0;
        }
    }

    void OnClickSkill(GameObject go)
    {
        MonsterPoolDT tHero = StaticValue.m_CurHitHero;
        RoleControl tRoleControl = RoleTools.f_GetRoleControl(tHero);
        if (tRoleControl == null || RoleTools.f_CheckNpcIsDie(tHero))
        {
            return;
        }
        for (int i = 0; i < m_SkillIcons.Length; i++)
        {
            if (m_SkillIcons[i].gameObject != go)
            {
                continue;
            }
            // A skill that can't be used now gives null and leaves any earlier pending choice in
            // place.
            MagicDT tMagicDT = tHero.m_RoleMagic.f_GetCanUseMagicForIndex(i + 1);
            if (tMagicDT != null)
            {
                StaticValue.m_UIMagicDT = new UIMagicDT(tRoleControl, i + 1, tMagicDT);
            }
        }
    }

    //技能冷却 fData1 技能序号, fData2 剩余比例
    void OnUpdateHeroMagic(object data)
    {
        UpdateRoleInforDT tUpdateRoleInforDT = (UpdateRoleInforDT)data;
        if (StaticValue.m_CurHitHero == null || tUpdateRoleInforDT.iRoleId != StaticValue.m_CurHitHero.m_iId)
        {
            return;
        }
        // fData1 is 1-based, e.g. skill 3 sets mask 2; numbers outside the masks are dropped.
        int iIndex = (int)tUpdateRoleInforDT.fData1 - 1;
        if (iIndex >= 0 && iIndex < m_SkillCDMasks.Length)
        {
            m_SkillCDMasks[iIndex].fillAmount = tUpdateRoleInforDT.fData2;
        }
    }
}
