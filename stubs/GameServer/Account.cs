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
        public string m_strChatCheck;       // 聊天服登陆用的校验串 (GTC_NotifyChatAddress 发给客户端)
        public string m_strSignature;       // 签名 (CTG_ChangeRoleSignature)
        public int m_iGuildId;              // 所在公会 (0 没有) 与会阶 (eUnionMemberType)
        public int m_iGuildPower;
        public List<int> m_aFriend = new List<int>();               // 好友的用户Id
        public List<ChatNotice> m_aNotice = new List<ChatNotice>(); // 收到的聊天服消息, 删除 (c2c_DeleteNotice) 前都留着
        public List<sItem> m_aItem = new List<sItem>();
        public List<sNpc> m_aNpc = new List<sNpc>();
        public List<sBuild> m_aBuild = new List<sBuild>();
        public List<sFormationDataNode> m_aFormation = new List<sFormationDataNode>();
        public List<sTollgate> m_aTollgate = new List<sTollgate>();
        public List<int> m_aPaid = new List<int>();     // 测试通过 GameServer.f_MarkPaid 标为已付款的 PaySC Id
        public Session m_Session;                        // 当前在线的连接
        public Session m_ChatSession;                    // 聊天服的连接 (登陆过聊天服后; 断了时发送失败)
    }
}
