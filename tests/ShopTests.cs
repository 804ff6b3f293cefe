using System;
using System.Collections.Generic;
using System.Linq;
using StandInServer;
using UnityEngine;
using Xunit;
using static TestGame;

// 商店与经济: 经登陆界面登陆替身服务器, 像控制台一样调用面板的按钮方法; 新帐号有 1000 金币, 100 钻石, 30 体力, 背包 50 格
public class ShopTests : IDisposable
{
    const string APPOIN = "SettingPanelMain/m_UIOpenAppoinUI";
    /// <summary>
    /// Rows are named Id#BuyNum, as the honour test builds them, so "2#1" is row 2 with buy number
    /// 1.
    /// </summary>
    const string SHOP = "SettingPanelMain/shopMain/m_ShopPanel/m_UIScrollView/";
    const string SIGN = "SettingPanelMain/m_QiandaoPanel/m_QiandaoUIPanel/";
    /// <summary>
    /// A complete console command, passed to Run as is.
    /// </summary>
    const string CONFIRM = "click SettingPanelMain/m_ConfirmClass/m_BtnConfirm";
    readonly TestGame m_Game = new TestGame();

    public void Dispose()
    {
        m_Game.Dispose();
    }

    Account Server()
    {
        return m_Game.m_Server.m_World.f_GetAccount("alice");
    }

    // 登陆后服务器上的帐号变了 (在别处花的, 客户端不知道)
    void Change(Action<Account> tChange)
    {
        // Holds the world's lock while editing, so it excludes any other code locking the same
        // m_Lock.
        lock (m_Game.m_Server.m_World.m_Lock)
            tChange(Server());
    }

    static string ResultInfo()
    {
        return Text("SettingPanelMain/m_ShowResultInfo/m_Label");
    }

    // 飘字提示 (m_ShowTextAnim 的复制) 中有这一句
    static bool Floating(string strText)
    {
        // Looks at every ShowTextAnim under the panel, including the copies made for each floating
        // text.
        return SettingPanelMain.instance.GetComponentsInChildren<ShowTextAnim>().Any(p => p.m_ShowLabel.text == strText);
    }

    static PlayerDT Player => StaticValue.m_PlayerDT;

    [Fact]
    public void ExpandingTheBagBuysTenSlotsForDiamonds()
    {
        m_Game.LogIn();
        Call("UIOpenAppoinUI f_Go2Bag");
        Call("ItemPanel f_BuyBagLimit");
        Assert.Equal("是否花费 [00FF00]10[-] 钻石扩展10个背包格?", Text("SettingPanelMain/m_ConfirmClass/m_Label"));
        Run(CONFIRM);
        StepUntil(() => Floating("背包扩展成功!"));

        // 50 slots + 10 = 60, and 100 - 10 = 90 diamonds.
        Assert.Equal(60, Player.m_iItemBagLimit);
        Assert.Equal(90, Player.m_iMoneyDiamond);
        Assert.EndsWith("/ 60", Text("SettingPanelMain/m_ItemMain/m_ItemPanel/itemBagLimit"));
        // The server also counts one expansion.
        Assert.Equal((60, 90, 1), (Server().m_iItemBagLimit, Server().m_iDiamond, Server().m_iBagExpandTimes));
    }

    [Fact]
    public void TheItemShopSellsAtTheServersDiscount()
    {
        m_Game.LogIn();
        Call("ShopMain f_Open");
        StepUntil(() => GameObject.Find(SHOP + "2#1") != null);
        // 8折 is 80% of the list price; 40 is what is paid.
        Assert.Equal("8折", Text(SHOP + "2#1/sSaleOffLabel"));
        Assert.Equal("40", Text(SHOP + "2#1/sAfterPrice"));

        Run("click " + SHOP + "2#1");
        Run(CONFIRM);
        StepUntil(() => Floating("购买1个抽奖券成功！"));

        Assert.Equal(1, StaticValue.m_GoodsPool.f_GetHaveNum(5111));
        // 1000 - 40 = 960 on both client and server.
        Assert.Equal(960, Player.m_iMoneyGame);
        Assert.Equal(960, Server().m_iMoney);
        Assert.Equal(1, Server().m_aItem.Find(p => p.m_template_id == 5111).m_num);
    }

    // 荣誉兑换 (先等道具商店列出): 列出服务器为帐号随机的 ShopSC 行
    void OpenHonourExchange()
    {
        Call("ShopMain f_Open");
        StepUntil(() => GameObject.Find(SHOP + "2#1") != null);
        Call("ShopMain f_OpenHonorExchange");
        // Done when the client holds HONOR_NUM exchange rows and item-shop row 2#1 has left the
        // view.
        StepUntil(() => glo_Main.GetInstance().m_SC_Pool.m_ShopSC.m_aData9.Count == GameWorld.HONOR_NUM && GameObject.Find(SHOP + "2#1") == null);
    }

