// 替身: 游戏服务器的商店与经济请求 (不是重写的服务器): 购买 (商店, 荣誉兑换, 买体力, 炼金, 扩充背包), 折扣, 抽奖, 签到, 充值记录.
// 每个回答由请求, 帐号的状态和 data/sc 的 ShopSC, GoodsSC, VipLvSC, DropOutSC, SignInSC 算出.
using System;
using System.Collections.Generic;
using System.Linq;
using ccU3DEngine;

namespace StandInServer
{
    public partial class GameWorld
    {
        public const int SHOP_ENERGY = 12;      // ShopSC: 买体力 (HuolihuPanel)
        public const int SHOP_GOLD = 13;        // 炼金 (LianjinPanel)
        public const int SHOP_BAG = 14;         // 扩充背包 (ItemPanel)
        public const int HONOR_NUM = 2;         // 荣誉兑换列出的行数
        public const int HONOR_REFRESH = 5;     // 刷新荣誉兑换的钻石 (ShopPanel 的提示)
        public const int LOTTERY_DROP = 3;      // 抽奖的 DropOutSC, DropItem 是奖池
        public const int SIGNED = 100000;       // 签到序号加它: 今天已签 (QiandaoPanel)

        // 新的一天 (登陆时): 购买次数清零, 荣誉兑换重新随机, 已签到的序号进到 SignInSC 的下一条
        void NewDay(Account a)
        {
            int iDay = f_Now() / 86400;
            if (a.m_iDay == iDay)
            {
                return;
            }
            a.m_iDay = iDay;
            a.m_iEnergyTimes = a.m_iGoldTimes = a.m_iBagExpandTimes = 0;
            a.m_aHonorShop.Clear();
            List<string[]> aSign = m_Sc["SignInSC"].m_aRows;
            int i = aSign.FindIndex(p => p[0] == (a.m_iSignIndex - SIGNED).ToString());
            if (i >= 0 && i + 1 < aSign.Count)
            {
                a.m_iSignIndex = int.Parse(aSign[i + 1][0]);
            }
        }

        // ShopSC 一行买到的量: BuyNum 个物品, 每个是 GoodsSC.UseEffect "属性;数值" 的数值 (体力药, 金币袋)
        int ShopEffect(int iShopId)
        {
            ScTable tShop = m_Sc["ShopSC"], tGoods = m_Sc["GoodsSC"];
            string[] aShop = tShop.f_Get(iShopId);
            return tShop.f_Int(aShop, "BuyNum") * ccMath.f_String2ArrayInt(tGoods.f_Str(tGoods.f_Get(tShop.f_Int(aShop, "ItemId")), "UseEffect"), ";")[1];
        }

        // 背包占的格子: 物品堆数, 不算经验石和装备着的 (同 GoodPool.f_GetAllGoodsNum)
        static int BagUsed(Account a)
        {
            return a.m_aItem.Count(p => p.m_template_id != GloData.glo_ExpItemId && p.m_used == 0);
        }

        // 扣 BuyType 的货币 (1 金币 2 钻石 9 功勋) 并推给客户端; 不够返回 false
        static bool Pay(Account a, int iBuyType, int iPrice, List<Packet> aPush)
        {
            ref int iHave = ref a.m_iMoney;
            eChangeRoleDataType tType = eChangeRoleDataType.eMoney;
            if (iBuyType == (int)eMoneyType.emt_Diamond)
            {
                iHave = ref a.m_iDiamond;
                tType = eChangeRoleDataType.eDiamond;
            }
            else if (iBuyType == (int)eMoneyType.emt_Score)
            {
                iHave = ref a.m_iExploit;
                tType = eChangeRoleDataType.eExploitNum;
            }
            else if (iBuyType != (int)eMoneyType.emt_Gold)
            {
                return false;
            }
            if (iHave < iPrice)
            {
                return false;
            }
            iHave -= iPrice;
            PushRole(aPush, tType, iHave);
            return true;
        }

