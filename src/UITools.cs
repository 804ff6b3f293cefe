/*
 * Collects static UI helpers shared by many screens: button highlight and lock coloring,
 * feature-unlock checks read by reflection from UIValueCache fields, and description text with its
 * formulas worked out. It also loads portrait resources and checks hero level-up and evolution
 * against the goods pool. f_CheckButtonLock remembers each button it grays in a dictionary.
 * f_UpdateButtonLock, run on the LOCK_BUTTON_STATE message, uses that dictionary to recolor those
 * buttons when unlocks change. The backup hero list and the blocked-word filter are kept here too.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 界面公用工具
/// </summary>
public class UITools
{
    /// <summary>
    /// 按钮解锁时文字描边的颜色序号
    /// </summary>
    public class COLORINDEX
    {
        /// <summary>
        /// Passed as iColorIndex to BtnLockOrUnlock, which reads index minus one, so 3 picks the
        /// third, red, outline color.
        /// </summary>
        public const int RED = 3;
    }

    //按钮描边色: 1 金色 2 白色 3 红色
    static Color[] m_aBtnColor = { new Color(197f / 255f, 176f / 255f, 117f / 255f), Color.white, new Color(1f, 100f / 255f, 100f / 255f) };
    static Color m_LockColor = new Color(117f / 255f, 106f / 255f, 80f / 255f);
    //f_CheckButtonLock 变灰过的按钮与它的功能Id
    static Dictionary<UISprite, int> m_aLockBtn = new Dictionary<UISprite, int>();
    //属性光环色: 1 火 2 水 3 木 4 光 5 暗
    static Color[] m_aPropertyColor = { Color.white, new Color(1f, 0.3f, 0.2f), new Color(0.2f, 0.5f, 1f), new Color(0.3f, 0.9f, 0.3f), new Color(1f, 0.9f, 0.3f), new Color(0.6f, 0.2f, 0.8f) };
    //Buff 改变精灵的颜色
    static Color[] m_a20XColor = { Color.white, new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f), new Color(1f, 1f, 0f), Color.gray };

    //抽奖/购买前的英雄列表备份
    public static List<MonsterPoolDT> m_aHeroPoolBackup = new List<MonsterPoolDT>();

    #region 按钮
    /// <summary>
    /// 高亮或取消高亮
    /// </summary>
    public static void SetOrCancleHighlight(UISprite sp, bool bHighlight = true)
    {
        if (sp == null)
        {
            return;
        }
        // Unhighlighted sprites are tinted to 60% gray; null is ignored, so callers can pass an
        // empty cache.
        sp.color = bHighlight ? Color.white : new Color(0.6f, 0.6f, 0.6f);
    }

    /// <summary>
    /// 锁定(true)或解锁按钮
    /// </summary>
    public static void BtnLockOrUnlock(UISprite sp, bool bLock, int iColorIndex = 1)
    {
        // Locking also disables the collider, so the button can't be clicked, and gives the child
        // label the lock outline; unlocking uses m_aBtnColor[iColorIndex - 1], e.g. 2 gives white.
        sp.color = bLock ? Color.gray : Color.white;
        if (sp.collider != null)
        {
            sp.collider.enabled = !bLock;
        }
        UILabel tLabel = sp.GetComponentInChildren<UILabel>();
        if (tLabel != null)
        {
            tLabel.effectColor = bLock ? m_LockColor : m_aBtnColor[iColorIndex - 1];
        }
    }

    /// <summary>
    /// 功能按钮是否已解锁(解锁的关卡 1900xx 在 StatePool 中), 未解锁时按钮变灰(仍可点), 可提示
    /// </summary>
    public static bool f_CheckButtonLock(int iButtonId, UISprite sp = null, bool bShowHint = false)
    {
        // The state is read by reflection from a static UIValueCache field named after the id,
        // e.g. 190006 reads m_lockButton_190006; any nonzero value means unlocked.
        int iState = (int)typeof(UIValueCache).GetField("m_lockButton_" + iButtonId).GetValue(null);
        if (iState != 0)
        {
            return true;
        }
        if (sp != null)
        {
            sp.color = Color.gray;
            // The grayed button is remembered with its id, and the same sprite is overwritten
            // rather than added twice, so f_UpdateButtonLock can recolor it later.
            m_aLockBtn[sp] = iButtonId;
        }
        if (bShowHint)
        {
            SettingPanelMain.instance.ShowTextAnim_ResultInfo("该功能尚未开放", 35);
        }
        return false;
    }

    /// <summary>
    /// 功能的锁定状态变了 (LOCK_BUTTON_STATE): 变灰过的按钮照它的状态显示
    /// </summary>
    public static void f_UpdateButtonLock(object data)
    {
        // f_CheckButtonLock is called here without a sprite, so the dictionary is not changed
        // while it is iterated; destroyed buttons compare equal to null and are skipped.
        foreach (KeyValuePair<UISprite, int> tBtn in m_aLockBtn)
        {
            if (tBtn.Key != null)
            {
                tBtn.Key.color = f_CheckButtonLock(tBtn.Value) ? Color.white : Color.gray;
            }
        }
    }

    /// <summary>
    /// 新手遮罩的可点区域 (宽为0时全屏可点)
    /// </summary>
    public static bool f_CheckInDomain(Vector3 upPos)
    {
        Rect r = UIValueCache.m_Rect;
        // Width 0 means no mask area, so every point passes.
        if (r.width == 0)
        {
            return true;
        }
        // Bounds are inclusive, e.g. a rect at x 100, y 200 with width 50 and height 40 accepts x
        // 100..150 and y 200..240.
        return upPos.x >= r.x && upPos.x <= r.x + r.width && upPos.y >= r.y && upPos.y <= r.y + r.height;
    }
    #endregion

    #region 物品与技能说明
    /// <summary>
    /// 说明里 #..# 之间是算式, FP 为战力, PP 为玩家战力
    /// </summary>
    public static string CalculateFPOrPP(string itemDescribe)
    {
        // Splitting on '#' puts each formula at an odd index: "Deals #FP*2# damage" splits into
        // "Deals ", "FP*2", " damage", and only the middle part is evaluated.
        string[] aData = itemDescribe.Split('#');
        for (int i = 1; i < aData.Length; i += 2)
        {
            aData[i] = RolePropertyTools.f_CalcFP(aData[i], 0).ToString();
        }
        // Joining with no separator drops the '#' markers; with a single '#' the text after it
        // lands at an odd index and is evaluated too.
        return string.Join(string.Empty, aData);
    }

    /// <summary>
    /// 物品说明 (可带获得途径)
    /// </summary>
    public static string GetItemDes(GoodDT tGoodDT, bool bShowGetWay = true)
    {
        string strDes = CalculateFPOrPP(tGoodDT.ItemDescribe);
        if (bShowGetWay && !string.IsNullOrEmpty(tGoodDT.GetWay))
        {
            // The get-way line is added only when asked for and not empty; the bracket prefix is
            // an NGUI color code.
            strDes += "\n[BAAC91]获得途径:" + tGoodDT.GetWay;
        }
        return strDes;
    }

    /// <summary>
    /// 点物品图标显示说明 (物体名为物品Id, "0"为空格子)
    /// </summary>
    public static void ShowItemInfo(GameObject obj)
    {
        // The object name holds the goods id before any '#', e.g. "1005#2" gives 1005; an id of 0
        // marks an empty slot and does nothing.
        int iGoodId = ccMath.f_String2ArrayInt(obj.name, "#")[0];
        if (iGoodId == 0)
        {
            return;
        }
        // The previously clicked icon loses its highlight before the new one is stored and
        // highlighted, so one icon is highlighted at a time.
        SetOrCancleHighlight(UIValueCache.spCache, false);
        UIValueCache.spCache = obj.GetComponent<UISprite>();
        SetOrCancleHighlight(UIValueCache.spCache, true);
        GoodDT tGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(iGoodId);
        SettingPanelMain.instance.ShowItemInfo(tGoodDT.ItemName, GetItemDes(tGoodDT));
    }

    /// <summary>
    /// 技能说明, FP 换成该英雄的战力
    /// </summary>
    public static void ShowSkillInfo(MagicDT tMagicDT, GameNpcDT tGameNpcDT)
    {
        // Every "FP" in the text is replaced by the hero's iFP as plain text, without the formula
        // evaluation used for item descriptions.
        SettingPanelMain.instance.ShowItemInfo(tMagicDT.strName, tMagicDT.Readme.Replace("FP", tGameNpcDT.iFP.ToString()));
    }

    /// <summary>
    /// 升级后的属性比当前高时变绿
    /// </summary>
    public static void SetPropertiesCompare(UILabel tCurLabel, UILabel tNextLabel)
    {
        int iCur = ccMath.atoi(tCurLabel.text);
        int iNext = ccMath.atoi(tNextLabel.text);
        // Texts are compared as integers, e.g. 120 then 135 turns the next value green, and an
        // equal or lower value gets the normal color; the code is prepended, so the next label's
        // text must be set again before another call.
        tNextLabel.text = (iNext > iCur ? "[64FF64]" : "[BAAC91]") + tNextLabel.text;
    }
    #endregion

    #region 图片与颜色
    public static Texture GetLogoTex(int iNpcImage)
    {
        // Resources.Load gives null when no texture exists at the path, e.g. NpcImage/12, and the
        // result is then null.
        return Resources.Load("NpcImage/" + iNpcImage, typeof(Texture2D)) as Texture;
    }

    public static Sprite GetBuildLogoTex(string strBuildImage)
    {
        return Resources.Load("BuildImage/" + strBuildImage, typeof(Sprite)) as Sprite;
    }

    public static Texture GetDialogueLogoTex(string strImage)
    {
        return Resources.Load("Dialogue/" + strImage, typeof(Texture2D)) as Texture;
    }

    public static Color GetColor(int iProperty)
    {
        // m_aPropertyColor holds white at 0, then fire, water, wood, light and dark at 1..5; the
        // modulo wraps larger values, e.g. 7 gives fire.
        return m_aPropertyColor[iProperty % m_aPropertyColor.Length];
    }

    public static Color Get20XColor(int iColor)
    {
        // m_a20XColor has six entries and also wraps by modulo: 5 gives gray and 6 gives white
        // again.
        return m_a20XColor[iColor % m_a20XColor.Length];
    }

    public static string GetPropertySprite(int iProperty)
    {
        return "Icon_Property" + iProperty;
    }

    /// <summary>
    /// AI 倾向图标
    /// </summary>
    public static string GetTendencyStr(int iAI)
    {
        return "Icon_Tendency" + iAI;
    }
    #endregion

    #region 英雄
    /// <summary>
    /// 记下当前的英雄, 之后可看出新得到的英雄
    /// </summary>
    public static void f_HeroPoolBackup()
    {
        // A new list is built, so heroes added to the pool later don't appear in the backup and
        // can be found by comparing the two.
        m_aHeroPoolBackup = new List<MonsterPoolDT>(StaticValue.m_HeroPool.f_GetAll());
    }

    /// <summary>
    /// 未满级且有升级材料
    /// </summary>
    public static bool f_CheckCanHeroLevelUp(GameNpcDT tGameNpcDT)
    {
        // Max level or no next-level id (0) ends the check before any material is looked at.
        if (tGameNpcDT.basicLV >= tGameNpcDT.maxLV || tGameNpcDT.iUpLvID == 0)
        {
            return false;
        }
        // Owning any one of the '#'-listed materials, even a single item, is enough.
        foreach (int iGoodId in ccMath.f_String2ArrayInt(tGameNpcDT.LvUpGoods, "#"))
        {
            if (StaticValue.m_GoodsPool.f_GetHaveNum(iGoodId) > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 满级, 可进阶, 进阶材料(物品Id;数量#...)足够; bCheckLock 时还要已解锁进化(190006)
    /// </summary>
    public static bool f_CheckCanHeroEvo(GameNpcDT tGameNpcDT, bool bCheckLock = false)
    {
        // With bCheckLock, a locked evolution feature (field value 0) fails before anything else
        // is checked.
        if (bCheckLock && UIValueCache.m_lockButton_190006 == 0)
        {
            return false;
        }
        if (tGameNpcDT.AdvancedID <= 0 || tGameNpcDT.basicLV < tGameNpcDT.maxLV)
        {
            return false;
        }
        // Each {id, count} pair must be covered, e.g. needing 5 of item 3001 while owning 4 fails.
        foreach (int[] aStone in f_GetHeroEvoStones(tGameNpcDT))
        {
            if (StaticValue.m_GoodsPool.f_GetHaveNum(aStone[0]) < aStone[1])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 进阶材料 AdvancedStone ("物品Id;数量#...") 的各项 {物品Id, 数量}
    /// </summary>
    public static List<int[]> f_GetHeroEvoStones(GameNpcDT tGameNpcDT)
    {
        List<int[]> aStones = new List<int[]>();
        foreach (string strStone in ccMath.f_String2ArrayString(tGameNpcDT.AdvancedStone, "#"))
        {
            int[] aStone = ccMath.f_String2ArrayInt(strStone, ";");
            // Entries that don't parse to exactly two numbers are dropped, so they never block
            // evolution.
            if (aStone.Length == 2)
            {
                aStones.Add(aStone);
            }
        }
        return aStones;
    }

    /// <summary>
    /// 屏蔽词换成*, 有屏蔽词时返回 false
    /// </summary>
    public static bool IsLegal(ref string strText)
    {
        bool bLegal = true;
        // Without a loaded word list every text passes unchanged.
        if (Pingbici.m_tBetterList == null)
        {
            return bLegal;
        }
        for (int i = 0; i < Pingbici.m_tBetterList.size; i++)
        {
            string strWord = Pingbici.m_tBetterList[i];
            // Empty words are skipped, since every text contains the empty string and Replace
            // rejects it as the search value.
            if (strWord != string.Empty && strText.Contains(strWord))
            {
                // Each match becomes as many '*' as the word has characters, e.g. a 2-character
                // word becomes "**".
                strText = strText.Replace(strWord, new string('*', strWord.Length));
                bLegal = false;
            }
        }
        return bLegal;
    }
    #endregion
}
