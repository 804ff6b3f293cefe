/*
 * Holds UI message names as static strings, each equal to its own name, so senders and listeners
 * share one spelling. The names cover guide-forced clicks, button locking, world map switching,
 * player info updates, view refreshes, scene switching, level-up, message hints, new NPCs and chat
 * closing.
 */
using UnityEngine;

// 界面消息定义
public class UIMessageDef
{
    //引导时强制触发点击
    public static string WEAK_NGUIEXECUTE = "WEAK_NGUIEXECUTE";
    public static string WEAK_CLICKBUILD = "WEAK_CLICKBUILD";

    public static string NOOB_NGUIEXECUTE = "NOOB_NGUIEXECUTE";//主界面按钮引导

    public static string PLAYSPRITECOMPLETE = "PLAYSPRITECOMPLETE";

    //锁定对应主界面按钮功能
    public static string LOCK_BUTTON_STATE = "LOCK_BUTTON_STATE";
    //世界地图切换
    public static string UI_WORLDBUTTON_SWITCH = "UI_WORLDBUTTON_SWITCH";
    public static string GLO_UI_PLAYERINFO_UPDATE = "GLO_UI_PLAYERINFO_UPDATE";
    //更新界面效果
    public static string UI_UPDATE_VIEW = "UI_UPDATE_VIEW";
    
    //切换场景
    public static string NOOB_SWITCH_SCENE = "NOOB_SWITCH_SCENE";

    public static string GLO_UI_PLAYLEVELUP = "GLO_UI_PLAYLEVELUP";

    //消息提示界面
    public static string GLO_UI_MSGHINT_OPEN = "GLO_UI_MSGHINT_OPEN";
    public static string GLO_UI_MSGHINT_CLOSE = "GLO_UI_MSGHINT_CLOSE";

    //获得新NPC
    public static string GLO_UI_GETNEWNPC = "GLO_UI_GETNEWNPC";
    public static string GLO_UI_GETNEWNPC_CALLBACK = "GLO_UI_GETNEWNPC_CALLBACK";

    //聊天界面
    public static string GLO_UI_CHAT_CLOSE = "GLO_UI_CHAT_CLOSE";
}
