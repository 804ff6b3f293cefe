/*
 * Plain data record holding an id, begin and end time strings, and a state id.
 */
using UnityEngine;

public class ActivityWeekDT
{
	public int Id;
	public string BeginTime;
	public string EndTime;
	public string StateID;
}
