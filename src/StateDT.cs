/*
 * Holds one stage's settings as plain public fields with no behaviour beyond constructor defaults.
 * Its strings, ints and arrays carry names, map, mode, rewards, messages and conditions. It also
 * keeps per-player lock and completion values and an optional server-side record that stays null
 * until some other code attaches it.
 */
using UnityEngine;

public class StateDT   
{    
	public int Id;	
	public int Id_Bak; // 原来的ID值	
	public string  strName;	 
	public string  strStateName;	
	public int LoadPngID;	
	public string LoadReadme;	
	public int MapID;	
	public int Race;
	public string MapName;	
	public int Mode;	
	public int PassNumber;	
	public int Difficulty;	
	public string  sBattleClass;	
	public int NpcBuffID;	
	public int PlayerBuffID;	
	public int RequiredLV_Start;	
	public int RequiredLV_End;
	public int AchievementID;	
	public int OpenLock;	
	public int EnargyPoint;	
	public int AwardEXP;	
	public int AwardItemID;	
	public string AwardStateId;	
	public string WinConditions;	
	public string LoseConditions;	
	public int StateIcon;	
	public string BeginMessage;	
	public string EndMessage;	
	public string End2Message;	
	public int DeleteStateId;	
	public string  DropShow;
	/// <summary>
	/// aDropShow is a separate array field, and nothing in this class fills it from DropShow, so
	/// callers must set each field themselves.
	/// </summary>
	public string[] aDropShow;
	public string StartPoint;
	public int TaskID;
	public string WinMessage;
	public string LoseMessage;
	public string TimeLimit;	
	public int iLock;	
	public int iComplete; 
	public int m_iStateType;// 1 表示主线副本 2 表示擂台 3 表示活动战
	public int m_iStateScType;
	public string NpcTeam;	
	public int[] BossSound;
	public int iUserId;
	public string PathPoint;
	public int EndDelay;	
	public int BGMusic;	
	public StatePoolDT m_StatePoolDT;//服务器返回的数据
	/// <summary>
	/// Each new instance starts with iLock and iComplete at 1 and no server record attached. Every
	/// other field keeps its language default (0 for ints, null for strings and arrays) until the
	/// caller fills it.
	/// </summary>
	public StateDT()	
	{		
		iLock = 1;		
		iComplete = 1;
		m_StatePoolDT = null;
	}

}
