// 替身: 游戏服务器对英雄装备与技能, 出战队伍, 背包物品使用/出售, 合成请求的回答 (不是重写的服务器).
using System.Collections.Generic;
using ccU3DEngine;

namespace StandInServer
{
    public partial class GameWorld
    {
        public const int EQUIP_CLASS = 3;   // GoodsSC.Class: 装备 (GoodsPool.f_GetRoleBelongEquipment)
        public const int SKILL_CLASS = 6;   // 技能书 (ItemManager.GetSkillItemInfo), UseEffect "x;MagicSC Id"
        public const int USE_CLASS = 10;    // 背包里能使用的 (ItemPanel.f_UseGoods)

        #region 装备与技能
        // CTG_DressEquip [物品Key, 英雄Id]: GoodsSC.Class 3, Belong 为 0 或英雄的 NpcIndex, 没被别人穿着; 英雄原来的装备卸下.
        // 客户端只在 OT_GuildSetBattleGrid 的结果里读装备失败 (GameSocket.On_CMsg_GameCommandReturn)
        [Request(SocketCommand.CTG_DressEquip)]
        public void f_DressEquip(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iKey = f_Int(aBody, 0), iNpcId = f_Int(aBody, 1);
            int iNpc = a.m_aNpc.FindIndex(p => p.m_id == iNpcId && p.m_type == 2);
            sItem tItem = a.m_aItem.Find(p => p.m_id == iKey);
            ScTable tGoods = m_Sc["GoodsSC"];
            string[] aGoods = tGoods.f_Get(tItem.m_template_id);
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (iNpc < 0 || aGoods == null || tGoods.f_Int(aGoods, "Class") != EQUIP_CLASS)
            {
                iResult = (int)eMsgOperateResult.OR_Error_Item;
            }
            else if (tGoods.f_Int(aGoods, "Belong") != 0 && tGoods.f_Int(aGoods, "Belong") != m_Sc["NpcSC"].f_Int(m_Sc["NpcSC"].f_Get(a.m_aNpc[iNpc].m_template_id), "iTeamID"))
            {
                iResult = (int)eMsgOperateResult.OR_Error_ItemBelong;
            }
            else if (tItem.m_used != 0 && tItem.m_used != iNpcId)
            {
                iResult = (int)eMsgOperateResult.OR_Error_ItemIsUse;
            }
            if (iResult != (int)eMsgOperateResult.OR_Succeed)
            {
                PushResult(aPush, eMsgOperateType.OT_GuildSetBattleGrid, iResult);
                return;
            }
            Equip(a, iNpc, iKey, aPush);
        }

        // CTG_GetOffEquip [物品Key (客户端先在本地卸下, 常为 0), 英雄Id]: 卸下英雄身上的装备
        [Request(SocketCommand.CTG_GetOffEquip)]
        public void f_GetOffEquip(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iNpcId = f_Int(aBody, 1);
            int iNpc = a.m_aNpc.FindIndex(p => p.m_id == iNpcId && p.m_type == 2);
            if (iNpc < 0 || a.m_aNpc[iNpc].m_equip_id == 0)
            {
                PushResult(aPush, eMsgOperateType.OT_GuildSetBattleGrid, (int)eMsgOperateResult.OR_Error_NoDressed);
                return;
            }
            Equip(a, iNpc, 0, aPush);
        }

        // 英雄换上物品 iKey (0: 卸下): 物品的 m_used 是穿着它的英雄 Id; 先推物品, 再推英雄 (客户端的装备回调在英雄更新上)
        void Equip(Account a, int iNpc, int iKey, List<Packet> aPush)
        {
            sNpc tNpc = a.m_aNpc[iNpc];
            foreach (sItem tOld in a.m_aItem.FindAll(p => p.m_id == tNpc.m_equip_id || p.m_id == iKey))
            {
                sItem tItem = tOld;
                tItem.m_used = tItem.m_id == iKey ? tNpc.m_id : 0;
                a.m_aItem[a.m_aItem.IndexOf(tOld)] = tItem;
                PushItem(aPush, 2, tItem, iKey == 0 ? eMsgOperateType.OT_GetOffEquip : eMsgOperateType.OT_DressEquip);
            }
            tNpc.m_equip_id = iKey;
            a.m_aNpc[iNpc] = tNpc;
            PushNpc(aPush, 2, tNpc);
        }

