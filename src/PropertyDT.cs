/*
 * Named property record with an id, a name and seven float values, fData0 to fData6.
 */
using UnityEngine;

public class PropertyDT {
	public int Id;
	public string strName;//名字

	public float fData0;
	public float fData1;
	public float fData2;
	public float fData3;
	public float fData4;
	public float fData5;
	public float fData6;
}