    // 功勋买列出的一行; 刷新花 5 钻石换一批 (都是 ShopSC 中 BuyType 9 的行)
    [Fact]
    public void TheHonourExchangeSellsForExploitAndARefreshCostsFiveDiamonds()
    {
        // Starts with 25 exploit; the checks expect 25 minus the row's price afterwards.
        m_Game.LogIn(tChange: a => a.m_iExploit = 25);
        OpenHonourExchange();
        ShopDT tShop = glo_Main.GetInstance().m_SC_Pool.m_ShopSC.m_aData9[0];
        // The first listed row matches the server's random pick for the account.
        Assert.Equal(Server().m_aHonorShop[0], tShop.Id);
        int iHave = StaticValue.m_GoodsPool.f_GetHaveNum(tShop.ItemId);

        Run("click " + SHOP + tShop.Id + "#" + tShop.BuyNum);
        Run(CONFIRM);
        StepUntil(() => Floating("购买" + tShop.BuyNum + "个" + tShop.m_GoodDT.ItemName + "成功！"));
        Assert.Equal(iHave + tShop.BuyNum, StaticValue.m_GoodsPool.f_GetHaveNum(tShop.ItemId));
        Assert.Equal((25 - tShop.BuyPrice).ToString(), Text("SettingPanelMain/shopMain/Honor/Label"));
        Assert.Equal(25 - tShop.BuyPrice, Server().m_iExploit);

        Call("ShopPanel f_BtnRefreshShop");
        Run(CONFIRM);
        // Waits until the first entry of the new list is no longer the bought row.
        StepUntil(() => glo_Main.GetInstance().m_SC_Pool.m_ShopSC.m_aData9.Count > 0 && glo_Main.GetInstance().m_SC_Pool.m_ShopSC.m_aData9[0] != tShop);
        // The refresh cost 5: 100 - 5 = 95.
        Assert.Equal(95, Player.m_iMoneyDiamond);
        Assert.Equal(Server().m_aHonorShop, glo_Main.GetInstance().m_SC_Pool.m_ShopSC.m_aData9.ConvertAll(p => p.Id));
        Assert.All(Server().m_aHonorShop, i => Assert.Equal(9, glo_Main.GetInstance().m_SC_Pool.m_ShopSC.f_Get(i).BuyType));
    }

    // 祈祷两次: 每次 +100 体力, 第三次的价格涨到 10 钻石
    [Fact]
    public void PrayingBuysEnergyAndThePriceGrowsWithTheTimes()
    {
        m_Game.LogIn();
        Call("UIOpenAppoinUI f_Go2Qidao");
        string strView = APPOIN + "/m_HuolihuPanel/m_Huolihu/m_Grp/";
        Assert.Equal("今日可祈祷次数:3/3", Text(strView + "m_CountLabel"));
        Call("HuolihuPanel f_Qidao");
        StepUntil(() => Text(strView + "m_CountLabel") == "今日可祈祷次数:2/3");
        Call("HuolihuPanel f_Qidao");
        StepUntil(() => Text(strView + "m_CountLabel") == "今日可祈祷次数:1/3");

        Assert.Equal("10", Text(strView + "m_NeedDiamondLabel"));
        // 30 + 100 + 100 = 230 energy. The two prayers cost 10 diamonds in all, so 100 - 10 = 90.
        Assert.Equal(230, Player.m_iEnergy);
        Assert.Equal(90, Player.m_iMoneyDiamond);
        Assert.Equal((230, 90, 2), (Server().m_iEnergy, Server().m_iDiamond, Server().m_iEnergyTimes));
    }

    [Fact]
    public void AlchemyTurnsDiamondsIntoGold()
    {
        m_Game.LogIn();
        Call("UIOpenAppoinUI f_Go2Lianjin");
        string strView = APPOIN + "/m_LianjinPanel/m_LianjinView/m_Grp/";
        Assert.Equal("1000", Text(strView + "m_AddCoinLabel"));
        Call("LianjinPanel f_Lianjin");
        StepUntil(() => Floating("金币 + 1000"));

        Assert.Equal("今日可炼金次数:2/3", Text(strView + "m_CountLabel"));
        // 1000 + 1000 = 2000 gold for 5 diamonds (100 - 5 = 95), and the server counts 1 use.
        Assert.Equal(2000, Player.m_iMoneyGame);
        Assert.Equal(95, Player.m_iMoneyDiamond);
        Assert.Equal((2000, 95, 1), (Server().m_iMoney, Server().m_iDiamond, Server().m_iGoldTimes));
    }

