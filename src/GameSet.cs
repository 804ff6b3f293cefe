/*
 * Keeps settings in PlayerPrefs: three on/off switches stored as "1" or "0", and per-player
 * weak-guide modes keyed by name plus user id. On load, the digits of the server's m_nClientCache2
 * are read, and each set digit marks its guide as finished locally.
 */
using UnityEngine;

/// <summary>
/// 本地保存的游戏设置 (PlayerPrefs)
/// 服务器上的客户端标记 m_nClientCache2 = 100(已过首次注册) + 10*弱怪引导完成 + 弱难度引导完成
/// </summary>
public class GameSet
{
    /// <summary>
    /// Stored values meaning a guide is finished. The Sign readers compare against them.
    /// </summary>
    const int WEAKMONSTER_OVER = -999;
    const int WEAKDIFFICAL_OVER = -888;

    /// <summary>
    /// 读取设置 (登陆数据到达后)
    /// </summary>
    public static void f_LoadGameSet()
    {
        // Any stored value other than "0" counts as on, so a key never saved leaves the switch on.
        StaticValue.m_isPlayMusic = PlayerPrefs.GetString("PlayMusic") != "0";
        StaticValue.m_isPlaySound = PlayerPrefs.GetString("PlaySound") != "0";
        StaticValue.m_isPlayEffect = PlayerPrefs.GetString("PlayEffect") != "0";

        // 服务器记下的引导标记
        int iCache = StaticValue.m_PlayerDT.m_nClientCache2;
        // Below 100 nothing is applied. For 111 the tens and ones digits are both 1, so both
        // guides are marked finished. For 110 only the monster guide is, and for 101 only the
        // difficulty guide.
        if (iCache >= 100)
        {
            if (iCache / 10 % 10 == 1)
                f_SaveWeakMonsterMode(WEAKMONSTER_OVER);
            if (iCache % 10 == 1)
                f_SaveWeakDifficalMode(WEAKDIFFICAL_OVER);
        }
    }

    /// <summary>
    /// 保存设置 (背景音乐, 音效, 特效)
    /// </summary>
    public static void f_SaveGameSet()
    {
        PlayerPrefs.SetString("PlayMusic", StaticValue.m_isPlayMusic ? "1" : "0");
        PlayerPrefs.SetString("PlaySound", StaticValue.m_isPlaySound ? "1" : "0");
        PlayerPrefs.SetString("PlayEffect", StaticValue.m_isPlayEffect ? "1" : "0");
    }

    /// <summary>
    /// 保存登陆帐号
    /// </summary>
    public static void f_SaveAccountInfor()
    {
        PlayerPrefs.SetString("Account", StaticValue.m_LoginName);
    }

    /// <summary>
    /// 首次注册标记: 0 = 还没播放首次剧情
    /// </summary>
    public static int f_ReadFirstRegSign()
    {
        // Gives 0 below 100 and 1 for 100 to 199, for example 111 / 100 = 1.
        return StaticValue.m_PlayerDT.m_nClientCache2 / 100;
    }

    #region 弱引导
    //每个玩家各存一份
    static void SaveWeak(string strName, int iMode)
    {
        // The key is the name with the user id appended, so players sharing a device keep separate
        // values. The same key is read back by ReadWeak.
        PlayerPrefs.SetString(strName + StaticValue.m_PlayerDT.m_iUserId, iMode.ToString());
    }

    static int ReadWeak(string strName)
    {
        return ccMath.atoi(PlayerPrefs.GetString(strName + StaticValue.m_PlayerDT.m_iUserId));
    }

    public static void f_SaveWeakMonsterMode(int iMode)
    {
        SaveWeak("WeakMonsterMode", iMode);
    }

    public static void f_ReadWeakMonsterMode()
    {
        UIValueCache.m_WeakMonsterMode = ReadWeak("WeakMonsterMode");
    }

    public static int f_ReadWeakMonsterModeSign()
    {
        // Returns 1 when the stored mode is the finished value, otherwise 0.
        return ReadWeak("WeakMonsterMode") == WEAKMONSTER_OVER ? 1 : 0;
    }

    public static void f_SaveWeakDifficalMode(int iMode)
    {
        SaveWeak("WeakDifficalMode", iMode);
    }

    public static void f_ReadWeakDifficalMode()
    {
        UIValueCache.m_WeakDifficalMode = ReadWeak("WeakDifficalMode");
    }

    public static int f_ReadWeakDifficalModeSign()
    {
        return ReadWeak("WeakDifficalMode") == WEAKDIFFICAL_OVER ? 1 : 0;
    }
    #endregion
}
