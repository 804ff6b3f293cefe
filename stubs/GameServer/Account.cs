// 替身: 游戏服务器内存里的一个帐号 (不是重写的服务器). 结构体沿用 Game 库里的协议定义.
using System.Collections.Generic;

namespace StandInServer
{
    public class Account
    {
        public string m_strName;
        public string m_strPwd;
        public int m_iUserId;
        public string m_strRoleName;
        public int m_iLv;
        public int m_iExp;
        public int m_iMoney;
        public int m_iDiamond;
        public int m_iEnergy;
        public int m_iMapId;
        public int m_iCarryNum;
        public int m_iItemBagLimit;
        public int m_iBuildLimit;
        public int m_iReviveNum;
        public int m_iFormationId;
        public int m_iVipLv;
        public int m_iVipExp;
        public int m_iSignIndex;
        public int m_iStudyStep;
        public int m_iCurTollgate;          // 最近进入的关卡 (CTG_RequestEnterTollgate)
        public int m_iLadderEnemy;          // 天梯挑战中的对手 (CTG_RequestAttackEnemy)
        public int m_iClientCache1;         // 客户端记在服务器上的标记 (CTG_ChangeRoleClientCache)
        public int m_iClientCache2;
        public System.DateTime m_ActivityDay;                            // 活动关卡次数所在的一天
        public Dictionary<int, int> m_aActivityCount = new Dictionary<int, int>();  // 这一天各活动关卡进入的次数
        public string m_strChatCheck;       // 聊天服登陆用的校验串 (GTC_NotifyChatAddress 发给客户端)
        public List<sItem> m_aItem = new List<sItem>();
        public List<sNpc> m_aNpc = new List<sNpc>();
        public List<sBuild> m_aBuild = new List<sBuild>();
        public List<sFormationDataNode> m_aFormation = new List<sFormationDataNode>();
        public List<sTollgate> m_aTollgate = new List<sTollgate>();
        public List<int> m_aPaid = new List<int>();     // 测试通过 GameServer.f_MarkPaid 标为已付款的 PaySC Id
        public Session m_Session;                        // 当前在线的连接
    }
}
