// 主场景 "MianScene" 的内容: 基地地图的主控与摄像机, 界面根, SettingPanelMain 下的主界面按钮与各面板.
// 面板在场景里先隐藏 (active = false), 由代码打开; 场景里跨物体的引用与数值写在 fields ("字段=路径或数值").
// 按钮上的碰撞体与 NGUI 控件是 Unity 在这些物体上能找到的组件; 其余序列化字段由 Unity 替身按字段名补空白子物体.
using System;
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// Builds the object list for the main scene. O appends one SceneObject (a path plus component
    /// types) to the shared s_aScene list and returns it; Off does the same and then marks the
    /// object inactive; F sets the object's "name=value" field strings, whose values are paths to
    /// other objects or plain numbers and text. Paths, GrpLabels, BtnMsg and NeedSlots only combine
    /// these calls and strings for shapes that repeat. MainScene must assign a new list before any
    /// helper runs, because O adds to whatever s_aScene holds. When it is done, MainScene copies
    /// the list to an array and sets the static back to null.
    /// </summary>
    const string SPM = "SettingPanelMain";
    /// <summary>
    /// APPOIN and PASS nest under SPM, so PASS expands to
    /// SettingPanelMain/m_UIOpenAppoinUI/m_ChoosePassMain and every path built from it lies inside
    /// that subtree.
    /// </summary>
    const string APPOIN = SPM + "/m_UIOpenAppoinUI";
    const string PASS = APPOIN + "/m_ChoosePassMain";
    const string HERO_LIST = SPM + "/HeroList";
    /// <summary>
    /// The sprite plus collider pair used for plain clickable objects; passing BUTTON hands this
    /// same array to O as its params array rather than building a new one per call.
    /// </summary>
    static readonly Type[] BUTTON = { typeof(UISprite), typeof(BoxCollider) };

    /// <summary>
    /// Holds null until a builder assigns a new list, and MainScene sets it back to null at the
    /// end; calling O while it is null throws NullReferenceException.
    /// </summary>
    static List<SceneObject> s_aScene;

    /// <summary>
    /// Adds the object to s_aScene in call order and returns it, so callers can chain F or set tag
    /// and active on the same instance that is already in the list.
    /// </summary>
    static SceneObject O(string strPath, params Type[] aType)
    {
        SceneObject tObj = new SceneObject(strPath, aType);
        s_aScene.Add(tObj);
        return tObj;
    }

    // 场景里先隐藏的物体
    static SceneObject Off(string strPath, params Type[] aType)
    {
        // Goes through O, so the hidden object keeps its place in the list order; the only
        // difference from O is the active flag.
        SceneObject tObj = O(strPath, aType);
        tObj.active = false;
        return tObj;
    }

    /// <summary>
    /// Assigns the whole fields array, so a second F on the same object replaces the earlier
    /// entries instead of adding to them; every field of an object must be passed in one call.
    /// </summary>
    static void F(SceneObject tObj, params string[] aField)
    {
        tObj.fields = aField;
    }

    // 路径 strPath + 1..iNum (+ strTail), 以 ',' 连接 (数组字段的值)
    static string Paths(string strPath, int iNum, string strTail = "", int iFirst = 1)
    {
        // Example: Paths("V/Hero", 3, "/Icon") yields "V/Hero1/Icon,V/Hero2/Icon,V/Hero3/Icon",
        // and Paths("V/", 4, "", 0) yields "V/0,V/1,V/2,V/3"; iNum 0 gives an empty string, and a
        // negative iNum throws when the array is created.
        string[] a = new string[iNum];
        for (int i = 0; i < iNum; i++)
            a[i] = strPath + (iFirst + i) + strTail;
        return string.Join(",", a);
    }

    // 面板 strView 的组 m_Grp (场景里先隐藏) 与组里的标签 (以字段命名); 返回这些字段的值
    static string[] GrpLabels(string strView, params string[] aField)
    {
        // The group is registered before its labels, so the labels follow it in the list. Example:
        // GrpLabels("V", "m_CountLabel") adds V/m_Grp and V/m_Grp/m_CountLabel and returns {
        // "m_CountLabel=V/m_Grp/m_CountLabel" }, ready to pass to F for the view.
        Off(strView + "/m_Grp");
        string[] a = new string[aField.Length];
        for (int i = 0; i < aField.Length; i++)
        {
            O(strView + "/m_Grp/" + aField[i], typeof(UILabel));
            a[i] = aField[i] + "=" + strView + "/m_Grp/" + aField[i];
        }
        return a;
    }

    // 点了向 strTarget 发消息 strFunc 的按钮 (UIButtonMessage)
    static void BtnMsg(string strPath, string strTarget, string strFunc)
    {
        // Only the button is registered here; the object at strTarget must be added separately by
        // the caller, and the two strings become the UIButtonMessage's target and functionName
        // fields.
        F(O(strPath, typeof(UISprite), typeof(BoxCollider), typeof(UIButtonMessage)), "target=" + strTarget, "functionName=" + strFunc);
    }

    // 两个材料格 Need1, Need2: 按钮, 图标, 图标上的数量
    static void NeedSlots(string strView)
    {
        // Slots are numbered 1 and 2, the same names that callers build with Paths(view + "/Need",
        // 2, "/Icon") and Paths(view + "/Need", 2) for the view's icon and background fields.
        for (int i = 1; i <= 2; i++)
        {
            O(strView + "/Need" + i, BUTTON);
            O(strView + "/Need" + i + "/Icon", typeof(UISprite));
            O(strView + "/Need" + i + "/Icon/Count_Label", typeof(UILabel));
        }
    }

    static SceneObject[] MainScene()
    {
        // A fresh list for each call, so objects from an earlier builder are never mixed into this
        // scene.
        s_aScene = new List<SceneObject>();

        // 界面总控, 界面根与界面摄像机, 血条的面板
        F(O(SPM, typeof(SettingPanelMain)), "m_UICamera=UI Root (2D)/Camera",
            "m_BtnEmail=" + SPM + "/m_MainPage/Btn_Email", "m_BtnTask=" + SPM + "/m_MainPage/Btn_Task", "m_BtnQiandao=" + SPM + "/m_MainPage/Btn_Qiandao");
        O("UI Root (2D)");
        // The tag is set on the object O returned, which is already in the list.
        O("UI Root (2D)/Camera", typeof(Camera), typeof(UICamera), typeof(UIPanel)).tag = "UICamera";
        O("CustomPanel", typeof(UIPanel));

        // 主界面: 页签按钮 (各自的整页面板), 金币/钻石/体力 (在基地地图之前: 进主城时的刷新它们能收到)
        O(SPM + "/C");
        O(SPM + "/m_MainPage");
        // Each row pairs a tab button name under m_MainPage with the panel path given to its
        // WorldUIButton's m_Panel; the Btn_Pass and Btn_Choujiang targets sit under APPOIN, not
        // directly under SPM.
        string[,] aTab =
        {
            { "Btn_World", SPM + "/WorldMain" },
            { "Btn_Pass", PASS },
            { "Btn_Chuzhan", SPM + "/m_ChuzhanMain" },
            { "Btn_Hero", SPM + "/m_HeroMain" },
            { "Btn_Choujiang", APPOIN + "/m_ChoujiangMain" },
            { "Btn_Gonghui", SPM + "/gonghuiMain" },
        };
        // GetLength(0) is the row count, 6 here, so adding a row to aTab is enough to register one
        // more tab button.
        for (int i = 0; i < aTab.GetLength(0); i++)
            F(O(SPM + "/m_MainPage/" + aTab[i, 0], typeof(UISprite), typeof(BoxCollider), typeof(WorldUIButton)), "m_Panel=" + aTab[i, 1]);
        // 邮件, 任务, 签到按钮 (红点挂在上面, 红点的模板 m_HintSp); 任务页在场景里隐藏, 按钮消息到不了它
        BtnMsg(SPM + "/m_MainPage/Btn_Email", SPM + "/m_EmailPanel", "f_Open");
        // Btn_Task gets only the sprite and collider pair, without a UIButtonMessage.
        O(SPM + "/m_MainPage/Btn_Task", BUTTON);
        BtnMsg(SPM + "/m_MainPage/Btn_Qiandao", SPM + "/m_QiandaoPanel", "f_Open");
        Off(SPM + "/m_HintSp", typeof(UISprite));
        // m_UIPanel refers back to this same object, which also carries the UIPanel component.
        F(O(SPM + "/WorldMain", typeof(UIPanel), typeof(WorldMain)), "m_UIPanel=" + SPM + "/WorldMain");
        // Each counter carries its listener component next to the UILabel, and m_ShowLabel points
        // back to the object's own path.
        F(O(SPM + "/WorldMain/Coin", typeof(UILabel), typeof(CoinMsgListenerUpdate)), "m_ShowLabel=" + SPM + "/WorldMain/Coin");
        F(O(SPM + "/WorldMain/Diamond", typeof(UILabel), typeof(DiamondListenerUpdate)), "m_ShowLabel=" + SPM + "/WorldMain/Diamond");
        F(O(SPM + "/WorldMain/Energy", typeof(UILabel), typeof(EnergyMsgListenerUpdate)), "m_ShowLabel=" + SPM + "/WorldMain/Energy");

        // 基地地图: 主控, 主摄像机, 建筑命令菜单, 建造菜单 (按钮名为建筑种类), 寻路
        F(O("GameMain", typeof(GameMain)), "m_ChangeRoleName=GameMain/m_Prefabs/ChangeRoleName");
        // The main camera carries the MainCamera tag and a CamFadeInOut next to the Camera.
        O("GameMain/m_MainCamera", typeof(Camera), typeof(CamFadeInOut)).tag = "MainCamera";
        O("GameMain/m_BuildCmd");
        // Only the build menu entries named 2 and 3 are registered, both as plain sprite and
        // collider buttons.
        O("GameMain/m_BuildMenu/2", BUTTON);
        O("GameMain/m_BuildMenu/3", BUTTON);
        O("PathManager", typeof(PathManagerComponent));

        // 改名界面的预制 (在隐藏的 m_Prefabs 下): 名字输入框, 随机名字与确定按钮 (按钮消息的方法名)
        string strRename = "GameMain/m_Prefabs/ChangeRoleName";
        // The parent is registered hidden before the rename objects, which are themselves added as
        // active children under it.
        Off("GameMain/m_Prefabs");
        // ChangeRoleName's m_name and Btn_Random's m_name both point at the same UIInput.
        F(O(strRename, typeof(ChangeRoleName)), "m_name=" + strRename + "/m_name");
        O(strRename + "/m_name", typeof(UIInput));
        // The random button's UIButtonMessage targets the button itself with Onclick, while Btn_OK
        // targets the parent ChangeRoleName with f_Confirm.
        F(O(strRename + "/Btn_Random", typeof(UISprite), typeof(BoxCollider), typeof(PlayerNameRandom), typeof(UIButtonMessage)),
            "m_name=" + strRename + "/m_name", "target=" + strRename + "/Btn_Random", "functionName=Onclick");
        F(O(strRename + "/Btn_OK", typeof(UISprite), typeof(BoxCollider), typeof(UIButtonMessage)), "target=" + strRename, "functionName=f_Confirm");

        // 英雄列表 (英雄页与选英雄出战共用; 显隐靠面板的 alpha): 10 个列表项
        F(O(HERO_LIST, typeof(UIPanel), typeof(UIScrollView)), "mAlpha=0");
        // m_UIPanel points back at the HERO_LIST panel whose alpha is set above.
        F(O(HERO_LIST + "/m_HeroManager", typeof(UIGrid), typeof(HeroManager)), "m_UIPanel=" + HERO_LIST);
        // Items are named 0 to 9 and start hidden; each has a clickable m_BG child.
        for (int i = 0; i < 10; i++)
        {
            Off(HERO_LIST + "/m_HeroManager/" + i, typeof(UISprite), typeof(HeroItemInfo));
            O(HERO_LIST + "/m_HeroManager/" + i + "/m_BG", BUTTON);
        }

        // 英雄: 列表页, 升级页 (3 个材料槽), 进化页; 英雄详情 (技能格以技能序号命名)
        F(Off(SPM + "/m_HeroMain", typeof(UIPanel), typeof(HeroMain)), "m_UIPanel=" + SPM + "/m_HeroMain", "m_HeroManager=" + HERO_LIST + "/m_HeroManager");
        // Names such as m_AllPanel[0] contain literal brackets and are plain path segments; index
        // 1 holds the level-up view and index 2 the evolution page.
        O(SPM + "/m_HeroMain/m_AllPanel[0]");
        string strLvUp = SPM + "/m_HeroMain/m_AllPanel[1]/m_BattleLevelUpView";
        Off(SPM + "/m_HeroMain/m_AllPanel[1]", typeof(BattleLevelUp));
        O(strLvUp, typeof(BattleLevelUpView));
        // Three slots, indices 0 to 2, each with a slot button and a deselect button.
        for (int i = 0; i < 3; i++)
        {
            O(strLvUp + "/m_ItemSlots[" + i + "]", BUTTON);
            O(strLvUp + "/m_BtnUnSels[" + i + "]", BUTTON);
        }
        O(strLvUp + "/m_BtnEvent", BUTTON);
        O(strLvUp + "/m_BtnOneKeySprite", BUTTON);
        Off(SPM + "/m_HeroMain/m_AllPanel[2]", typeof(BattleEvolution));
        O(SPM + "/m_HeroMain/m_AllPanel[2]/m_BtnEvent", BUTTON);
        string strInfo = SPM + "/infoPanel/m_InfomationPanelView";
        Off(SPM + "/infoPanel", typeof(InfomationPanel));
        // Paths starts at its default 1, giving Skill/1 to Skill/4, the same names the loop below
        // registers.
        F(O(strInfo, typeof(InfomationPanelView)), "skill=" + Paths(strInfo + "/Skill/", 4));
        for (int i = 1; i <= 4; i++)
        {
            O(strInfo + "/Skill/" + i, BUTTON);
            O(strInfo + "/Skill/" + i + "/skillBG", typeof(UISprite));
        }
        O(strInfo + "/m_BtnLevelUpEvent", BUTTON);
        O(strInfo + "/m_BtnEvolutionEvent", BUTTON);

        // 出战: 3 个英雄位 (从 1 起), 12 个怪物位 (从 0 起), 3 个道具位 (从 1 起), 5 支队伍的选择圈; 选道具层
        string strTeam = SPM + "/m_ChuzhanMain/m_BattlePanel";
        string strTeamView = strTeam + "/m_BattlePanelView";
        F(Off(SPM + "/m_ChuzhanMain", typeof(UIPanel), typeof(ChuzhanMain)), "m_UIPanel=" + SPM + "/m_ChuzhanMain");
        O(strTeam, typeof(BattlePanel));
        // Numbering differs per group: Paths starts Hero, Item and Round at 1 but Monster at 0, so
        // the loops below use 1..3, 0..11 and 1..5; changing one side alone would make the field
        // lists name paths that are not registered here.
        F(O(strTeamView, typeof(BattlePanelView)),
            "m_HeroIcons=" + Paths(strTeamView + "/Hero", 3, "/Icon"),
            "battleMonsterSPs=" + Paths(strTeamView + "/Monster", 12, "", 0),
            "battleItemSPs=" + Paths(strTeamView + "/Item", 3, "/Icon"),
            "m_SelectRound=" + Paths(strTeamView + "/Round", 5));
        for (int i = 1; i <= 3; i++)
        {
            // m_HeroNumber and m_ItemNumber hold the 1-based slot index as a plain value, so Hero2
            // gets m_HeroNumber=2.
            F(O(strTeamView + "/Hero" + i, typeof(UISprite), typeof(BoxCollider), typeof(BattleHeroBehaviour)), "m_HeroNumber=" + i);
            O(strTeamView + "/Hero" + i + "/Icon", typeof(UISprite), typeof(BattleHeroPref));
            F(O(strTeamView + "/Item" + i, typeof(UISprite), typeof(BoxCollider), typeof(BattleItemBehaviour)), "m_ItemNumber=" + i);
            O(strTeamView + "/Item" + i + "/Icon", typeof(UISprite));
            O(strTeamView + "/Item" + i + "/Count_Label", typeof(UILabel));
        }
        for (int i = 0; i < 12; i++)
            F(O(strTeamView + "/Monster" + i, typeof(UISprite), typeof(BoxCollider), typeof(BattleMonsterPref), typeof(BattleMonsterBehaviour)), "m_iMonsterNumber=" + i);
        for (int i = 1; i <= 5; i++)
        {
            // Team circles Round1 to Round5 get battleTeamNum 1 to 5, each with a child label.
            F(O(strTeamView + "/Round" + i, typeof(UISprite), typeof(BoxCollider), typeof(BattleTeamSelect)), "battleTeamNum=" + i);
            O(strTeamView + "/Round" + i + "/Label", typeof(UILabel));
        }
        // The item selection layer starts hidden inside the battle panel.
        Off(strTeam + "/m_ChuzhanSelectItemMain", typeof(ChuzhanSelectItemMain));

        // 背包 (选升级材料也用它): 10 个物品格, 选择模式的标题栏
        Off(SPM + "/m_ItemMain", typeof(ItemMain));
        // m_SelItemLabel points at the label under Sel, which is registered on the next line.
        F(O(SPM + "/m_ItemMain/m_ItemPanel", typeof(ItemPanel)), "m_SelItemLabel=" + SPM + "/m_ItemMain/m_ItemPanel/Sel/Label");
        O(SPM + "/m_ItemMain/m_ItemPanel/Sel/Label", typeof(UILabel));
        O(SPM + "/m_ItemMain/m_ItemPanel/m_ItemManager", typeof(ItemManager));
        // Ten cells named m_ItemSps[0] to m_ItemSps[9], each a clickable sprite with ItemInfo.
        for (int i = 0; i < 10; i++)
            O(SPM + "/m_ItemMain/m_ItemPanel/m_ItemManager/m_ItemSps[" + i + "]", typeof(UISprite), typeof(BoxCollider), typeof(ItemInfo));

        // 选英雄/怪物出战 (用英雄列表)
        F(Off(SPM + "/m_NPCMain", typeof(NPCMain)), "m_HeroManager=" + HERO_LIST + "/m_HeroManager");

        // 召唤: 4 个怪物位 (以序号命名, 图标在位上), 4 个技能格, 2 个条件格 (数量标签); 怪物升级
        string strSummon = SPM + "/m_SummonMain/m_UIPanel/m_SummonMonster";
        // SummonMain points at SummonMonster, which sits under the m_UIPanel object registered
        // next.
        F(Off(SPM + "/m_SummonMain", typeof(SummonMain)), "m_SummonMonster=" + strSummon);
        O(SPM + "/m_SummonMain/m_UIPanel", typeof(UIPanel));
        // Monster slots are named 0 to 3 (Paths with iFirst 0), while skill slots are Skill1 to
        // Skill4 and material slots Need1 and Need2; the loop below maps index i to Skill(i + 1)
        // to keep these names in step.
        F(O(strSummon, typeof(SummonMonster)), "m_GameObjectList=" + Paths(strSummon + "/Monster/", 4, "", 0));
        // m_MonsterIconSps and m_GameObjectList name the same four slot objects, and m_SelectedSps
        // adds /Sel to each of them.
        F(O(strSummon + "/m_SummonMonsterView", typeof(SummonMonsterView)),
            "m_MonsterIconSps=" + Paths(strSummon + "/Monster/", 4, "", 0),
            "m_SelectedSps=" + Paths(strSummon + "/Monster/", 4, "/Sel", 0),
            "m_SkillIconSps=" + Paths(strSummon + "/m_SummonMonsterView/Skill", 4),
            "m_ItemIconSps=" + Paths(strSummon + "/m_SummonMonsterView/Need", 2, "/Icon"),
            "m_ItemIconBGs=" + Paths(strSummon + "/m_SummonMonsterView/Need", 2));
        for (int i = 0; i < 4; i++)
        {
            O(strSummon + "/Monster/" + i, BUTTON);
            O(strSummon + "/Monster/" + i + "/Sel", typeof(UISprite));
            O(strSummon + "/m_SummonMonsterView/Skill" + (i + 1), BUTTON);
        }
        // Registers Need1 and Need2 with Icon children, matching m_ItemIconSps and m_ItemIconBGs
        // above.
        NeedSlots(strSummon + "/m_SummonMonsterView");
        O(strSummon + "/m_SummonMonsterView/m_BtnEvent", BUTTON);
        O(strSummon + "/m_SummonAnim", typeof(SummonAnim));
        // The animation sprite carries both UI2DSprite and ccSprite on one object, as in the
        // level-up animation and the Gonghui battle page.
        O(strSummon + "/m_SummonAnim/m_ccSprite", typeof(UI2DSprite), typeof(ccSprite));
        Off(SPM + "/m_SummonMain/m_MonsterLevelUp", typeof(MonsterLevelUp));
        O(SPM + "/m_SummonMain/m_MonsterLevelUp/m_MonsterLevelUpView", typeof(MonsterLevelUpView));

        // 建筑: 升级页, 进阶页 (进阶按钮打开; 3 个进阶方向以序号命名, 2 个材料格)
        string strDev = SPM + "/m_BuildMain/m_BuildDevelop";
        Off(SPM + "/m_BuildMain", typeof(BuildMain));
        // The onClick value is one string holding a component name, a method name and the button's
        // own path, in that order, separated by spaces.
        F(O(SPM + "/m_BuildMain/m_BtnDevolop", typeof(UISprite), typeof(BoxCollider), typeof(UIButton)), "onClick=BuildMain f_OpenBuildDevlopPanel " + SPM + "/m_BuildMain/m_BtnDevolop");
        O(SPM + "/m_BuildMain/m_BuildLevelUp", typeof(BuildLevelUp));
        O(SPM + "/m_BuildMain/m_BuildLevelUp/m_BuildLevelUpView", typeof(BuildLevelUpView));
        O(SPM + "/m_BuildMain/m_BuildLevelUp/m_BuildLevelUpView/m_BtnEvent", BUTTON);
        O(strDev, typeof(BuildDevelop));
        // Build options are named 0 to 2 (Paths with iFirst 0) and material slots Need1 and Need2,
        // matching the loop and NeedSlots below.
        F(O(strDev + "/m_BuildDevelopView", typeof(BuildDevelopView)),
            "m_BuildLogos=" + Paths(strDev + "/m_BuildDevelopView/Build/", 3, "", 0),
            "m_ItemIcons=" + Paths(strDev + "/m_BuildDevelopView/Need", 2, "/Icon"),
            "m_ItemIconBGs=" + Paths(strDev + "/m_BuildDevelopView/Need", 2));
        for (int i = 0; i < 3; i++)
        {
            // Each option is a UI2DSprite with a collider and a Yes sprite child.
            O(strDev + "/m_BuildDevelopView/Build/" + i, typeof(UI2DSprite), typeof(BoxCollider));
            O(strDev + "/m_BuildDevelopView/Build/" + i + "/Yes", typeof(UISprite));
        }
        NeedSlots(strDev + "/m_BuildDevelopView");
        O(strDev + "/m_BuildDevelopView/m_BtnEvent", BUTTON);
        O(strDev + "/m_buildDevAnim", typeof(BuildDevelopAnim));

        // 合成 (配方列表的 10 格, 整格是按钮; 详情页的 2 个材料格), 公会 (列表的 10 行; 页面: 列表, 创建, 信息, 成员, 公会战, 管理; 输入框在输入层里), 任务, 商店, 好友 (列表的 6 行, 查找层; 详情)
        string strSyn = SPM + "/m_SynthesisMain/m_SynthesisPanel", strSynDetail = SPM + "/m_SynthesisMain/m_SynthesisDetail";
        Off(SPM + "/m_SynthesisMain", typeof(SynthesisMain));
        // Recipe cells 0 to 9 start hidden; each cell's m_BtnComp points at the cell itself, so
        // the whole cell serves as its button.
        F(O(strSyn, typeof(SynthesisPanel)), "m_PrefCaches=" + Paths(strSyn + "/", 10, "", 0));
        for (int i = 0; i < 10; i++)
            F(Off(strSyn + "/" + i, typeof(UISprite), typeof(BoxCollider), typeof(SynthesisPrefCache)), "m_BtnComp=" + strSyn + "/" + i);
        // The detail's items and itemBGs use Need1 and Need2, registered by NeedSlots on the next
        // line.
        F(O(strSynDetail, typeof(SynthesisDetail)), "items=" + Paths(strSynDetail + "/Need", 2, "/Icon"), "itemBGs=" + Paths(strSynDetail + "/Need", 2));
        NeedSlots(strSynDetail);
        // The prefix ends with "[", so strGonghui + "1]" gives m_gonghuiPanelAll[1], and
        // Paths(strGonghui, 6, "]", 0) gives the pages [0] to [5].
        string strGonghui = SPM + "/gonghuiMain/m_gonghuiPanelAll[";
        // Fields: the list's scroll view, list rows 0 to 9, the six pages, and the control button
        // inside m_BtnGRP[1].
        F(Off(SPM + "/gonghuiMain", typeof(GonghuiMain)), "tUIScrollView=" + SPM + "/gonghuiMain/List",
            "m_gonghuiItems=" + Paths(SPM + "/gonghuiMain/List/", 10, "", 0), "m_gonghuiPanelAll=" + Paths(strGonghui, 6, "]", 0),
            "m_BtnPlayerControl=" + SPM + "/gonghuiMain/m_BtnGRP[1]/m_BtnPlayerControl");
        O(SPM + "/gonghuiMain/m_BtnGRP[1]/m_BtnPlayerControl");   // 管理按钮在成员的按钮组里
        O(SPM + "/gonghuiMain/List", typeof(UIPanel), typeof(UIScrollView));
        // List rows start hidden and carry GonghuiPrefCache.
        for (int i = 0; i < 10; i++)
            Off(SPM + "/gonghuiMain/List/" + i, typeof(GonghuiPrefCache));
        // Page indices: 0 GonghuiList, 1 GonghuiCreate, 2 GonghuiInfoPage, 3 GonghuiPlayerList, 4
        // GonghuiBattle, 5 GonghuiPlayerControl; all six start hidden.
        Off(strGonghui + "0]", typeof(GonghuiList));
        // Pages 1 and 2 each point m_Input into their own hidden input group, and the UIInput is
        // registered under that group.
        F(Off(strGonghui + "1]", typeof(GonghuiCreate)), "m_Input=" + strGonghui + "1]/m_CreateInputGRP/m_Input");
        Off(strGonghui + "1]/m_CreateInputGRP");
        O(strGonghui + "1]/m_CreateInputGRP/m_Input", typeof(UIInput));
        F(Off(strGonghui + "2]", typeof(GonghuiInfoPage)), "m_Input=" + strGonghui + "2]/m_InputGRP/m_Input");
        Off(strGonghui + "2]/m_InputGRP");
        O(strGonghui + "2]/m_InputGRP/m_Input", typeof(UIInput));
        Off(strGonghui + "3]", typeof(GonghuiPlayerList));
        Off(strGonghui + "4]", typeof(GonghuiBattle));
        O(strGonghui + "4]/m_RoleccSprite", typeof(UI2DSprite), typeof(ccSprite));
        Off(strGonghui + "5]", typeof(GonghuiPlayerControl));
        // 任务: 10 行 (以序号命名, 在滚动区里), 每行按钮 (领取/前往/接受) 和 3 个奖励图标 (数量标签)
        string strTask = SPM + "/minglunMain/m_UIScrollView/";
        Off(SPM + "/minglunMain", typeof(MinglunMain));
        F(O(SPM + "/minglunMain/m_MinglunPanel", typeof(MinglunBehaviour)), "m_PrefCaches=" + Paths(strTask, 10, "", 0));
        O(SPM + "/minglunMain/m_UIScrollView", typeof(UIPanel), typeof(UIScrollView));
        for (int i = 0; i < 10; i++)
        {
            // Each row's m_ItemIconSps is Item1 to Item3 (Paths with its default start of 1),
            // matching the inner j loop.
            F(Off(strTask + i, typeof(MinglunPrefCache)), "m_ItemIconSps=" + Paths(strTask + i + "/Item", 3));
            O(strTask + i + "/m_BtnEvent", typeof(UISprite), typeof(BoxCollider), typeof(UIButton));
            for (int j = 1; j <= 3; j++)
            {
                O(strTask + i + "/Item" + j, typeof(UISprite));
                O(strTask + i + "/Item" + j + "/Count_Label", typeof(UILabel));
            }
        }
        // 商店: 钻石与功勋各在自己的框里, 4 个商品格 (整格是购买按钮)
        string strShop = SPM + "/shopMain/m_ShopPanel/m_UIScrollView/";
        // The diamond and honor labels each sit in their own frame object and are registered on
        // the next two lines.
        F(Off(SPM + "/shopMain", typeof(ShopMain)), "m_diamond=" + SPM + "/shopMain/Diamond/Label", "m_honor=" + SPM + "/shopMain/Honor/Label");
        O(SPM + "/shopMain/Diamond/Label", typeof(UILabel));
        O(SPM + "/shopMain/Honor/Label", typeof(UILabel));
        F(O(SPM + "/shopMain/m_ShopPanel", typeof(ShopPanel)), "m_PrefCaches=" + Paths(strShop, 4, "", 0));
        for (int i = 0; i < 4; i++)
            F(O(strShop + i, typeof(UISprite), typeof(BoxCollider), typeof(ShopPrefCache)), "m_BuyItemGO=" + strShop + i);
        string strFriend = SPM + "/m_FriendPanel";
        // Rows 0 to 5 start hidden with a collider each; m_Input points into the hidden search
        // panel.
        F(O(strFriend, typeof(FriendPanel)), "m_PrefCaches=" + Paths(strFriend + "/", 6, "", 0), "m_Input=" + strFriend + "/m_SearchPanel/m_Input");
        for (int i = 0; i < 6; i++)
            Off(strFriend + "/" + i, typeof(FriendPrefCache), typeof(BoxCollider));
        Off(strFriend + "/m_SearchPanel");
        O(strFriend + "/m_SearchPanel/m_Input", typeof(UIInput));
        Off(SPM + "/m_FriendMain", typeof(FriendMain));
        BtnMsg(SPM + "/m_FriendMain/m_BtnSend", SPM + "/m_FriendMain", "f_SendMsg");   // 写信 (m_Input 里的字)
        // 邮件: 6 行 (以消息 Id 命名), 内容组 (发信人, 内容, 领附件与删除按钮)
        string strEmail = SPM + "/m_EmailPanel";
        // Message rows are named 0 to 5; the name label, message label and award button all sit in
        // the hidden m_MsgGRP.
        F(O(strEmail, typeof(EmailPanel)), "m_PrefCaches=" + Paths(strEmail + "/", 6, "", 0), "m_NameLabel=" + strEmail + "/m_MsgGRP/m_NameLabel",
            "m_MsgLabel=" + strEmail + "/m_MsgGRP/m_MsgLabel", "m_BtnAward=" + strEmail + "/m_MsgGRP/m_BtnAward");
        for (int i = 0; i < 6; i++)
            Off(strEmail + "/" + i, typeof(EmailPrefCache), typeof(BoxCollider));
        Off(strEmail + "/m_MsgGRP");
        O(strEmail + "/m_MsgGRP/m_NameLabel", typeof(UILabel));
        O(strEmail + "/m_MsgGRP/m_MsgLabel", typeof(UILabel));
        // Both group buttons send their messages to the EmailPanel object at strEmail.
        BtnMsg(strEmail + "/m_MsgGRP/m_BtnAward", strEmail, "f_GetAward");
        BtnMsg(strEmail + "/m_MsgGRP/m_BtnDel", strEmail, "f_DelMsg");

        // 指定界面: 充值 (VIP 说明翻页在 BG 上拖), 炼金, 活力壶, 关卡页 (世界地图, 种族的关卡图: 每个种族一张, 关卡旗以关卡序号命名; 活动关卡按钮
        // 与它的 3 个活动分类, 选难度的列表), 协助英雄 (2 个陌生人 + 8 个好友, 以玩家 Id 命名), 抽奖, 活动关卡
        F(O(APPOIN, typeof(UIOpenAppoinUI)), "m_PassHuodong=" + PASS + "/m_RootController/World/Btn_Huodong");
        Off(APPOIN + "/m_PayPanel", typeof(PayPanel));
        O(APPOIN + "/m_PayPanel/BG");
        string strVip = APPOIN + "/m_PayPanel/m_VIPLvInfoView";
        // The two description fields point at the Left and Right labels registered on the next two
        // lines.
        F(O(strVip, typeof(VIPLvInfoView)), "m_LeftVipDes=" + strVip + "/Left/Label", "m_RightVipDes=" + strVip + "/Right/Label");
        O(strVip + "/Left/Label", typeof(UILabel));     // 翻页按钮上的字
        O(strVip + "/Right/Label", typeof(UILabel));
        // m_PayPrefab points at Pay under the hidden Prefabs object.
        F(O(APPOIN + "/m_PayPanel/m_RechargeDiamond", typeof(RechargeDiamond)), "m_PayPrefab=" + APPOIN + "/m_PayPanel/Prefabs/Pay");
        Off(APPOIN + "/m_PayPanel/Prefabs");     // 充值项的预制 (资源, 不在界面上)
        O(APPOIN + "/m_PayPanel/Prefabs/Pay", typeof(UISprite), typeof(BoxCollider), typeof(PayPrefCache));
        O(APPOIN + "/m_LianjinPanel", typeof(LianjinPanel));
        // C# evaluates the arguments left to right, so the view is added by O before GrpLabels
        // adds m_Grp and its three labels and returns the field strings.
        F(O(APPOIN + "/m_LianjinPanel/m_LianjinView", typeof(LianjinView)), GrpLabels(APPOIN + "/m_LianjinPanel/m_LianjinView", "m_CountLabel", "m_NeedDiamondLabel", "m_AddCoinLabel"));
        O(APPOIN + "/m_HuolihuPanel", typeof(HuolihuPanel));
        F(O(APPOIN + "/m_HuolihuPanel/m_Huolihu", typeof(HuolihuView)), GrpLabels(APPOIN + "/m_HuolihuPanel/m_Huolihu", "m_CountLabel", "m_NeedDiamondLabel", "m_WarningLabel"));
        string strWorld = PASS + "/m_RootController/World", strPage = PASS + "/m_RootController/Page";
        // ChoosePassMain's fields point into World (power label, button group, Btn_Huodong) and
        // Page (marks, Normal, Hard, Sel), all under the hidden m_RootController.
        F(O(PASS, typeof(ChoosePassMain)), "m_WorldMapSwitch=" + strWorld, "m_CurPowerLabel=" + strWorld + "/Power",
            "m_WorldBtnGRP=" + strWorld + "/Btns", "m_PassPageSwitch=" + strPage, "m_mapMarkParent=" + strPage + "/Marks",
            "m_PutonSp=" + strPage + "/Normal", "m_KunnanSp=" + strPage + "/Hard", "m_selModeIcon=" + strPage + "/Sel");
        Off(PASS + "/m_RootController");
        O(strWorld, typeof(UIPanel));
        O(strWorld + "/Power", typeof(UILabel));
        // m_CPM points back at PASS, and the difficulty list sits in the hidden Difficul group
        // under the button.
        F(O(strWorld + "/Btn_Huodong", typeof(UISprite), typeof(BoxCollider), typeof(PassHuodong)), "m_CPM=" + PASS,
            "m_DifficulScrollView=" + strWorld + "/Btn_Huodong/Difficul/List");
        Off(strWorld + "/Btn_Huodong/m_PassHudongPanel");
        Off(strWorld + "/Btn_Huodong/Difficul");
        O(strWorld + "/Btn_Huodong/Difficul/List", typeof(UIPanel), typeof(UIScrollView));
        // The three activity objects, m_BattleClssObjs[0] to [2], start hidden.
        for (int i = 0; i < 3; i++)
            Off(strWorld + "/Btn_Huodong/m_BattleClssObjs[" + i + "]", typeof(ActivityStatePrefCache));
        O(strWorld + "/Btns");
        // The pass page starts with its panel alpha field set to 0.
        F(O(strPage, typeof(UIPanel)), "mAlpha=0");
        O(strPage + "/Normal", BUTTON);
        O(strPage + "/Hard", BUTTON);
        O(strPage + "/Sel");
        // Only map 1 is registered, as a hidden UITexture, with two flag buttons named 1 and 2.
        Off(strPage + "/Marks/1", typeof(UITexture));
        O(strPage + "/Marks/1/1", BUTTON);
        O(strPage + "/Marks/1/2", BUTTON);
        Off(PASS + "/m_HelpFriend", typeof(HelpFriend));
        // Ten hidden entries, m_PrefCaches[0] to [9], under the hidden HelpFriend.
        for (int i = 0; i < 10; i++)
            Off(PASS + "/m_HelpFriend/m_PrefCaches[" + i + "]", typeof(HelpFriendPrefCache));
        Off(PASS + "/m_StateDetailUI", typeof(StateDetailUI));
        Off(APPOIN + "/m_ChoujiangMain", typeof(ChoujiangMain));
        Off(APPOIN + "/m_ChoujiangMain/m_ChoujiangResultShow", typeof(ChoujiangResultShow));

        // 签到: 本月的 3 个签到格在面板里
        string strSign = SPM + "/m_QiandaoPanel/m_QiandaoUIPanel/";
        // Sign cells are named 0 to 2 (Paths with iFirst 0); since strSign ends with "/", the
        // count label path is m_QiandaoUIPanel/Count.
        F(O(SPM + "/m_QiandaoPanel", typeof(QiandaoPanel)), "m_QiandaoPrefList=" + Paths(strSign, 3, "", 0), "m_CountLabel=" + strSign + "Count");
        Off(SPM + "/m_QiandaoPanel/m_GRP");
        Off(SPM + "/m_QiandaoPanel/m_QiandaoUIPanel", typeof(UIPanel));
        O(strSign + "Count", typeof(UILabel));
        for (int i = 0; i < 3; i++)
            O(strSign + i, typeof(UISprite), typeof(BoxCollider), typeof(QiandaoPrefCache));

        // 升级动画 (界面上播放的角色动画在 UI2DSprite 上), 界面动画, 确认框与提示框 (飘字与飞图标是模板), 翻页箭头与拖动区
        F(O(SPM + "/m_LevelUpAnimMain", typeof(UIPanel), typeof(LevelUpAnimMain)), "mAlpha=0", "m_UIPanel=" + SPM + "/m_LevelUpAnimMain", "m_fSpeed=100");
        O(SPM + "/m_LevelUpAnimMain/m_ccSprite", typeof(UI2DSprite), typeof(ccSprite));
        O(SPM + "/m_UIAnimationTools", typeof(UIAnimationTools));
        Off(SPM + "/m_ConfirmClass", typeof(ConfirmClass));
        Off(SPM + "/m_ShowResultInfo", typeof(ShowResultInfo));
        Off(SPM + "/m_ShowResultGo2Panel", typeof(ShowResultGo2Panel));
        Off(SPM + "/m_ShowResultItemInfo", typeof(ShowResultItemInfo));
        // Registers only the count label under m_GetItemIconPref, inside the hidden result panel.
        O(SPM + "/m_ShowResultItemInfo/m_GetItemIconPref/Count_Label", typeof(UILabel));
        Off(SPM + "/m_ShowItemInfo", typeof(ShowItemInfo));
        // m_ShowLabel points back at this object's own UILabel.
        F(Off(SPM + "/m_ShowTextAnim", typeof(UILabel), typeof(ShowTextAnim)), "m_ShowLabel=" + SPM + "/m_ShowTextAnim");
        Off(SPM + "/m_IconAnimSp", typeof(UISprite));
        Off(SPM + "/m_ArrowGRP");
        Off(SPM + "/m_DragDomain", typeof(UIDragScrollView));

        // 玩家信息 (签名的输入框在编辑组里), 系统设置 (攻略页的文字), 弱引导 (面板里它的对话框)
        string strPlayer = SPM + "/m_PlayerInfo/m_PlayerInfoView";
        Off(SPM + "/m_PlayerInfo", typeof(PlayerInfo));
        // m_Input points into the hidden sign group, whose UIInput is registered two lines down.
        F(O(strPlayer, typeof(PlayerInfoView)), "m_Input=" + strPlayer + "/m_PlayerSignGRP/m_Input");
        Off(strPlayer + "/m_PlayerSignGRP");
        O(strPlayer + "/m_PlayerSignGRP/m_Input", typeof(UIInput));
        Off(SPM + "/m_SystemSetting", typeof(SystemSettingController));
        Off(SPM + "/m_SystemSetting/m_TextGRP");
        // The label's text field is set directly to the guide text given here.
        F(O(SPM + "/m_SystemSetting/m_TextGRP/Label", typeof(UILabel)), "text=攻略: 造建筑, 召唤怪物守城; 编好出战队伍去打关卡, 赢了得经验升级, 升级开放新功能");
        string strWeak = SPM + "/m_WeakManager/m_UIPanel/m_WeakController";
        // m_WeakController lies two levels down, under an m_UIPanel whose alpha field starts at 0.
        F(O(SPM + "/m_WeakManager", typeof(WeakManager)), "m_WeakController=" + strWeak);
        F(O(SPM + "/m_WeakManager/m_UIPanel", typeof(UIPanel)), "mAlpha=0");
        O(strWeak, typeof(WeakController));
        O(strWeak + "/m_NoobMsg", typeof(NoobMsg));

        // Copies the list, then clears the static, so a later O call throws instead of silently
        // adding to this scene.
        SceneObject[] aScene = s_aScene.ToArray();
        s_aScene = null;
        return aScene;
    }
}
