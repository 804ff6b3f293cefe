/*
 * Checks heroes' equipment and skills, battle teams, and using, selling and combining bag goods.
 * Each test logs in (after an optional tChange to the alice account), clicks cells by path or
 * picks bag cells by goods id through Pick, then waits for the server's reply. Client pools and
 * the server account must agree at the end, and server reads happen under m_World.m_Lock because
 * the world is shared with the server's handling. Hero details are opened the same way in every
 * test, through OpenFirstHero.
 */
using System;
using System.Collections.Generic;
using StandInServer;
using UnityEngine;
using Xunit;
using static TestGame;

// 英雄装备与技能, 出战队伍, 背包使用与出售, 合成: 经登陆界面登陆替身服务器, 像控制台一样点击和调用
public class ItemsTests : IDisposable
{
    /// <summary>
    /// Prefix for bag cells; each cell is named by its index in the item manager's list.
    /// </summary>
    const string ITEMS = "SettingPanelMain/m_ItemMain/m_ItemPanel/m_ItemManager/";
    readonly TestGame m_Game = new TestGame();

    public void Dispose()
    {
        m_Game.Dispose();
    }

    /// <summary>
    /// Returns the live server account, so reads that compare against it take the world lock.
    /// </summary>
    Account Server()
    {
        return m_Game.m_Server.m_World.f_GetAccount("alice");
    }

    static void OpenFirstHero()
    {
        Run("click SettingPanelMain/m_MainPage/Btn_Hero");
        Call("HeroManager f_Callback SettingPanelMain/HeroList/m_HeroManager/0:HeroItemInfo");
    }

    // 点背包里 GoodsSC Id 为 iGoodsId 的那一格
    static void Pick(int iGoodsId)
    {
        ItemManager tItems = SettingPanelMain.instance.m_ItemMain.m_ItemManager;
        // The cell name is the position of the goods in GoodsPoolDTList, found by matching its
        // m_iId.
        Run("click " + ITEMS + tItems.GoodsPoolDTList.FindIndex(p => p.m_iId == iGoodsId));
    }