        // CTG_BuyItem {ShopSC Id, 1, BuyType}: 行决定买什么. 买体力/炼金/扩充背包: 价格随今天的次数涨 (同 HuolihuView,
        // LianjinView, ItemPanel), 次数到 VipLvSC 的上限回 OR_Error_NotEnoughEnergyNum / NotEnoughGoldNum / BagExpandsLimite;
        // 其余行: BuyNum 个物品进背包, 价格打 Discount 折 (荣誉兑换的行要在帐号当前的列表里), 背包满回 OR_Error_BagLimite;
        // 钱不够回 OR_Error_Money; 回 OT_BuyItem
        [Request(SocketCommand.CTG_BuyItem)]
        public void f_BuyItem(Account a, byte[] aBody, List<Packet> aPush)
        {
            basicNode2 tReq = f_Read<basicNode2>(aBody);
            ScTable tShop = m_Sc["ShopSC"], tVip = m_Sc["VipLvSC"];
            string[] aShop = tShop.f_Get(tReq.value1);
            string[] aVip = tVip.f_Get(a.m_iVipLv);
            if (aShop == null || tShop.f_Int(aShop, "BuyType") != tReq.value3 || (tReq.value3 == (int)eMoneyType.emt_Score && !a.m_aHonorShop.Contains(tReq.value1)))
            {
                PushResult(aPush, eMsgOperateType.OT_BuyItem, (int)eMsgOperateResult.OR_Error_Item);
                return;
            }
            int iPrice = tShop.f_Int(aShop, "BuyPrice"), iNum = tShop.f_Int(aShop, "BuyNum"), iItem = tShop.f_Int(aShop, "ItemId");
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (tReq.value1 == SHOP_ENERGY)
            {
                iPrice = Math.Min(20, iPrice + 5 * ((a.m_iEnergyTimes + 1) / 3));
                iResult = a.m_iEnergyTimes >= tVip.f_Int(aVip, "BuyEnargyPointLimit") ? (int)eMsgOperateResult.OR_Error_NotEnoughEnergyNum : iResult;
            }
            else if (tReq.value1 == SHOP_GOLD)
            {
                iPrice = Math.Min(50, iPrice + 5 * ((a.m_iGoldTimes + 1) / 5));
                iResult = a.m_iGoldTimes >= tVip.f_Int(aVip, "BuyColdLimit") ? (int)eMsgOperateResult.OR_Error_NotEnoughGoldNum : iResult;
            }
            else if (tReq.value1 == SHOP_BAG)
            {
                iPrice += 30 * (a.m_iBagExpandTimes / 4);
                iResult = a.m_iBagExpandTimes >= tVip.f_Int(aVip, "ItemBagLimit") ? (int)eMsgOperateResult.OR_Error_BagExpandsLimite : iResult;
            }
            else
            {
                iPrice = iPrice * tShop.f_Int(aShop, "Discount") / 100;
                iResult = !a.m_aItem.Exists(p => p.m_template_id == iItem && p.m_used == 0) && BagUsed(a) >= a.m_iItemBagLimit ? (int)eMsgOperateResult.OR_Error_BagLimite : iResult;
            }
            if (iResult == (int)eMsgOperateResult.OR_Succeed && !Pay(a, tReq.value3, iPrice, aPush))
            {
                iResult = (int)eMsgOperateResult.OR_Error_Money;
            }
            if (iResult != (int)eMsgOperateResult.OR_Succeed)
            {
                PushResult(aPush, eMsgOperateType.OT_BuyItem, iResult);
                return;
            }
            if (tReq.value1 == SHOP_ENERGY)
            {
                a.m_iEnergy += ShopEffect(SHOP_ENERGY);
                PushRole(aPush, eChangeRoleDataType.eEnergy, a.m_iEnergy);
                PushRole(aPush, eChangeRoleDataType.eEnergyTimes, ++a.m_iEnergyTimes);
            }
            else if (tReq.value1 == SHOP_GOLD)
            {
                a.m_iMoney += ShopEffect(SHOP_GOLD);
                PushRole(aPush, eChangeRoleDataType.eMoney, a.m_iMoney);
                PushRole(aPush, eChangeRoleDataType.eGoldTimes, ++a.m_iGoldTimes);
            }
            else if (tReq.value1 == SHOP_BAG)
            {
                a.m_iItemBagLimit += iNum;
                PushRole(aPush, eChangeRoleDataType.eItemBagLimit, a.m_iItemBagLimit);
                PushRole(aPush, eChangeRoleDataType.eBagExpandTimes, ++a.m_iBagExpandTimes);
            }
            else
            {
                f_GiveGoods(a, iItem, iNum, eMsgOperateType.OT_BuyItem, aPush);
            }
            PushResult(aPush, eMsgOperateType.OT_BuyItem, iResult);
        }

        // CTG_RequestShopDiscount: 道具商店列出的行 (ShopSC.iDisplay 0) 的折扣 Id * 1000 + Discount (100 是原价)
        [Request(SocketCommand.CTG_RequestShopDiscount)]
        public void f_ShopDiscount(Account a, byte[] aBody, List<Packet> aPush)
        {
            ScTable tShop = m_Sc["ShopSC"];
            List<basicNode1> aRate = tShop.f_Where("iDisplay", 0).ConvertAll(p => new basicNode1 { value1 = int.Parse(p[0]) * 1000 + tShop.f_Int(p, "Discount") });
            aPush.Add(new Packet(SocketCommand.GTC_ResponseShopDiscount, f_Int2(0, aRate)));
        }

