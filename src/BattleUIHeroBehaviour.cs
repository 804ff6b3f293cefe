/*
 * Runs one hero slot in the battle UI. Start does no setup for slots past the player's hero box
 * limit; other slots listen for hero-selection messages and look up SkillMain. A click passes the
 * slot's own id into the same selection handler the messages reach. That handler makes this hero
 * current, clears the selected magic and refreshes the skills. Update swaps the background sprite
 * between its "1" and "2" variants to show whether this hero is selected.
 */
using ccU3DEngine;
using UnityEngine;

public class BattleUIHeroBehaviour : MonoBehaviour
{
    public int heroNum;
    public UISprite m_heroIcon;
    public UISprite m_BG;
    public UISprite m_Mask;
    public TweenAlpha m_CDAlphaTween;
    private MonsterPoolDT m_heroPoolDT;
    private SkillMain skillMain;
    int iId;
    #region CD相关属性、逻辑
    public bool isStartTween;
    private float tweenAlphaTimeCount;

    #endregion

    public MonsterPoolDT HeroPoolDT
    {
        get { return m_heroPoolDT; }
        set { m_heroPoolDT = value; }
    }

    void Start()
    {
		// With a limit of 3, slot 4 returns here, so it never listens for selection messages.
		if( heroNum > StaticValue.m_PlayerDT.m_PlayerLvDT.HeroBoxLimit)
			return;


        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.UI_SELECTHERO, ChangeCurHitHero, this);
        // Needs a scene object named "SkillMain" that carries a SkillMain component.
        skillMain = GameObject.Find("SkillMain").GetComponent<SkillMain>();

        //为了点击技能的时候 选择集合框随技能更新而刷新颜色
        if (Application.loadedLevelName != "MianScene")
        {
            // Only the first slot triggers the initial refresh, so it runs once rather than once
            // per slot.
            if (name == "HeroLogo1")
            {
                skillMain.UpdateSkillInfo();
            }
        }
    }

    void OnDoubleClick()
    {
        SceneTools.f_DoubleClickToFocus();
    }

    void OnClick()
    {
        if (m_heroPoolDT == null)
            return;
        // Passing its own id makes the handler's id check succeed.
        ChangeCurHitHero(m_heroPoolDT.m_iId);
    }

    void ChangeCurHitHero(object data)
    {
        if (m_heroPoolDT == null)
            return;
        int iId = (int)data;
        // Selection messages reach every slot; each ignores ids that are not its own hero's.
        if (iId != m_heroPoolDT.m_iId)
            return;
        //设置为选中的英雄
        SceneTools.f_SetCurHitHero(m_heroPoolDT);

        //取消技能的选中状态
        SceneTools.f_UnSetCurSelMagic();

        //为点击技能刷新做准备
        if (skillMain == null)
        {
            skillMain = GameObject.Find("SkillMain").GetComponent<SkillMain>();
        }

        //点击技能刷新
        skillMain.UpdateSkillInfo();
    }

    void Update()
    {
        //当前选择为该英雄时，刷新选择英雄，背景图色调根据是否选中更改
        if (m_heroPoolDT != null && StaticValue.m_CurHitHero != null)
        {
            if (StaticValue.m_CurHitHero.m_iId == m_heroPoolDT.m_iId)
            {
                // Replace changes every "1" in the name, e.g. "bg_1" becomes "bg_2"; repeating it
                // each frame does nothing more once swapped.
                m_BG.spriteName = m_BG.spriteName.Replace("1","2");
            }
            else
            {
                m_BG.spriteName = m_BG.spriteName.Replace("2", "1");
            }
        }
    }

    void OnDestroy()
    {
        glo_Main a = glo_Main.GetInstance();
        if (a != null)
        {
            glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.UI_SELECTHERO);
        }
    }
}