    // VipLvSC 的每日上限 (VIP 1: 扩充背包 4 次, 炼金 5 次): 到了客户端拦下; 在别处用完的次数由服务器拒绝
    [Fact]
    public void TheVipLevelCapsTheDailyPurchases()
    {
        // Four expansions already reach the VIP 1 cap of 4. Three alchemy uses leave 5 - 3 = 2.
        m_Game.LogIn(tChange: a => { a.m_iVipLv = 1; a.m_iBagExpandTimes = 4; a.m_iGoldTimes = 3; });
        Call("UIOpenAppoinUI f_Go2Bag");
        Call("ItemPanel f_BuyBagLimit");
        Assert.Equal("背包扩展次数已达当前VIP等级上限!", ResultInfo());

        Call("UIOpenAppoinUI f_Go2Lianjin");
        Assert.Equal("今日可炼金次数:2/5", Text(APPOIN + "/m_LianjinPanel/m_LianjinView/m_Grp/m_CountLabel"));
        Call("LianjinPanel f_Lianjin");
        StepUntil(() => Text(APPOIN + "/m_LianjinPanel/m_LianjinView/m_Grp/m_CountLabel") == "今日可炼金次数:1/5");

        // The server now counts 5 uses while the client still shows 1 left, so the request goes
        // through and the server refuses it.
        Change(a => a.m_iGoldTimes = 5);
        Call("LianjinPanel f_Lianjin");
        StepUntil(() => ResultInfo() == LanguageManager.GetKey("OR_Error_NotEnoughGoldNum"));
        // Only the one allowed alchemy changed the server: 95 diamonds, 2000 gold.
        Assert.Equal((95, 2000), (Server().m_iDiamond, Server().m_iMoney));
    }

    // 钻石或功勋不够: 客户端先拦下 (钻石: 前往充值); 客户端不查的刷新由服务器拒绝, 列表不变
    [Fact]
    public void TooFewDiamondsOrTooLittleExploitAreRefused()
    {
        // 4 diamonds fall short of a prayer, and 5 exploit falls short of the honour row.
        m_Game.LogIn(tChange: a => { a.m_iDiamond = 4; a.m_iExploit = 5; });
        Call("UIOpenAppoinUI f_Go2Qidao");
        Call("HuolihuPanel f_Qidao");
        Assert.Equal("钻石不足!", ResultInfo());
        // Confirming the diamond shortage opens the pay panel.
        Call("ShowResultInfo SureBtnClick");
        Assert.True(GameObject.Find(APPOIN + "/m_PayPanel").activeSelf);

        OpenHonourExchange();
        ShopDT tShop = glo_Main.GetInstance().m_SC_Pool.m_ShopSC.m_aData9[0];
        Run("click " + SHOP + tShop.Id + "#" + tShop.BuyNum);
        Run(CONFIRM);
        Assert.Equal("功勋总值不足!", ResultInfo());

        // Copy of the server list, compared after the refused refresh.
        int[] aList = Server().m_aHonorShop.ToArray();
        Call("ShopPanel f_BtnRefreshShop");
        Run(CONFIRM);
        StepUntil(() => glo_Main.GetInstance().m_SC_Pool.m_ShopSC.m_aData9.Count > 0 && glo_Main.GetInstance().m_SC_Pool.m_ShopSC.m_aData9[0] != tShop);
        Assert.Equal(aList, Server().m_aHonorShop);
        // 4 diamonds are below the 5 a refresh costs: the server refuses, and its list and both
        // diamond counts stay as they were.
        Assert.Equal((4, 4), (Server().m_iDiamond, Player.m_iMoneyDiamond));
    }