    [Fact]
    public void AHeroWearsTheChosenEquipmentOnceItsDetailsClose()
    {
        m_Game.LogIn();
        MonsterPoolDT tHero = StaticValue.m_HeroPool.f_GetAll()[0];
        // Key of the bag entry for goods 2001, which becomes the equipment key on the hero.
        int iKey = StaticValue.m_GoodsPool.f_Get(2001).m_iKeyId;
        OpenFirstHero();

        Call("InfomationPanel f_OpenEquipPanel");
        Pick(2001);
        Call("ItemPanel f_SelectItemEquip");
        // The equipment is only sent to the server when the details close, so the wait follows the
        // close.
        Call("InfomationPanel f_CloseInfomation");
        StepUntil(() => !SettingPanelMain.instance.m_ShowResultInfo.gameObject.activeSelf);

        Assert.Equal(iKey, tHero.m_HeroExtendDataDT.m_iEquipmentKeyId);
        Assert.Equal(2001, tHero.m_HeroExtendDataDT.m_EquipmentGoodDT.Id);
        // The bag entry's set flag holds the id of the hero wearing it.
        Assert.Equal(tHero.m_iId, StaticValue.m_GoodsPool.f_GetGoodPoolDT(iKey).m_iIsSet);
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            // On the server the npc points at the item, and the item's m_used holds the npc id.
            Assert.Equal(iKey, Server().m_aNpc.Find(p => p.m_id == tHero.m_iId).m_equip_id);
            Assert.Equal(tHero.m_iId, Server().m_aItem.Find(p => p.m_id == iKey).m_used);
        }
    }

    [Fact]
    public void AHeroLearnsTheSkillOfABookInAnEmptySlot()
    {
        m_Game.LogIn();
        MonsterPoolDT tHero = StaticValue.m_HeroPool.f_GetAll()[0];
        OpenFirstHero();

        // Skill cell 3 is the third skill slot, which is index 2 in MagicIdList.
        Run("click SettingPanelMain/infoPanel/m_InfomationPanelView/Skill/3");
        Pick(6001);
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        // The success text marks the server's reply.
        StepUntil(() => SettingPanelMain.instance.m_ShowResultInfo.m_Label.text == "学习技能成功！");

        Assert.Equal(1003, SettingPanelMain.instance.infoPanel.MagicIdList[2]);
        // The only skill book of goods 6001 is used up on both sides.
        Assert.Equal(0, StaticValue.m_GoodsPool.f_GetHaveNum(6001));
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            Assert.Equal(1003, Server().m_aNpc.Find(p => p.m_id == tHero.m_iId).m_Skill_3);
            Assert.DoesNotContain(Server().m_aItem, p => p.m_template_id == 6001);
        }
    }

    // 学会的技能在英雄池的英雄上: 关了详情再打开还在
    [Fact]
    public void ALearnedSkillStaysAfterTheDetailsCloseAndOpenAgain()
    {
        m_Game.LogIn();
        OpenFirstHero();
        Run("click SettingPanelMain/infoPanel/m_InfomationPanelView/Skill/3");
        Pick(6001);
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        StepUntil(() => SettingPanelMain.instance.m_ShowResultInfo.m_Label.text == "学习技能成功！");
        // Closing the result panel and the details drops the panel state, so reopening reads the
        // skill from the hero pool.
        Call("ShowResultInfo f_Close");
        Call("InfomationPanel f_CloseInfomation");

        OpenFirstHero();
        Assert.Equal(1003, SettingPanelMain.instance.infoPanel.MagicIdList[2]);
    }

    // 四个同属性同等级的英雄: 详情里按 "下一个" 四次, 每个英雄各到一次, 回到第一个
    [Fact]
    public void NextHeroReachesEachOfFourEqualHeroesOnce()
    {
        m_Game.LogIn(tChange: a =>
        {
            // The added heroes copy the first hero (type 2) with ids id+1000, id+2000 and id+3000,
            // so all four are equal apart from id.
            sNpc tHero = a.m_aNpc.Find(p => p.m_type == 2);
            for (int i = 1; i <= 3; i++)
                a.m_aNpc.Add(tHero with { m_id = tHero.m_id + 1000 * i });
        });
        OpenFirstHero();
        int iFirst = SettingPanelMain.instance.infoPanel.MonsterPoolDT.m_iId;
        HashSet<int> aSeen = new HashSet<int>();
        // Four presses must visit four different heroes and end where they started.
        for (int i = 0; i < 4; i++)
        {
            Call("InfomationPanel f_NextHeroInfo");
            aSeen.Add(SettingPanelMain.instance.infoPanel.MonsterPoolDT.m_iId);
        }

        Assert.Equal(4, aSeen.Count);
        Assert.Equal(iFirst, SettingPanelMain.instance.infoPanel.MonsterPoolDT.m_iId);
    }

    // 服务器记下每次改动的队伍和关闭出战界面时选的队伍 (下次登陆的数据)
    [Fact]
    public void TheServerKeepsTheChangedTeamsAndTheTeamChosenOnClosing()
    {
        m_Game.LogIn();
        int iHeroId = StaticValue.m_HeroPool.f_GetAll()[0].m_iId;
        Run("click SettingPanelMain/m_MainPage/Btn_Chuzhan");
        // Emptying slot 0 of team 1 is a change the server must record.
        Call("BattlePanel RemoveMonsterFromBattle 0");
        Call("BattlePanel f_ClickRightArrow");        // 第 1 队往右是第 5 队
        // Team 5's first hero slot gets the first hero.
        Run("click SettingPanelMain/m_ChuzhanMain/m_BattlePanel/m_BattlePanelView/Hero1");
        Call("HeroManager f_Callback SettingPanelMain/HeroList/m_HeroManager/0:HeroItemInfo");
        // Leaving the battle panel makes the server store the chosen team, and the wait is on that
        // value.
        Run("click SettingPanelMain/m_MainPage/Btn_World");
        StepUntil(() => { lock (m_Game.m_Server.m_World.m_Lock) return Server().m_iFormationId == 5; });

        Assert.Equal(5, StaticValue.m_PlayerDT.m_iBattleTeamId);
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            // Formation index is team id minus 1: team 1 lost its monster but kept a hero, and
            // team 5 (index 4) got the chosen hero.
            Assert.Equal(0, Server().m_aFormation[0].m_npc_list1);
            Assert.NotEqual(0, Server().m_aFormation[0].m_hero_list1);
            Assert.Equal(iHeroId, Server().m_aFormation[4].m_hero_list1);
        }
    }

    // 两个英雄: 第 2 位放另一个英雄, 再点第 1 位已出战的英雄把它移出 (后面的上移), 然后它进第 3 位
    [Fact]
    public void AHeroGoesIntoTheThirdSlotAndReselectingTheFirstTakesItOut()
    {
        m_Game.LogIn(tChange: a =>
        {
            sNpc tHero = a.m_aNpc.Find(p => p.m_type == 2);
            // The copy's id is 1000 higher.
            a.m_aNpc.Add(tHero with { m_id = tHero.m_id + 1000 });     // 同等级按 Id 倒序: 列表第 0 个
        });
        MonsterPoolDT tFirst = StaticValue.m_HeroPool.f_GetAll()[0];
        int iOther = tFirst.m_iId + 1000;
        const string VIEW = "SettingPanelMain/m_ChuzhanMain/m_BattlePanel/m_BattlePanelView/";
        Run("click SettingPanelMain/m_MainPage/Btn_Chuzhan");
        // Emptying slot 0 first makes sure the first hero is only placed by the clicks below.
        Call("BattlePanel RemoveMonsterFromBattle 0");
        Run("click " + VIEW + "Hero2");
        // List entry 0 (the copy) goes into hero slot 2.
        Call("HeroManager f_Callback SettingPanelMain/HeroList/m_HeroManager/0:HeroItemInfo");
        Run("click " + VIEW + "Hero1");
        // List entry 1 (the first hero) goes into hero slot 1.
        Call("HeroManager f_Callback SettingPanelMain/HeroList/m_HeroManager/1:HeroItemInfo");
        Run("click " + VIEW + "Hero3");
        // Picking the first hero again, now for slot 3, takes it out of slot 1; slot 2's hero
        // moves up to slot 1 and the first hero ends in slot 3.
        Call("HeroManager f_Callback SettingPanelMain/HeroList/m_HeroManager/1:HeroItemInfo");
        Steps(30);

        BattleTeamDT tTeam = StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId);
        Assert.Equal(iOther, tTeam.m_MonsterPoolDT1?.m_iId);
        Assert.Null(tTeam.m_MonsterPoolDT2);
        Assert.Equal(tFirst.m_iId, tTeam.m_MonsterPoolDT3?.m_iId);
        // Both heroes share one template, so the team's health label shows twice that template's
        // HP.
        Assert.Equal((2 * tFirst.m_GameNpcDT.HP).ToString(), Text(VIEW + "m_HealthLabel"));
        // The server's formation is updated in step with the client.
        StepUntil(() => { lock (m_Game.m_Server.m_World.m_Lock) return Server().m_aFormation[0].m_hero_list3 == tFirst.m_iId; });
        lock (m_Game.m_Server.m_World.m_Lock)
            Assert.Equal(iOther, Server().m_aFormation[0].m_hero_list1);
    }

    // 背包的消耗品页只列消耗品; 用掉一个钱袋 (GoodsSC UseEffect "1;500") 得 500 金币
    [Fact]
    public void UsingAMoneyBagFromTheConsumablesTabGivesItsGold()
    {
        m_Game.LogIn();
        int iMoney = StaticValue.m_PlayerDT.m_iMoneyGame;
        Call("UIOpenAppoinUI f_Go2Bag");
        Call("ItemMain f_UseGoods SettingPanelMain/m_ItemMain/m_UIEventTrigger");
        // The consumables tab lists only goods of type 4 or 6.
        Assert.All(SettingPanelMain.instance.m_ItemMain.m_ItemManager.GoodsPoolDTList, p => Assert.Contains(p.m_GoodDT.iType, new[] { 4, 6 }));

        Pick(1201);
        Call("ItemPanel f_UseGoods");
        // The money bag adds 500 gold, and the wait is on the client's total.
        StepUntil(() => StaticValue.m_PlayerDT.m_iMoneyGame == iMoney + 500);

        // One money bag remains, on both sides.
        Assert.Equal(1, StaticValue.m_GoodsPool.f_GetHaveNum(1201));
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            Assert.Equal(iMoney + 500, Server().m_iMoney);
            Assert.Equal(1, Server().m_aItem.Find(p => p.m_template_id == 1201).m_num);
        }
    }

    [Fact]
    public void SellingAStackGivesItsSellPriceForEachItem()
    {
        m_Game.LogIn();
        int iMoney = StaticValue.m_PlayerDT.m_iMoneyGame;
        Call("UIOpenAppoinUI f_Go2Bag");
        Call("ItemMain f_AllMode SettingPanelMain/m_ItemMain/m_UIEventTrigger");

        // Two stones at 10 each give 20 gold.
        Pick(1050);     // 进阶石 2 个, 售价 "1;10"
        Call("ItemPanel f_SellGoods");
        Run("click SettingPanelMain/m_ConfirmClass/m_BtnConfirm");
        // The wait is on the bag panel's coin label, which shows the new total.
        StepUntil(() => SettingPanelMain.instance.m_ItemMain.m_ItemPanel.m_CoinLabel.text == (iMoney + 20).ToString());

        Assert.Equal(0, StaticValue.m_GoodsPool.f_GetHaveNum(1050));
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            Assert.Equal(iMoney + 20, Server().m_iMoney);
            // Selling the whole stack removes the item from the server.
            Assert.DoesNotContain(Server().m_aItem, p => p.m_template_id == 1050);
        }
    }

    const string RECIPES = "SettingPanelMain/m_SynthesisMain/m_SynthesisPanel";

    // 合成页: 材料类的第一个配方 (SyntheticSC 1: 10 个经验石和 100 金币合成 1 个进阶石)
    static void OpenFirstRecipe()
    {
        // Opens the synthesis panel and its materials list.
        Call("SynthesisMain f_Open");
        Call("SynthesisPanel f_GetCailiao " + RECIPES);
        Run("click " + RECIPES + "/1#1");       // 配方格以 "配方Id#数量" 命名
    }

    [Fact]
    public void SynthesisTakesTheRecipesMaterialsAndGoldAndGivesItsProduct()
    {
        m_Game.LogIn();
        // Starting gold and experience stones are read after login.
        int iMoney = StaticValue.m_PlayerDT.m_iMoneyGame, iStones = StaticValue.m_GoodsPool.f_GetHaveNum(1049);
        OpenFirstRecipe();
        Assert.Equal("进阶石", SettingPanelMain.instance.m_SynthesisMain.m_SynthesisDetail.m_NameLabel.text);

        Call("SynthesisDetail f_Synthetic");
        StepUntil(() => !SettingPanelMain.instance.m_ShowResultInfo.gameObject.activeSelf);

        // 2 stones plus the 1 made gives 3, for 10 experience stones and 100 gold.
        Assert.Equal(3, StaticValue.m_GoodsPool.f_GetHaveNum(1050));
        Assert.Equal(iStones - 10, StaticValue.m_GoodsPool.f_GetHaveNum(1049));
        Assert.Equal(iMoney - 100, StaticValue.m_PlayerDT.m_iMoneyGame);
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            Assert.Equal(3, Server().m_aItem.Find(p => p.m_template_id == 1050).m_num);
            Assert.Equal(iMoney - 100, Server().m_iMoney);
        }
    }

    // 金币不够: 客户端先拦下; 材料不够 (SyntheticSC 2 要 5 个进阶石): 服务器拒绝, 什么也不扣
    [Fact]
    public void SynthesisWithoutTheGoldOrTheMaterialsIsRefused()
    {
        // 50 gold is less than the 100 the first recipe needs.
        m_Game.LogIn(tChange: a => a.m_iMoney = 50);
        OpenFirstRecipe();
        Call("SynthesisDetail f_Synthetic");
        // The client's refusal shows at once, with no server round trip.
        Assert.Equal("金币不足", SettingPanelMain.instance.m_ShowResultInfo.m_Label.text);

        // Closes the first recipe and moves to the equipment list, where recipe 2 waits.
        Call("SynthesisMain f_CloseCompDetail " + RECIPES);
        Call("SynthesisPanel f_GetEquip " + RECIPES);
        Run("click " + RECIPES + "/2#1");
        Call("SynthesisDetail f_Synthetic");
        // Recipe 2 goes to the server, which sends back the failure text.
        StepUntil(() => SettingPanelMain.instance.m_ShowResultInfo.m_Label.text == "合成失败!");

        // Both evolution stones are still there, and the server's diamonds stay at 100.
        Assert.Equal(2, StaticValue.m_GoodsPool.f_GetHaveNum(1050));
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            Assert.Equal(2, Server().m_aItem.Find(p => p.m_template_id == 1050).m_num);
            Assert.Equal(100, Server().m_iDiamond);
        }
    }

    // 魔王之剑每堆 1 个 (GoodsSC PileQuantity): 合成的第二把剑另成一堆
    [Fact]
    public void ASecondSwordIsASecondStack()
    {
        m_Game.LogIn(tChange: a =>
        {
            int i = a.m_aItem.FindIndex(p => p.m_template_id == 1050);
            // Five stones are enough for recipe 2.
            a.m_aItem[i] = a.m_aItem[i] with { m_num = 5 };
        });
        Call("SynthesisMain f_Open");
        Call("SynthesisPanel f_GetEquip " + RECIPES);
        Run("click " + RECIPES + "/2#1");
        Call("SynthesisDetail f_Synthetic");
        // A second sword adds a second stack instead of raising the first.
        StepUntil(() => StaticValue.m_GoodsPool.f_GetList(2001).Count == 2);

        // Every sword stack holds one, and the server has two records of 2001 with m_num 1 each.
        Assert.All(StaticValue.m_GoodsPool.f_GetList(2001), p => Assert.Equal(1, p.m_iHaveNum));
        lock (m_Game.m_Server.m_World.m_Lock)
            Assert.Equal(new[] { 1, 1 }, Server().m_aItem.FindAll(p => p.m_template_id == 2001).ConvertAll(p => p.m_num));
    }

    // 登陆时英雄已穿着剑; 拖下装备, 关闭详情: 服务器上的英雄和剑都空出来
    [Fact]
    public void AnEquipmentDraggedOffIsFreedOnTheServer()
    {
        m_Game.LogIn(tChange: a =>
        {
            // The sword's item and the hero's npc point at each other before login, so the hero
            // starts equipped.
            int i = a.m_aItem.FindIndex(p => p.m_template_id == 2001), j = a.m_aNpc.FindIndex(p => p.m_type == 2);
            a.m_aItem[i] = a.m_aItem[i] with { m_used = a.m_aNpc[j].m_id };
            a.m_aNpc[j] = a.m_aNpc[j] with { m_equip_id = a.m_aItem[i].m_id };
        });
        MonsterPoolDT tHero = StaticValue.m_HeroPool.f_GetAll()[0];
        // The client reads the worn sword from the login data.
        Assert.Equal(2001, tHero.m_HeroExtendDataDT.m_iEquipmentId);
        OpenFirstHero();

        Call("InfomationPanel f_DragToRemove");
        Call("InfomationPanel f_CloseInfomation");
        // The unequip reaches the server only when the details close.
        StepUntil(() => !SettingPanelMain.instance.m_ShowResultInfo.gameObject.activeSelf);

        Assert.Equal(0, tHero.m_HeroExtendDataDT.m_iEquipmentKeyId);
        // The bag entry for the sword no longer records a wearer.
        Assert.Equal(0, StaticValue.m_GoodsPool.f_Get(2001).m_iIsSet);
        lock (m_Game.m_Server.m_World.m_Lock)
        {
            // Both server links are cleared to 0.
            Assert.Equal(0, Server().m_aNpc.Find(p => p.m_id == tHero.m_iId).m_equip_id);
            Assert.Equal(0, Server().m_aItem.Find(p => p.m_template_id == 2001).m_used);
        }
    }
}
