// 场景表: 场景里的根对象与它们身上的组件 (场景文件是引擎资源, 这里是唯一的场景内容)
using UnityEngine;

static class Scenes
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

        // 主场景: 基地地图与界面
        Host.RegisterScene("MianScene",
            new SceneObject("UI Root (2D)"),
            new SceneObject("UI Root (2D)/Camera", typeof(Camera), typeof(UICamera), typeof(UIPanel)),
            new SceneObject("CustomPanel", typeof(UIPanel)),
            new SceneObject("GameMain", typeof(GameMain)),
            new SceneObject("SettingPanelMain", typeof(SettingPanelMain)),
            new SceneObject("SettingPanelMain/C"));

        // 战斗场景
        Host.RegisterScene("BattleScene",
            new SceneObject("UI Root (2D)"),
            new SceneObject("UI Root (2D)/Camera", typeof(Camera), typeof(UICamera), typeof(UIPanel)));
    }
}