        // CTG_RequestRandomShopList [0 当前的, 1 刷新]: 荣誉兑换的列表, 没有或刷新时从 BuyType 9 的 ShopSC 行随机取 HONOR_NUM 行;
        // 刷新花 HONOR_REFRESH 钻石, 不够时列表不变, iData1 是 OR_Error_RequestRandShopFail
        [Request(SocketCommand.CTG_RequestRandomShopList)]
        public void f_RandomShopList(Account a, byte[] aBody, List<Packet> aPush)
        {
            ScTable tShop = m_Sc["ShopSC"];
            bool bRefresh = f_Int(aBody, 0) == 1;
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (bRefresh && !Pay(a, (int)eMoneyType.emt_Diamond, HONOR_REFRESH, aPush))
            {
                iResult = (int)eMsgOperateResult.OR_Error_RequestRandShopFail;
            }
            else if (bRefresh || a.m_aHonorShop.Count == 0)
            {
                a.m_aHonorShop = tShop.f_Where("BuyType", (int)eMoneyType.emt_Score).OrderBy(p => m_Random.Next()).Take(HONOR_NUM).Select(p => int.Parse(p[0])).ToList();
            }
            List<basicNode5> aList = a.m_aHonorShop.ConvertAll(i =>
            {
                string[] aShop = tShop.f_Get(i);
                return new basicNode5 { value1 = i, value2 = tShop.f_Int(aShop, "ItemId"), value3 = tShop.f_Int(aShop, "BuyNum"), value4 = tShop.f_Int(aShop, "BuyPrice") };
            });
            aPush.Add(new Packet(SocketCommand.GTC_RequestReturnRandomShopList, f_Int2(iResult, aList)));
        }

        // CTG_RequestLottery [类型]: 1 五张抽奖券 (GloData.glo_LotteryId) 抽一次, 2 50 钻石抽一次, 3 450 钻石抽十次 (同 ChoujiangMain);
        // 每次从 DropOutSC LOTTERY_DROP 的 DropItem ("种类;物品Id;数量#...") 随机一项给出 (英雄卡成为英雄);
        // 背包满或付不起时回空表 (客户端显示抽奖失败); 回 CTG_DropResult OT_DrawRandonNpc
        [Request(SocketCommand.CTG_RequestLottery)]
        public void f_Lottery(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iType = f_Int(aBody, 0);
            int iTicket = a.m_aItem.FindIndex(p => p.m_template_id == GloData.glo_LotteryId);
            List<basicNode> aTicket = new List<basicNode> { new basicNode { value1 = iTicket < 0 ? 0 : a.m_aItem[iTicket].m_id, value2 = 5 } };
            List<basicNode2> aDrop = new List<basicNode2>();
            if (BagUsed(a) < a.m_iItemBagLimit && (iType == 1 ? TakeItems(a, aTicket, eMsgOperateType.OT_DrawRandonNpc, aPush)
                : (iType == 2 || iType == 3) && Pay(a, (int)eMoneyType.emt_Diamond, iType == 2 ? 50 : 450, aPush)))
            {
                ScTable tDrop = m_Sc["DropOutSC"];
                string[] aPool = tDrop.f_Str(tDrop.f_Get(LOTTERY_DROP), "DropItem").Split('#');
                for (int i = 0; i < (iType == 3 ? 10 : 1); i++)
                {
                    int[] aValue = ccMath.f_String2ArrayInt(aPool[m_Random.Next(aPool.Length)], ";");
                    aDrop.Add(new basicNode2 { value1 = aValue[0], value2 = aValue[1], value3 = aValue[2] });
                    f_GiveGoods(a, aValue[1], aValue[2], eMsgOperateType.OT_DrawRandonNpc, aPush);
                }
            }
            aPush.Add(new Packet(SocketCommand.CTG_DropResult, f_Int2((int)eMsgOperateType.OT_DrawRandonNpc, aDrop)));
        }

        // CTG_RequestSignAward: 今天的签到 (SignInSC 第 m_iSignIndex 条) 给 Rewards "物品Id;数量", 序号记成 SIGNED + Id;
        // 今天已签过 (序号大于 SIGNED, 没有这一条) 回 OR_Error_SignFail; 回 OT_SignAward
        [Request(SocketCommand.CTG_RequestSignAward)]
        public void f_SignAward(Account a, byte[] aBody, List<Packet> aPush)
        {
            ScTable tSign = m_Sc["SignInSC"];
            string[] aSign = tSign.f_Get(a.m_iSignIndex);
            if (aSign == null)
            {
                PushResult(aPush, eMsgOperateType.OT_SignAward, (int)eMsgOperateResult.OR_Error_SignFail);
                return;
            }
            int[] aReward = ccMath.f_String2ArrayInt(tSign.f_Str(aSign, "Rewards"), ";");
            f_GiveGoods(a, aReward[0], aReward[1], eMsgOperateType.OT_SignAward, aPush);
            a.m_iSignIndex += SIGNED;
            PushRole(aPush, eChangeRoleDataType.eSignIndex, a.m_iSignIndex);
            PushResult(aPush, eMsgOperateType.OT_SignAward, (int)eMsgOperateResult.OR_Succeed);
        }

        // CTG_RequestPayRecords: 帐号付过款的 PaySC Id 和次数
        [Request(SocketCommand.CTG_RequestPayRecords)]
        public void f_PayRecords(Account a, byte[] aBody, List<Packet> aPush)
        {
            List<basicNode> aRecord = a.m_aPayNum.Select(p => new basicNode { value1 = p.Key, value2 = p.Value }).ToList();
            aPush.Add(new Packet(SocketCommand.GTC_ResponsePayRecords, f_Int2(0, aRecord)));
        }
    }
}