    // 未付款的充值不给钻石; 测试标记付了款 (计费的替身) 的那一项给钻石和 VIP 经验, 记入充值记录
    [Fact]
    public void OnlyAPaymentTheBillingMarkedPaidGivesDiamondsAndIsRecorded()
    {
        m_Game.LogIn();
        Call("PayPanel f_OpenPanel");
        string strOffer = APPOIN + "/m_PayPanel/m_RechargeDiamond/m_ItemList/Pay(Clone)";
        StepUntil(() => GameObject.Find(strOffer) != null);
        Assert.Equal("60钻石", Text(strOffer + "/m_Title"));
        Run("click " + strOffer);
        // The unpaid attempt ends when the result box closes, with server diamonds still 100.
        StepUntil(() => GameObject.Find("SettingPanelMain/m_ShowResultInfo") == null);
        Assert.Equal(100, Server().m_iDiamond);

        m_Game.m_Server.f_MarkPaid("alice", 1);
        Run("click " + strOffer);
        StepUntil(() => glo_Main.GetInstance().m_SC_Pool.m_PaySC.m_aData[0].PayedNum == 1);

        // 100 + 60 = 160 diamonds, and 6 VIP exp of the 60 shown.
        Assert.Equal(160, Player.m_iMoneyDiamond);
        Assert.Equal("6/60", Text(APPOIN + "/m_PayPanel/m_VipLvRatio"));
        Assert.Equal((160, 6, 1), (Server().m_iDiamond, Server().m_iVipExp, Server().m_aPayNum[1]));
    }

    [Fact]
    public void ThePayPanelShowsTheVipLevelAndPagesThroughTheLevels()
    {
        m_Game.LogIn(tChange: a => { a.m_iVipLv = 1; a.m_iVipExp = 70; });
        Call("PayPanel f_OpenPanel");
        Assert.Equal("VIP 1", Text(APPOIN + "/m_PayPanel/m_VipLv"));
        // VIP 1 with 70 exp toward 300.
        Assert.Equal("70/300", Text(APPOIN + "/m_PayPanel/m_VipLvRatio"));

        Call("PayPanel OpenVipInfo");
        string strVip = APPOIN + "/m_PayPanel/m_VIPLvInfoView/";
        Assert.Equal("VIP 1等级特权", Text(strVip + "m_Title"));
        // The first page has no left button. Paging right reaches VIP 2, whose page has no right
        // button.
        Assert.Null(GameObject.Find(strVip + "Left"));
        Call("VIPLvInfoView RightBtnClick");
        Assert.Equal("VIP 2等级特权", Text(strVip + "m_Title"));
        Assert.Equal(glo_Main.GetInstance().m_SC_Pool.m_VipLvSC.f_Get(2).Describe, Text(strVip + "m_Describe"));
        Assert.Null(GameObject.Find(strVip + "Right"));
        Assert.Equal("查看VIP 1", Text(strVip + "Left/Label"));
    }

    // 50 钻石抽一次: 奖品是 DropOutSC 3 奖池的一项 (英雄卡成为英雄), 客户端的物品和英雄与服务器一致
    [Fact]
    public void ALotteryDrawForDiamondsGivesOnePrizeOfThePool()
    {
        m_Game.LogIn();
        // Hero and item counts before the draw, used to find what it added.
        int iHeroes = Server().m_aNpc.Count;
        Dictionary<int, int> aBefore = Server().m_aItem.ToDictionary(p => p.m_template_id, p => p.m_num);
        Run("click SettingPanelMain/m_MainPage/Btn_Choujiang");
        Call("ChoujiangMain Lottery");
        StepUntil(() => GameObject.Find("SettingPanelMain/m_ShowResultInfo") == null);     // 等待框关了: 结果到了

        // A new hero gives the fixed entry "3;4101;1". Otherwise the prize is the single item
        // whose count changed, written as 3;id;gain, e.g. 1049 going from 50 to 55 gives
        // "3;1049;5".
        string strPrize = Server().m_aNpc.Count > iHeroes ? "3;4101;1" : Server().m_aItem.Where(p => aBefore.GetValueOrDefault(p.m_template_id) != p.m_num)
            .Select(p => "3;" + p.m_template_id + ";" + (p.m_num - aBefore.GetValueOrDefault(p.m_template_id))).Single();
        ScTable tDrop = m_Game.m_Server.m_World.m_Sc["DropOutSC"];
        // The prize must be one of the '#'-separated entries in DropItem of the lottery drop row.
        Assert.Contains(strPrize, tDrop.f_Str(tDrop.f_Get(GameWorld.LOTTERY_DROP), "DropItem").Split('#'));
        // One draw costs 50: 100 - 50 = 50.
        Assert.Equal(50, Server().m_iDiamond);
        // Client heroes equal the server npcs of type 2.
        Assert.Equal(Server().m_aNpc.Count(p => p.m_type == 2), StaticValue.m_HeroPool.f_GetAll().Count);
        Assert.All(Server().m_aItem, p => Assert.Equal(p.m_num, StaticValue.m_GoodsPool.f_GetHaveNum(p.m_template_id)));
    }

