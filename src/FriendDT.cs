/*
 * Holds several small record types. FriendDT keeps the pooled iId and iUserId in sync. MsgDT
 * carries a message's sender, text and read state. Paragraph holds a text and its lines.
 * SetWalkPosDT gets a new key id from ccMath.f_CreateKeyId each time it is built. NoobDT maps five
 * named settings onto the base class's _iData1 to _iData5 slots.
 */
using UnityEngine;
using System;
using ccU3DEngine;

public class FriendDT : BasePoolDT
{

    public override long iId
    {

        get
        {

            return this._iId;

        }
        // Setting iId also sets _iUserId by casting to int. The cast keeps only the low 32 bits,
        // so a long of 4294967301 gives a user id of 5.
        set
        {

            _iId = value;
            _iUserId = (int)value;

        }
    }

    private int _iUserId;
    public int iUserId
    {
        // The getter reads the cast of _iId rather than _iUserId, so iId remains the single source
        // of the value.
        get
        {

            return (int)this._iId;

        }
        // Writes both fields, so a later read of iId returns the same number.
        set {

            this._iId = (long)value;
            this._iUserId = value;

        }
    }

    public string strName;
    public string Readme;
    public int iLv;
    public int iPrestige;
    public int iExploit;
    public int iTitle;
    public int iBattlePower;

    public int iIndex;
    public int iTeamLeaderNpcId;
    public float iUpdateTime=0f;

    public int iGongxian;
    public int iRoleVipLv;
    public int m_friendly_degree;
}

[Serializable]
public class MsgDT : BasePoolDT
{

    /// <summary>
    /// Id is a separate field of its own, not the overridden base iId that FriendDT and NoobDT use.
    /// </summary>
    public long Id;
    public int m_iUserId;
    public int iType;

    public int iTeamLeaderNpcId;
    public string strName;
    public string strTitle;
    public string strMsg;
    public string strMsgObj;
    public int iMsgType;
    public int priority;

    public int iIsRead;
    public int iIndex;
    public int iSendTime;

    //增加的货币类型
    public int type_item;

    //等级
    public int iLv;

}

public class Paragraph
{
    public string text;
    public string[] lines;

    public Paragraph()
    {
    }
}

public class SetWalkPosDT {

    public Vector3 m_Pos;
    public int m_iResult;
    public int iKeyId;

    /// <summary>
    /// Each instance gets its key id at construction, so two walk positions built with the same
    /// position and result still have different keys.
    /// </summary>
    public SetWalkPosDT(Vector3 tPos,int iResult) {

        m_Pos = tPos;
        m_iResult = iResult;
        iKeyId = ccMath.f_CreateKeyId();

    }

}

public class NoobDT : BasePoolDT {

    
    public override long iId
    {

        get
        {

            return this._iId;

        }
        set
        {

            _iId = value;

        }
    }

    /// <summary>
    /// This property and the four below only rename the base slots _iData1 to _iData5. Writing
    /// through either name changes the same value.
    /// </summary>
    public int m_iButtonType
    {
        get
        {

            return this._iData1;

        }
        set
        {

            this._iData1 = value;

        }
    }
    public int m_iArrowSide
    {
        get
        {

            return this._iData2;

        }
        set
        {

            this._iData2 = value;

        }
    }
    public int m_iSave
    {
        get
        {

            return this._iData3;

        }
        set
        {

            this._iData3 = value;

        }
    }
    public int m_iCondition
    {
        get
        {

            return this._iData4;

        }
        set
        {

            this._iData4 = value;

        }
    }
    public int m_iEdgeLine
    {
        get
        {

            return this._iData5;

        }
        set
        {

            this._iData5 = value;

        }
    }

    //跳转的界面
	public string sButtonPos;
    public string sNotice;
    public int iDelay;
    public int iMapPosIndex;

    public string sLockMagic;
    public int iLock;
    public int iLockDragScreen;
    public int iPartId;
    public float fMaskAlpha;
    public int ItemLock;
    public int charName;

}
