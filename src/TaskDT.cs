/*
 * Holds one task's settings as public fields with no behaviour: message texts, reward and
 * follow-up fields, and type, icon and shortcut values.
 */
using UnityEngine;

public class TaskDT
{    
	public int		Id;	
	public string 	TaskName;	
	public string 	TaskTip;	
	public string 	TaskDescribe;	
	public string 	UnReachMessage;	
	public string 	GetTaskMessage;	
	public string 	AcceptMessage;	
	public string 	SubmitTaskMessage;	
	public string 	FinishMessage;	
	public int 		DropOutID;	
	public int 		GiveSkill;	
	public string 	GiveTask;	
	/// <summary>
	/// TaskAuto and TaskType are plain ints, and this class enforces no range on them.
	/// </summary>
	public int		TaskAuto;	
	public int		TaskType;	
	public string 	PreCondition;	
	public string 	TaskPoint;	
	public int 		Note;	
	public int 		Achievement;	
	public int 		AddAnnals;	
	public string 	AnnalsMessage;
	public int 		NpcBook;	
	public string 	LogoTip;	
	public string 	sDestroyType;	
	public string	sShortcut;	
	public int 		iTaskIcon;
}
