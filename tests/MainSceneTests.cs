/*
 * Checks shared main-scene rules by building just enough state by hand instead of logging in.
 * Script tables are loaded from strings built by Row, glo_Main is created disabled after a host
 * reset, guild members are made by reflection, and a scene holds only SettingPanelMain. Tests that
 * need objects reset the host first. Static pools such as StaticValue.m_StatePool and UIValueCache
 * fields are assigned directly before the code under test reads them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ccU3DEngine;
using UnityEngine;
using Xunit;

// 主城的公用规则: 功能按钮解锁, 公会会阶, 对话框, 屏蔽词, 物品说明的算式
public class MainSceneTests
{
    // 脚本表的一行: 第一个字段为 Id, 其余按给出的序号填, 没给的填 "0;0" (整数读作 0, 数组读作 [0,0])
    static string Row(int iId, int iFieldNum, params (int, string)[] aField)
    {
        // Example: Row(190007, 3) gives "190007@,0;0@,0;0". A field index at or beyond iFieldNum
        // throws.
        string[] a = Enumerable.Repeat("0;0", iFieldNum).ToArray();
        a[0] = iId.ToString();
        foreach ((int i, string s) in aField) a[i] = s;
        return string.Join("@,", a);
    }

    // 不加载网络脚本的 glo_Main (停用: 不跑 Start/Update)
    static glo_Main NewGloMain()
    {
        // Clears objects left by earlier tests before the new glo_Main is added.
        UnityEngine.Host.Reset();
        glo_Main tMain = new GameObject("glo_Main").AddComponent<glo_Main>();
        // Tests fill tMain.m_SC_Pool by hand after this returns.
        tMain.enabled = false;
        return tMain;
    }

    [Fact]
    public void FeatureButtonIsUnlockedOnlyWhileItsStateIsInStatePool()
    {
        glo_Main tMain = NewGloMain();
        tMain.m_SC_Pool.m_StateSC = new StateSC();
        // Both rows carry only their Id; every other field reads as 0 or [0,0].
        tMain.m_SC_Pool.m_StateSC.f_LoadSCForData("1#QW" + Row(190007, 38) + "|" + Row(190013, 38));
        StaticValue.m_StatePool = new StatePool();
        // These lock cache fields are static and outlive a single test, so they are zeroed before
        // checking.
        UIValueCache.m_lockButton_190007 = 0;
        UIValueCache.m_lockButton_190013 = 0;
        UISprite tBtn = new GameObject("Btn").AddComponent<UISprite>();

        // Only 190007 is saved into the state pool; 190013 stays absent.
        StaticValue.m_StatePool.f_Save(190007, 1, 0, -99);

        // An unlocked state leaves the given sprite white, and a locked one turns it gray.
        Assert.True(UITools.f_CheckButtonLock(190007, tBtn));
        Assert.Equal(Color.white, tBtn.color);
        Assert.False(UITools.f_CheckButtonLock(190013, tBtn));
        Assert.Equal(Color.gray, tBtn.color);
        // After deletion the same id reports locked again, checked here without passing a sprite.
        StaticValue.m_StatePool.f_Del(0, 190007);
        Assert.False(UITools.f_CheckButtonLock(190007));
    }

    // 成员列表的一项 (sGuildMember 是游戏程序集内部的结构)
    static object Member(int iUserId, CH_Executive ePower)
    {
        // The type is looked up by name in the game assembly. SetValue on the boxed object changes
        // that box, which is what gets returned.
        object o = System.Activator.CreateInstance(typeof(UnionPool).Assembly.GetType("sGuildMember"));
        o.GetType().GetField("m_id").SetValue(o, iUserId);
        o.GetType().GetField("m_nGuildType").SetValue(o, (int)ePower);
        o.GetType().GetField("m_name").SetValue(o, "U" + iUserId);
        return o;
    }

    [Fact]
    public void GuildRepliesGiveTheRanksOfMyUnion()
    {
        glo_Main tMain = NewGloMain();
        tMain.m_SC_Pool.m_GuildLvSC = new GuildLvSC();
        // Level 2's GuildMember comes from this row, as the assert of 30 shows.
        tMain.m_SC_Pool.m_GuildLvSC.f_LoadSCForData("1#QW2@,500@,30@,1@,1000");
        UnionPool tPool = UnionPool.GetInstance();

        tPool.CallBack_SaveMyUnion(new UnionDT { iId = 7, iLv = 2, iCreateUserId = 100, strName = "G" });
        ArrayList aMember = new ArrayList { Member(100, CH_Executive.Creater), Member(200, CH_Executive.Admin), Member(300, CH_Executive.Member) };
        // The member ranks set by Member drive the creator, admin and member checks below.
        tPool.On_CallBack_GTC_GuildMemberData(0, aMember.Count, aMember);

        Assert.Equal(30, tPool.m_MyUnionDT.m_GuildLvDT.GuildMember);
        Assert.Equal(3, tPool.m_MyUnionDT.iUserCount);
        Assert.True(tPool.f_CheckIsCreate(100));
        Assert.False(tPool.f_CheckIsCreate(200));
        Assert.True(tPool.f_CheckIsAdmin(200));
        Assert.True(tPool.f_CheckIsMember(300));
        Assert.False(tPool.f_CheckIsAdmin(300));

        // A successful disband clears m_MyUnionDT, after which rank checks fail even for the
        // former admin.
        tPool.On_CallBack_UnCreateUnion((int)eMsgOperateResult.OR_Succeed);
        Assert.Null(tPool.m_MyUnionDT);
        Assert.False(tPool.f_CheckIsAdmin(200));
    }

    // 对话框都在 SettingPanelMain 下 (场景表填出空白的子物体)
    static SettingPanelMain LoadPanelScene()
    {
        UnityEngine.Host.Reset();
        // Registers a scene holding only SettingPanelMain, then loads it so the panel's instance
        // is set.
        UnityEngine.Host.RegisterScene("MainSceneTests", new SceneObject("SettingPanelMain", typeof(SettingPanelMain)));
        Application.LoadLevel("MainSceneTests");
        return SettingPanelMain.instance;
    }

    [Fact]
    public void ResultShownBeforeTheWaitHintClosesStaysOpen()
    {
        SettingPanelMain tPanel = LoadPanelScene();

        tPanel.f_ShowWaitHint();
        tPanel.f_CloseWaitHint();
        // With no result shown, closing the wait hint leaves the result box hidden.
        Assert.False(tPanel.m_ShowResultInfo.gameObject.activeSelf);

        tPanel.f_ShowWaitHint();
        tPanel.f_ShowResult("合成失败!", null, "确定", false);
        // A result shown while waiting must not be closed by the later f_CloseWaitHint.
        tPanel.f_CloseWaitHint();
        Assert.True(tPanel.m_ShowResultInfo.gameObject.activeSelf);
        Assert.Equal("合成失败!", tPanel.m_ShowResultInfo.m_Label.text);
    }

    [Fact]
    public void ConfirmClosesBeforeItsCallbackSoASecondConfirmCanFollow()
    {
        SettingPanelMain tPanel = LoadPanelScene();
        List<string> aDone = new List<string>();
        // The first confirm's callback opens a second confirm on the same panel.
        tPanel.f_Show2Confirm("是否要解散公会？", o => tPanel.f_Show2Confirm("再次确认", p => aDone.Add("解散")));

        UnityEngine.Host.Command("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        // Still active with the new text: the panel closed itself before running the callback, or
        // the second dialog would be hidden.
        Assert.True(tPanel.m_ConfirmClass.gameObject.activeSelf);
        Assert.Equal("再次确认", tPanel.m_ConfirmClass.m_Label.text);
        Assert.Empty(aDone);

        UnityEngine.Host.Command("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        Assert.False(tPanel.m_ConfirmClass.gameObject.activeSelf);
        // Only the second confirm runs the final action.
        Assert.Equal(new[] { "解散" }, aDone);
    }

    [Fact]
    public void ItemDescriptionComputesThePlayerPowerFormula()
    {
        // #PP*2+5# reads the player's PlayerFP, so 40*2+5 = 85 replaces the marked part.
        StaticValue.m_PlayerDT.m_PlayerLvDT = new PlayerLvDT { PlayerFP = 40 };
        GoodDT tGoodDT = new GoodDT { ItemDescribe = "造成#PP*2+5#点伤害", GetWay = string.Empty };

        Assert.Equal("造成85点伤害", UITools.GetItemDes(tGoodDT, false));
    }
}