    // 抽到英雄卡: 新英雄的提示框出来, 点确定后结果页才给出确定按钮
    [Fact]
    public void ALotteryHeroIsShownAsANewHeroBeforeTheResultEnds()
    {
        m_Game.LogIn(tChange: a => a.m_iDiamond = 5000);
        Run("click SettingPanelMain/m_MainPage/Btn_Choujiang");
        string strShow = APPOIN + "/m_ChoujiangMain/m_ChoujiangResultShow";
        // Draws until one shows the new-hero box instead of the result's OK. 5000 diamonds allow
        // up to 100 draws of 50.
        while (true)
        {
            Call("ChoujiangMain Lottery");
            StepUntil(() => GameObject.Find(strShow + "/m_BtnOK") != null || GameObject.Find("SettingPanelMain/m_ShowResultInfo/m_BtnOK") != null);
            if (GameObject.Find(strShow + "/m_BtnOK") == null)
                break;
            Call("ChoujiangResultShow f_CloseThis");
        }
        // The result's OK button is held back until the new-hero box is confirmed.
        Assert.Equal("获得新英雄: 魔王", ResultInfo());
        Assert.Null(GameObject.Find(strShow + "/m_BtnOK"));
        Call("ShowResultInfo SureBtnClick");
        StepUntil(() => GameObject.Find(strShow + "/m_BtnOK") != null);
    }

    [Fact]
    public void SigningInGivesTodaysRewardOnce()
    {
        m_Game.LogIn();
        Call("QiandaoPanel f_Open");
        // A new account has signed in 0 times this month.
        Assert.Equal("本月累计签到 [00FF00]0[-] 次", Text(SIGN + "Count"));
        Run("click " + SIGN + "1049");
        StepUntil(() => Text(SIGN + "Count") == "本月累计签到 [00FF00]1[-] 次");

        // The sign-in gives 5 of item 1049: 50 + 5 = 55.
        Assert.Equal(55, StaticValue.m_GoodsPool.f_GetHaveNum(1049));
        Assert.Equal("x5", Text("SettingPanelMain/m_ShowResultItemInfo/m_ObjsParentSV/m_GetItemIconPref(Clone)/Count_Label"));
        // Clicking the signed day again only shows the item's info.
        Run("click " + SIGN + "1049");
        Assert.Equal("经验石", Text("SettingPanelMain/m_ShowItemInfo/showNameLabel"));
        // The server moves the sign index to SIGNED + 1.
        Assert.Equal((55, GameWorld.SIGNED + 1), (Server().m_aItem.Find(p => p.m_template_id == 1049).m_num, Server().m_iSignIndex));
    }

    // 签到后同一帧就关了签到界面: 回复到达时奖励照样弹出
    [Fact]
    public void ClosingTheSignInPanelBeforeTheReplyStillShowsTheReward()
    {
        m_Game.LogIn();
        Call("QiandaoPanel f_Open");
        // The click is reported done, so the request was sent before the panel closes in the same
        // frame.
        Assert.Equal("clicked " + SIGN + "1049", Host.Command("click " + SIGN + "1049"));
        Call("QiandaoPanel f_Close");
        string strCount = "SettingPanelMain/m_ShowResultItemInfo/m_ObjsParentSV/m_GetItemIconPref(Clone)/Count_Label";
        // Waits until the reward count label exists.
        StepUntil(() => Text(strCount) != null);
        Assert.Equal("x5", Text(strCount));
    }

    // 新的一天登陆: 昨天签过的序号进到下一条, 购买次数清零; 今天已在别处签过时服务器拒绝
    [Fact]
    public void ANewDayMovesTheSignInOnAndASecondSignInTheSameDayIsRefused()
    {
        // Yesterday's day number, an index of SIGNED + 1 and 3 alchemy uses.
        m_Game.LogIn(tChange: a => { a.m_iDay--; a.m_iSignIndex = GameWorld.SIGNED + 1; a.m_iGoldTimes = 3; });
        // Login moved the index on and cleared the purchase counts: the client sees index 2 and 0
        // alchemy uses.
        Assert.Equal((2, 0), (Player.m_iSignIndex, Player.m_iGoldTimes));
        Call("QiandaoPanel f_Open");
        Assert.Equal("本月累计签到 [00FF00]1[-] 次", Text(SIGN + "Count"));

        // Adding SIGNED on the server marks today as already signed elsewhere, without the client
        // knowing.
        Change(a => a.m_iSignIndex += GameWorld.SIGNED);
        Run("click " + SIGN + "1101");
        StepUntil(() => Floating("签到失败"));
        // Item 1101 stays at 5 on both sides.
        Assert.Equal(5, StaticValue.m_GoodsPool.f_GetHaveNum(1101));
        Assert.Equal(5, Server().m_aItem.Find(p => p.m_template_id == 1101).m_num);
    }
}
