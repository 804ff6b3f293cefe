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
        public int m_iExploit;              // 功勋 (荣誉兑换的货币)
        public int m_iEnergyTimes;          // 今天买体力, 炼金, 扩充背包的次数
        public int m_iGoldTimes;
        public int m_iBagExpandTimes;
        public int m_iDay;                  // 这些次数和签到所属的日子 (UTC 天数)
        public int m_iStudyStep;
        public int m_iClientCache1;         // CTG_ChangeRoleClientCache 存的客户端标记, 登陆时在角色数据里发回
        public int m_iClientCache2;
        public int m_iCurTollgate;          // 最近进入的关卡 (CTG_RequestEnterTollgate)
        public int m_iLadderEnemy;          // 天梯挑战中的对手 (CTG_RequestAttackEnemy)
        public System.DateTime m_ActivityDay;                            // 活动关卡次数所在的一天
        public Dictionary<int, int> m_aActivityCount = new Dictionary<int, int>();  // 这一天各活动关卡进入的次数
        public string m_strChatCheck;       // 聊天服登陆用的校验串 (GTC_NotifyChatAddress 发给客户端)
        public string m_strSignature = "";  // 签名 (CTG_ChangeRoleSignature), 登陆时作 m_strSignatur 发回
        public int m_iGuildId;              // 所在公会 (0 没有) 与会阶 (eUnionMemberType)
        public int m_iGuildPower;
        public List<int> m_aFriend = new List<int>();               // 好友的用户Id
        public List<ChatNotice> m_aNotice = new List<ChatNotice>(); // 收到的聊天服消息, 删除 (c2c_DeleteNotice) 前都留着
        public List<sItem> m_aItem = new List<sItem>();
        public List<sNpc> m_aNpc = new List<sNpc>();
        public List<sBuild> m_aBuild = new List<sBuild>();
        public List<sFormationDataNode> m_aFormation = new List<sFormationDataNode>();
        public List<sTollgate> m_aTollgate = new List<sTollgate>();
        public List<sTask> m_aTask = new List<sTask>();  // 接受了的任务 (m_id 即 TaskSC Id)
        public List<int> m_aTaskDone = new List<int>();  // 领过奖励的 TaskSC Id
        public List<int> m_aAnnals = new List<int>();    // 解锁的编年史 (TaskSC.AddAnnals)
        public List<int> m_aPaid = new List<int>();     // 测试通过 GameServer.f_MarkPaid 标为已付款的 PaySC Id
        public Dictionary<int, int> m_aPayNum = new Dictionary<int, int>();    // 付过款的 PaySC Id -> 次数
        public List<int> m_aHonorShop = new List<int>();  // 荣誉兑换当前列出的 ShopSC Id
        public Session m_Session;                        // 当前在线的连接
        public Session m_ChatSession;                    // 聊天服的连接 (登陆过聊天服后; 断了时发送失败)
    }
}
