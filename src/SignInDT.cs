/*
 * Sign-in record holding an id, a year, a month, a count and a rewards string.
 */
using UnityEngine;  

//签到
public class SignInDT {
	
	public int Id;
	public int Year;
	public int Month;
	public int Count;
	public string Rewards;

}
