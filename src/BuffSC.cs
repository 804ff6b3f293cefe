/*
 * Parses buff records into BuffDT objects keyed by id and derives extra values while parsing. The
 * type field gives a per-second value, and the damage field gives a list of BuffHarmDT effects. A
 * flag is raised when any effect has id 13, and an aura field gives a pair of display ids. Lookups
 * return null for unknown ids, and any malformed field drops the whole record through the catch.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffSC
{
	#region
	private Dictionary<int, BuffDT> m_aData = new Dictionary<int, BuffDT>();
	#endregion

	#region 获取数据
	public void f_LoadSCForData(string ppSQL)
	{
		DispSaveData(ppSQL);
	}
	void DispSaveData(string ppSQL)
	{
		string[] _SQL = ppSQL.Split(new string[1] { "1#QW" }, System.StringSplitOptions.None);
		string[] cReturnGold = _SQL[1].Split(new string[1] { "|" }, System.StringSplitOptions.None);
		for (int i = 0; i < cReturnGold.Length; i++)
		{
			try
			{
				if (cReturnGold[i] == string.Empty)
				{
					MessageBox.DEBUG("Buff脚本存在空记录");
					continue;
				}
				string[] tDT = cReturnGold[i].Split(new string[1] { "@," }, System.StringSplitOptions.None);
				int j = 0;
				BuffDT tBuffDT = new BuffDT();
				tBuffDT.Id = ccMath.atoi(tDT[j++]);
				if (!CheckEro.f_CheckId(tBuffDT.Id)) { MessageBox.DEBUG("Buff脚本Id错误"); continue; }
				tBuffDT.strName = tDT[j++];
				tBuffDT.EffectID = ccMath.atoi(tDT[j++]);
				tBuffDT.Readme = tDT[j++];
				tBuffDT.Property = ccMath.atoi(tDT[j++]);
				tBuffDT.fTime = ccMath.atof(tDT[j++]);
				// The first value is the type; only type 5 reads a second value.
				float[] _Type = ccMath.f_String2ArrayFloat(tDT[j++]);
				tBuffDT.iType = (int)_Type[0];
				// Types 1, 3 and 4 set fPreSec to 0, type 2 sets it to 1, and type 5 copies the
				// second value; any other type leaves fPreSec unassigned here.
				if (tBuffDT.iType == 1)
				{
					tBuffDT.fPreSec = 0;
				}
				else if (tBuffDT.iType == 2)
				{
					tBuffDT.fPreSec = 1;
				}
				else if (tBuffDT.iType == 3)
				{
					tBuffDT.fPreSec = 0;
				}
				else if (tBuffDT.iType == 4)
				{
					tBuffDT.fPreSec = 0;
				}
				else if (tBuffDT.iType == 5)
				{
					tBuffDT.fPreSec = _Type[1];
				}
				//效果属性
				tBuffDT.SpellDamage = tDT[j++];
				// Each "#"-separated piece is parsed by BuffHarmDT.f_Save, so a field with two
				// pieces yields two entries in m_aBuffHarmDT, in order.
				string[] ssBuffSpellDamage = tBuffDT.SpellDamage.Split(new string[1] { "#" }, System.StringSplitOptions.None);
				tBuffDT.m_bIsReBirth = false;
				for (int k = 0; k < ssBuffSpellDamage.Length; k++)
				{
					BuffHarmDT _BuffHarmDT = new BuffHarmDT();
					_BuffHarmDT.f_Save(ssBuffSpellDamage[k]);
					tBuffDT.m_aBuffHarmDT.Add(_BuffHarmDT);
					if (_BuffHarmDT.Id == 13)
					{
						tBuffDT.m_bIsReBirth = true;
					}
				}
				tBuffDT.iClass = ccMath.atoi(tDT[j++]);
				tBuffDT.iSoundId = ccMath.atoi(tDT[j++]);
				tBuffDT.iEffect = ccMath.atoi(tDT[j++]);
				string _strAureoleShow = tDT[j++];
				// A non-empty value must carry two ints, own side first and then other side; an
				// empty value sets both to 0.
				if (_strAureoleShow != string.Empty)
				{
					int[] iAureoleShowList = ccMath.f_String2ArrayInt(_strAureoleShow);
					tBuffDT.iAureoleShow_My = iAureoleShowList[0];
					tBuffDT.iAureoleShow_Other = iAureoleShowList[1];
				}
				else
				{
					tBuffDT.iAureoleShow_My = 0;
					tBuffDT.iAureoleShow_Other = 0;
				}
				tBuffDT.iEffectShowType = ccMath.atoi(tDT[j++]);
				tBuffDT.iDieHaveRun = ccMath.atoi(tDT[j++]);
				tBuffDT.DelayTime = ccMath.atof(tDT[j++]);
                // A repeated id throws here and the record is dropped, so the first definition
                // stays.
                m_aData.Add(tBuffDT.Id, tBuffDT);
			}
            catch
            {
				MessageBox.DEBUG("Buff脚本记录存在错误");
			}
		}
	}
	public BuffDT f_Get(int iId)
	{
		BuffDT tBuffDT = null;
		m_aData.TryGetValue(iId, out tBuffDT);
		return tBuffDT;
	}
	#endregion
}
