/*
 * Integer find-type codes passed to f_MapWalk2XY and on to the action pool's walk, telling it why
 * a role is walking.
 */
using UnityEngine;

public class FindPathConst 
{
    //怪去守住某个位置用的
    public static int FINDTYPE_MONSTERDEFEND = 1;
    
    //寻路测试用的
    public static int FINDTYPE_TESTFINDPATH = 2;

    //怪随机巡逻用的，不影响血值
    public static int FINDTYPE_MONSTERWALK = 3;

    //追向攻击目标，不影响血值i
    public static int FINDTYPE_ATTACKWALK = 4;

    //主角强制点击地图寻路用的，不影响血值
    public static int FINDTYPE_HEROWALK = 5;

    //回到家用的,寻路完成后血量回满
    public static int FINDTYPE_GOHOMEWALK = 6;

    //怪随机巡逻用的，会影响血值
    public static int FINDTYPE_GOTORANDWALK = 7;
    public static int FINDTYPE_AUTOMOVE2POS = 8;//npc转跳用的
}
