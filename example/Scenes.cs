// 场景表: 场景里的根对象与它们身上的组件 (场景文件是引擎资源, 这里是唯一的场景内容).
// 序列化引用没有写出的, 由 Unity 替身按字段名补上空白子对象. 代码复制的角色/建筑等预制由 glo_Main 搭出.
using SimpleAI.Navigation;
using UnityEngine;

static partial class Scenes
{
    public const string FIRST_SCENE = "LoginScene";

    public static void f_Register()
    {
        // 第一个场景: 全局主控 (音效, 屏蔽词, 新手引导), 加载页, 登陆界面
        Host.RegisterScene(FIRST_SCENE,
            new SceneObject("glo_Main", typeof(glo_Main), typeof(SoundPool), typeof(Pingbici)),
            new SceneObject("glo_Main/Noob_Manager", typeof(NoobManager)),
            new SceneObject("glo_Main/Noob_Manager/NoobController", typeof(NoobController)),
            new SceneObject("LoadingPage", typeof(LoadingPage)),
            new SceneObject("LoginPanel", typeof(LoginPanel)));

        // 主场景 "MianScene": 基地地图 (GameMain) 与界面 (SettingPanelMain 和它的各个面板)
        Host.RegisterScene("MianScene", MainScene());

        // 战斗场景: 战斗主控, 战斗界面 (Child/BattleUIMain), 剧情, 技能栏
        Host.RegisterScene("BattleScene",
            new SceneObject("Main Camera", typeof(Camera), typeof(CamFadeInOut)) { tag = "MainCamera" },
            new SceneObject("UI Root (2D)"),
            new SceneObject("UI Root (2D)/Camera", typeof(Camera), typeof(UICamera), typeof(UIPanel)) { tag = "UICamera" },
            new SceneObject("CustomPanel", typeof(UIPanel)),
            new SceneObject("Child/BattleUIMain", typeof(BattleUIMain)),
            new SceneObject("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_1", typeof(ItemBehaviour)),
            new SceneObject("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_2", typeof(ItemBehaviour)),
            new SceneObject("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_3", typeof(ItemBehaviour)),
            new SceneObject("MovieMain", typeof(MovieMain)),
            new SceneObject("MovieMain/MovieMsg", typeof(UIPanel), typeof(MovieMsg)),
            new SceneObject("SkillMain", typeof(SkillMain)),
            new SceneObject("BattleMain", typeof(BattleMain)),
            new SceneObject("BattleMain/m_PathManager", typeof(PathManagerComponent)));

        // 地图预制 (Resources "Map/<StateSC.MapID>"): 建筑点 Build/<编号> 与边界点; 主城 100003, 第一关 1001
        Host.RegisterPrefab("Map/100003", Map(new SceneObject("PathGridWithObstacles", typeof(PathGridComponent))));
        Host.RegisterPrefab("Map/1001", Map(new SceneObject("PathGridWithObstacles", typeof(PathGridComponent))));
    }

    static SceneObject[] Map(params SceneObject[] aMore)
    {
        string[] aPart = { "Build/1", "Build/2", "Build/3", "StartPos", "EndPos", "TestPos", "YPos", "L_B_P", "R_T_P" };
        SceneObject[] aMap = new SceneObject[aPart.Length + 1 + aMore.Length];
        for (int i = 0; i < aPart.Length; i++)
            aMap[i] = new SceneObject(aPart[i]);
        aMap[aPart.Length] = new SceneObject("", typeof(MeshRenderer));
        aMore.CopyTo(aMap, aPart.Length + 1);
        return aMap;
    }
}
