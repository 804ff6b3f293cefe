/*
 * Tests startup. A registered and logged-in player reaches the main scene with its data and the
 * filled data pools, and a refused login shows the server's reason while staying on the first
 * scene.
 */
using System;
using UnityEngine;
using Xunit;
using static TestGame;

// 开始: 第一个场景的 glo_Main 下载脚本, 建数据池, 登陆界面经真实的 GameSocket 对替身服务器注册和登陆
public class StartTests : IDisposable
{
    readonly TestGame m_Game = new TestGame();

    public void Dispose()
    {
        m_Game.Dispose();
    }

    [Fact]
    public void RegisterThenLogInLoadsTheMainSceneWithThePlayersData()
    {
        // A fresh account starts at level 1 with VIP level 0.
        m_Game.LogIn("alice", "pw1");

        Assert.Equal("alice", StaticValue.m_PlayerDT.m_strName);
        Assert.Equal(1, StaticValue.m_PlayerDT.m_iLv);
        Assert.Equal(1, StaticValue.m_PlayerDT.m_PlayerLvDT.LV);
        Assert.Equal(0, StaticValue.m_PlayerDT.m_VipLvDT.Id);
        Assert.NotEmpty(StaticValue.m_BuildPool.f_GetAll());
        Assert.NotEmpty(StaticValue.m_HeroPool.f_GetAll());
        Assert.NotEmpty(StaticValue.m_MonsterPool.f_GetAll());
        Assert.NotEmpty(StaticValue.m_GoodsPool.f_GetList());
    }

    // 服务器拒绝的登陆: 界面显示原因 (21 帐号不存在, 22 密码错误), 留在登陆场景
    [Fact]
    public void ARefusedLogInShowsTheServersReasonAndStaysOnTheLogInScene()
    {
        Register("bob", "right");

        Type("bob", "wrong");
        Run("click LoginPanel/m_BtnLogin");
        // The result code is shown through the language key named after its eMsgOperateResult
        // value.
        StepUntil(() => ResultText() == LanguageManager.GetKey(((eMsgOperateResult)22).ToString()));

        Type("nobody", "pw");
        Run("click LoginPanel/m_BtnLogin");
        StepUntil(() => ResultText() == LanguageManager.GetKey(((eMsgOperateResult)21).ToString()));
        // One more step before the scene is checked, so a late scene switch would be caught.
        Host.Step(0.02f);
        Assert.Equal(Scenes.FIRST_SCENE, Application.loadedLevelName);
    }
}