        // GTC_RequestNpcAddSkill [英雄Id, 技能格 1-4, 技能书Key]: 技能书 (GoodsSC.Class 6) 的 UseEffect 里的 MagicSC 技能放进技能格, 书用掉一本
        [Request(SocketCommand.GTC_RequestNpcAddSkill)]
        public void f_NpcAddSkill(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iNpcId = f_Int(aBody, 0), iSlot = f_Int(aBody, 1), iKey = f_Int(aBody, 2);
            int iNpc = a.m_aNpc.FindIndex(p => p.m_id == iNpcId);
            ScTable tGoods = m_Sc["GoodsSC"];
            string[] aGoods = tGoods.f_Get(a.m_aItem.Find(p => p.m_id == iKey).m_template_id);
            int[] aEffect = aGoods == null ? new int[0] : ccMath.f_String2ArrayInt(tGoods.f_Str(aGoods, "UseEffect"), ";");
            if (iNpc < 0 || iSlot < 1 || iSlot > 4 || aEffect.Length < 2 || tGoods.f_Int(aGoods, "Class") != SKILL_CLASS || m_Sc["MagicSC"].f_Get(aEffect[1]) == null
                || !TakeItems(a, new List<basicNode> { new basicNode { value1 = iKey, value2 = 1 } }, eMsgOperateType.OT_NpcAddSkill, aPush))
            {
                PushResult(aPush, eMsgOperateType.OT_NpcAddSkill, (int)eMsgOperateResult.OR_Error_Item);
                return;
            }
            sNpc tNpc = a.m_aNpc[iNpc];
            if (iSlot == 1) tNpc.m_Skill_1 = aEffect[1];
            else if (iSlot == 2) tNpc.m_Skill_2 = aEffect[1];
            else if (iSlot == 3) tNpc.m_Skill_3 = aEffect[1];
            else tNpc.m_Skill_4 = aEffect[1];
            a.m_aNpc[iNpc] = tNpc;
            PushNpc(aPush, 2, tNpc);
        }
        #endregion

        #region 出战队伍
        // CTG_SetFormationData: sFormationDataNode (BattleTeamPool.f_CreateSocketBuf), 换掉帐号上同 Key 的阵型; 客户端不等回答
        [Request(SocketCommand.CTG_SetFormationData)]
        public void f_SetFormation(Account a, byte[] aBody, List<Packet> aPush)
        {
            sFormationDataNode tFormation = f_Read<sFormationDataNode>(aBody);
            int i = a.m_aFormation.FindIndex(p => p.m_key == tFormation.m_key);
            if (i >= 0 && tFormation.m_owner_id == a.m_iUserId)
            {
                a.m_aFormation[i] = tFormation;
            }
        }

        // CTG_SetCurrentFormationId [阵型Key]: 下次登陆的角色数据带它 (m_nFormationId)
        [Request(SocketCommand.CTG_SetCurrentFormationId)]
        public void f_SetCurrentFormation(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iKey = f_Int(aBody, 0);
            if (a.m_aFormation.Exists(p => p.m_key == iKey))
            {
                a.m_iFormationId = iKey;
            }
        }
        #endregion

        #region 背包
        // CTG_UseItem [物品Key]: GoodsSC.Class 10 的物品用掉一个, UseEffect "属性;数值#..." 加到角色上
        [Request(SocketCommand.CTG_UseItem)]
        public void f_UseItem(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iKey = f_Int(aBody, 0);
            ScTable tGoods = m_Sc["GoodsSC"];
            string[] aGoods = tGoods.f_Get(a.m_aItem.Find(p => p.m_id == iKey).m_template_id);
            if (aGoods == null || tGoods.f_Int(aGoods, "Class") != USE_CLASS
                || !TakeItems(a, new List<basicNode> { new basicNode { value1 = iKey, value2 = 1 } }, eMsgOperateType.OT_UseItem, aPush))
            {
                PushResult(aPush, eMsgOperateType.OT_UseItem, (int)eMsgOperateResult.OR_Error_ItemNoUse);
                return;
            }
            foreach (string strEffect in tGoods.f_Str(aGoods, "UseEffect").Split('#'))
            {
                int[] aEffect = ccMath.f_String2ArrayInt(strEffect, ";");
                AddAttribute(a, aEffect[0], aEffect[1], aPush);
            }
            PushResult(aPush, eMsgOperateType.OT_UseItem, (int)eMsgOperateResult.OR_Succeed);
        }

