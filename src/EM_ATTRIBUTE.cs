/// <summary>
/// 物品效果(UseEffect "类型;数值#...")里的属性类型, 见 FormatAttribute
/// </summary>
public enum EM_ATTRIBUTE
{
    MONEY = 1,          //金币
    DIAMOND = 2,        //钻石
    NPCEXP = 3,         //怪物经验
    NPCHP = 4,          //怪物血量
    NPCATTACK = 5,      //怪物攻击
    BUILDEXP = 6,       //建筑经验
    BUILDHP = 7,        //建筑血量
    PLAYEREXP = 8,      //玩家经验
    PLAYERPOWER = 9,    //玩家体力
    PLAYERDATA = 10,    //玩家数据
    PLAYERFEATS = 11,   //玩家功勋
}
