/// <summary>
/// 地图脚本(MapSC.iType)里建筑点的类型
/// </summary>
public enum EM_MapFreePosType
{
    BUILD = 1,          //NPC建筑
    NPC = 2,            //刷怪点
    STATIC_BUILD = 3,   //固定物件(门)
    BUILD_RAND = 4,     //空地或玩家建筑
}
