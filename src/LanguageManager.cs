/*
 * Maps eMsgOperateResult names to display text from a fixed static table. Callers pass the enum
 * value's ToString(), and GetKey returns the text, or the key itself when it is not in the table.
 */
using System.Collections.Generic;

/// <summary>
/// 文字表: 按键 (eMsgOperateResult 的名字) 取显示的文字
/// </summary>
public class LanguageManager
{
    /// <summary>
    /// Keys must match the enum member names exactly, because lookups use ToString of the result
    /// code. A code with no named member prints as a number and matches nothing here.
    /// </summary>
    static Dictionary<string, string> m_aText = new Dictionary<string, string>()
    {
        { "OR_Succeed", "操作成功" },
        { "OR_Error_Money", "金币不足" },
        { "OR_Error_Item", "物品不足" },
        { "OR_Error_UpgradeItem", "缺少升级物品" },
        { "OR_Error_UpgradeBuild", "建筑升级失败" },
        { "OR_Error_ResearchBuild", "建筑进化失败" },
        { "OR_Error_ItemBelong", "物品不属于你" },
        { "OR_Error_ItemIsUse", "物品正在使用" },
        { "OR_Error_NoDressed", "无法装备" },
        { "OR_Error_ItemNoUse", "物品不能使用" },
        { "OR_Error_CanNotSellItem", "物品不能出售" },
        { "OR_Error_Synthetic", "合成失败" },
        { "OR_Error_SyntheticNoItem", "合成材料不足" },
        { "OR_Error_TollgateNoId", "关卡不存在" },
        { "OR_Error_TollgateStarting", "关卡已在进行中" },
        { "OR_Error_TollgateNoEnergy", "体力不足" },
        { "OR_Error_ItemType", "物品类型错误" },
        { "OR_Error_NoPlayer", "玩家不存在" },
        { "OR_Error_PlayerIsAttacked", "该玩家正在被攻击" },
        { "OR_Error_PlayerAttackedNoYou", "不能攻击自己" },
        { "OR_Error_AccountRepetition", "帐号已存在" },
        { "OR_Error_NoAccount", "帐号不存在" },
        { "OR_Error_Password", "密码错误" },
        { "OR_Error_NameRepetition", "名字已被使用" },
        { "OR_Error_AccountOnline", "帐号已在线" },
        { "OR_Error_NoLevel", "等级不足" },
        { "OR_Error_NoOwner", "没有权限" },
        { "OR_Error_NoGuild", "公会不存在" },
        { "OR_Error_NoGuildType", "公会职位不足" },
        { "OR_Error_BuildSoulStoneVerifyFail", "魂石校验失败" },
        { "OR_Error_NotEnoughEnergyNum", "今日购买体力次数已用完" },
        { "OR_Error_NotEnoughGoldNum", "今日炼金次数已用完" },
        { "OR_Error_RequestRandShopFail", "刷新商店失败" },
        { "OR_Error_BuildLimit", "建筑数量已达上限" },
        { "OR_Error_BuildLVLimit", "建筑等级已达上限" },
        { "OR_Error_BuildIdRepeat", "建筑已存在" },
        { "OR_Error_BagLimite", "背包已满" },
        { "OR_Error_FormationCheckFail", "队伍检查失败" },
        { "OR_Error_Npc", "怪物错误" },
        { "OR_Error_SignFail", "签到失败" },
        { "OR_Error_BagExpandsLimite", "背包扩充已达上限" },
        { "OR_Error_RquestChatAwardFail", "领取失败" },
        { "OR_Error_TollgateNumLimite", "今日挑战次数已用完" },
        { "OR_Error_PlayerLevelLimite4NpcUpgrade", "怪物等级不能超过玩家等级" },
        { "OR_Error_AdminCommandFails", "命令执行失败" },
        { "OR_Error_PayCommitFails", "支付未完成" },
        { "OR_Error_ExitGame", "已退出游戏" },
        { "OR_Error_ServerOffLine", "无法连接服务器" },
        { "OR_Error_Disconnect", "与服务器断开连接" },
    };

    public static string GetKey(string strKey)
    {
        string strText;
        // "OR_Error_Money" returns its text, while an unlisted key such as a new enum name comes
        // back unchanged, so the raw name is shown. A null key makes TryGetValue throw.
        if (m_aText.TryGetValue(strKey, out strText))
        {
            return strText;
        }
        return strKey;
    }
}