        // CTG_SaleItem basicNode{物品Key, 数量}: GoodsSC.Sold 为 1 且没穿着的物品, 每个得 SellPrice "种类;价格" (1 金币 2 钻石)
        [Request(SocketCommand.CTG_SaleItem)]
        public void f_SaleItem(Account a, byte[] aBody, List<Packet> aPush)
        {
            basicNode tSale = f_Read<basicNode>(aBody);
            sItem tItem = a.m_aItem.Find(p => p.m_id == tSale.value1);
            ScTable tGoods = m_Sc["GoodsSC"];
            string[] aGoods = tGoods.f_Get(tItem.m_template_id);
            if (aGoods == null || tGoods.f_Int(aGoods, "Sold") != 1 || tItem.m_used != 0
                || !TakeItems(a, new List<basicNode> { tSale }, eMsgOperateType.OT_SaleItem, aPush))
            {
                PushResult(aPush, eMsgOperateType.OT_SaleItem, (int)eMsgOperateResult.OR_Error_CanNotSellItem);
                return;
            }
            int[] aPrice = ccMath.f_String2ArrayInt(tGoods.f_Str(aGoods, "SellPrice"), ";");
            AddAttribute(a, aPrice[0], aPrice[1] * tSale.value2, aPush);
            PushResult(aPush, eMsgOperateType.OT_SaleItem, (int)eMsgOperateResult.OR_Succeed);
        }

        // 角色属性 (EM_ATTRIBUTE) 加上 iValue 并推给客户端: 金币, 钻石, 玩家经验, 体力
        void AddAttribute(Account a, int iType, int iValue, List<Packet> aPush)
        {
            if (iType == (int)EM_ATTRIBUTE.MONEY)
            {
                a.m_iMoney += iValue;
                PushRole(aPush, eChangeRoleDataType.eMoney, a.m_iMoney);
            }
            else if (iType == (int)EM_ATTRIBUTE.DIAMOND)
            {
                a.m_iDiamond += iValue;
                PushRole(aPush, eChangeRoleDataType.eDiamond, a.m_iDiamond);
            }
            else if (iType == (int)EM_ATTRIBUTE.PLAYEREXP)
            {
                f_AddRoleExp(a, iValue, aPush);
            }
            else if (iType == (int)EM_ATTRIBUTE.PLAYERPOWER)
            {
                a.m_iEnergy += iValue;
                PushRole(aPush, eChangeRoleDataType.eEnergy, a.m_iEnergy);
            }
        }
        #endregion

        #region 合成
        // CTG_RequestSynthetic [SyntheticSC Id]: 要 NeedGold 金币, NeedDiamond 钻石和 strNeed "物品Id;数量#..." 的材料 (没穿着的那堆), 得到 GetNum 个 GetGoods
        [Request(SocketCommand.CTG_RequestSynthetic)]
        public void f_Synthetic(Account a, byte[] aBody, List<Packet> aPush)
        {
            ScTable tSyn = m_Sc["SyntheticSC"];
            string[] aSyn = tSyn.f_Get(f_Int(aBody, 0));
            List<basicNode> aUse = new List<basicNode>();
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (aSyn == null)
            {
                iResult = (int)eMsgOperateResult.OR_Error_Synthetic;
            }
            else if (a.m_iMoney < tSyn.f_Int(aSyn, "NeedGold") || a.m_iDiamond < tSyn.f_Int(aSyn, "NeedDiamond"))
            {
                iResult = (int)eMsgOperateResult.OR_Error_Money;
            }
            else
            {
                foreach (string strNeed in tSyn.f_Str(aSyn, "strNeed").Split('#'))
                {
                    int[] aNeed = ccMath.f_String2ArrayInt(strNeed, ";");
                    aUse.Add(new basicNode { value1 = a.m_aItem.Find(p => p.m_template_id == aNeed[0] && p.m_used == 0).m_id, value2 = aNeed[1] });
                }
                if (!TakeItems(a, aUse, eMsgOperateType.OT_Synthetic, aPush))
                {
                    iResult = (int)eMsgOperateResult.OR_Error_SyntheticNoItem;
                }
            }
            if (iResult != (int)eMsgOperateResult.OR_Succeed)
            {
                PushResult(aPush, eMsgOperateType.OT_Synthetic, iResult);
                return;
            }
            AddAttribute(a, (int)EM_ATTRIBUTE.MONEY, -tSyn.f_Int(aSyn, "NeedGold"), aPush);
            AddAttribute(a, (int)EM_ATTRIBUTE.DIAMOND, -tSyn.f_Int(aSyn, "NeedDiamond"), aPush);
            f_GiveGoods(a, tSyn.f_Int(aSyn, "GetGoods"), tSyn.f_Int(aSyn, "GetNum"), eMsgOperateType.OT_Synthetic, aPush);
            PushResult(aPush, eMsgOperateType.OT_Synthetic, iResult);
        }
        #endregion
    }
}
