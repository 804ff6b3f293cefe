// 场景表: 场景里的根对象与它们身上的组件 (场景文件是引擎资源, 这里是唯一的场景内容).
// 序列化引用没有写出的, 由 Unity 替身按字段名补上空白子对象. 代码复制的角色/建筑等预制由 glo_Main 搭出.
using System.Collections.Generic;
using SimpleAI.Navigation;
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// Registers every scene and map prefab with Host. f_Register fills s_aScene for the login
    /// scene through the shared O, Off and F helpers and LevelUpPanel, hands an array copy to Host,
    /// then calls MainScene, which replaces the list, and builds the battle scene straight from
    /// SceneObject initializers. Map prefabs are flat SceneObject arrays that include a ground
    /// object with an empty path. The login list must be copied before MainScene runs, because
    /// MainScene assigns a new list and nulls it afterwards.
    /// </summary>
    public const string FIRST_SCENE = "LoginScene";

    public static void f_Register()
    {
        // 第一个场景: 全局主控 (音效, 屏蔽词表 Resources/屏蔽词.txt, 新手引导, 升级提示), 加载页, 登陆界面
        s_aScene = new List<SceneObject>();
        // m_TextAsset is given the asset name alone, not a Resources path.
        F(O("glo_Main", typeof(glo_Main), typeof(SoundPool), typeof(Pingbici)), "m_TextAsset=屏蔽词");
        O("glo_Main/Noob_Manager", typeof(NoobManager));
        O("glo_Main/Noob_Manager/NoobController", typeof(NoobController));
        LevelUpPanel();
        O("LoadingPage", typeof(LoadingPage));
        O("LoginPanel", typeof(LoginPanel));
        // ToArray takes the copy now; MainScene reassigns s_aScene on the next call.
        Host.RegisterScene(FIRST_SCENE, s_aScene.ToArray());

        // 主场景 "MianScene": 基地地图 (GameMain) 与界面 (SettingPanelMain 和它的各个面板)
        Host.RegisterScene("MianScene", MainScene());

        // 战斗场景: 战斗主控 (摄像机, 出生点动画), 战斗界面 (剧情, 结算页, 加好友, 战斗道具), 技能栏
        Host.RegisterScene("BattleScene",
            new SceneObject("UI Root (2D)"),
            new SceneObject("UI Root (2D)/Camera", typeof(Camera), typeof(UICamera), typeof(UIPanel)) { tag = "UICamera" },
            new SceneObject("CustomPanel", typeof(UIPanel)),
            new SceneObject("SkillMain", typeof(SkillMain)),
            new SceneObject("BattleMain", typeof(BattleMain)),
            new SceneObject("BattleMain/m_MainCamera", typeof(Camera), typeof(CamFadeInOut)) { tag = "MainCamera" },
            new SceneObject("BattleMain/m_BirthPoint/BirthPoint", typeof(Animator)),
            new SceneObject("Child/BattleUIMain", typeof(BattleUIMain))
            {
                fields = new[] { "m_InFightUIGrp=Child/BattleUIMain/InFightUI_GRP", "m_PKModeHideGRP=Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP" }
            },
            new SceneObject("Child/BattleUIMain/MovieMain", typeof(MovieMain)),
            new SceneObject("Child/BattleUIMain/MovieMain/MovieMsg", typeof(UIPanel), typeof(MovieMsg)),
            new SceneObject("Child/BattleUIMain/ResultPage", typeof(BattleUIResultPage)),
            new SceneObject("Child/BattleUIMain/ResultPage/Win_Panel/ResultBtn/Btn_ReturnMain"),
            new SceneObject("Child/BattleUIMain/ResultPage/Lose_Panel"),
            new SceneObject("Child/BattleUIMain/HelpFriendAdd", typeof(HelpFriendAdd)) { active = false },
            new SceneObject("Child/BattleUIMain/InFightUI_GRP/BattleBaseInfoView", typeof(BattleBaseInfoView)),
            Item(1), Item(2), Item(3));

        // 地图预制 (Resources "Map/<StateSC.MapID>"): 建筑点 Build/<MapSC.iMapBuildId> 与边界点
        // 主城 100003 (天梯里攻方沿 RandPath/RP_1 打到建筑位 1); 第一关 1001 (111001): 1 出生点, 2 敌兵, 3 敌方箭塔,
        // 进攻路线 RandPath/RP_<StateSC.PathPoint>; 寻路网格的左下角在原点
        Host.RegisterPrefab("Map/100003", Map(new SceneObject("PathGridWithObstacles", typeof(PathGridComponent)),
            new SceneObject("RandPath/RP_1") { position = new Vector3(4, 0, 4) }));
        // Lists its objects directly instead of using Map: build points 1 to 3 lie on z = 10 at x
        // 8, 16 and 22, StartPos shares Build/1's position, EndPos shares Build/3's, and RP_1 and
        // RP_2 match build points 2 and 3.
        Host.RegisterPrefab("Map/1001",
            Ground(),
            new SceneObject("Build/1") { position = new Vector3(8, 0, 10) },
            new SceneObject("Build/2") { position = new Vector3(16, 0, 10) },
            new SceneObject("Build/3") { position = new Vector3(22, 0, 10) },
            new SceneObject("StartPos") { position = new Vector3(8, 0, 10) },
            new SceneObject("EndPos") { position = new Vector3(22, 0, 10) },
            new SceneObject("TestPos") { position = new Vector3(15, 0, 10) },
            new SceneObject("YPos"),
            new SceneObject("L_B_P"),
            new SceneObject("R_T_P") { position = new Vector3(30, 0, 20) },
            new SceneObject("RandPath/RP_1") { position = new Vector3(16, 0, 10) },
            new SceneObject("RandPath/RP_2") { position = new Vector3(22, 0, 10) },
            new SceneObject("PathGridWithObstacles", typeof(PathGridComponent)));
    }

    // 升级提示 (在不销毁的 glo_Main 下: 赢关卡升级时还在战斗场景): 面板里旧/新等级, 体力, 携带点, 新功能, 3 行 (各自的行物体) 新上限
    static void LevelUpPanel()
    {
        // The PlayerLevelUp root stays active while its panel starts hidden; fields are gathered
        // in a list and set with one F at the end, because F replaces the whole array.
        const string LV = "glo_Main/PlayerLevelUp", P = LV + "/m_UIPanel";
        SceneObject tLevelUp = O(LV, typeof(PlayerLevelUp));
        Off(P, typeof(UIPanel));
        // Paths yields ".../Up1/Old,.../Up2/Old,.../Up3/Old" and the same with /Cur, matching the
        // Up1 to Up3 loop below.
        List<string> aField = new List<string> { "m_OldBackUpLabels=" + Paths(P + "/Up", 3, "/Old"), "m_CurBackUpLabels=" + Paths(P + "/Up", 3, "/Cur") };
        // Each name is used both for the label path P/<name> and for the field, so the field
        // always points at the label just registered.
        foreach (string strLabel in new[] { "m_OldLevelLabel", "m_CurLevelLabel", "m_OldEnergyRecoverLabel", "m_CurEnergyRecoverLabel", "m_OldCarryPointLabel", "m_CurCarryPointLabel", "m_NewStateLabel" })
        {
            O(P + "/" + strLabel, typeof(UILabel));
            aField.Add(strLabel + "=" + P + "/" + strLabel);
        }
        for (int i = 1; i <= 3; i++)
        {
            O(P + "/Up" + i + "/Old", typeof(UILabel));
            O(P + "/Up" + i + "/Cur", typeof(UILabel));
        }
        F(tLevelUp, aField.ToArray());
    }

    // 战斗道具栏的第 i 格
    static SceneObject Item(int i)
    {
        // Built directly, not through O, so these never enter s_aScene; they go straight into the
        // battle scene's list. Item(2) gives Item_2 with m_iIndex=2.
        return new SceneObject("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_" + i, typeof(ItemBehaviour)) { fields = new[] { "m_iIndex=" + i } };
    }

    // 地图的根: 地面 (点地图时射线打到的碰撞体)
    static SceneObject Ground()
    {
        // Builds a new instance on each call, so the two maps never share one SceneObject.
        return new SceneObject("", typeof(MeshRenderer), typeof(BoxCollider)) { tag = "TagMap" };
    }

    /// <summary>
    /// Puts the nine fixed parts at indices 0 to 8, the ground at 9 and the extras from 10; with
    /// two extras the array holds 9 + 1 + 2 = 12 entries.
    /// </summary>
    static SceneObject[] Map(params SceneObject[] aMore)
    {
        string[] aPart = { "Build/1", "Build/2", "Build/3", "StartPos", "EndPos", "TestPos", "YPos", "L_B_P", "R_T_P" };
        SceneObject[] aMap = new SceneObject[aPart.Length + 1 + aMore.Length];
        for (int i = 0; i < aPart.Length; i++)
            aMap[i] = new SceneObject(aPart[i]);
        // Only the three build points get positions: i = 0, 1, 2 gives x = 4, 8, 12 at z = 4.
        for (int i = 0; i < 3; i++)
            aMap[i].position = new Vector3(4 * (i + 1), 0, 4);   // 建筑点摆开
        aMap[aPart.Length] = Ground();
        // For Map/100003 the extras are the path grid and RP_1, whose position (4, 0, 4) equals
        // Build/1's.
        aMore.CopyTo(aMap, aPart.Length + 1);
        return aMap;
    }
}
