/*
 * Parses the skill table from one string into a dictionary keyed by skill id, and hands out copies
 * by id. The text after a "1#QW" marker is split into records on "|" and into fields on "@,".
 * Fields are read in a fixed column order, and several columns are split further on ";" or "#".
 * Each record is parsed inside its own try, so a bad record is logged and skipped while the rest
 * still load.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// @summary MAGIC脚本
/// </summary>
public class MagicSC
{
    /// <summary>
    /// Filled only by f_LoadSCForData. Lookups go through f_Get, which returns copies.
    /// </summary>
    Dictionary<int, MagicDT> m_aData = new Dictionary<int, MagicDT>();

    public MagicSC()
    {
        
    }

    #region 读取数据
    /// <summary>
    /// @summary 加载脚本
    /// </summary>
    public void f_LoadSCForData(string ppSQL)
    {
        // Loading again adds to the existing data. Any id that is already present makes Add throw;
        // the catch logs that record and keeps the earlier one.
        DispSaveData(ppSQL);
    }

    /// <summary>
    /// @summary 处理本地保存数据
    /// </summary>
    /// <param name="ppSQL">数据脚本</param>
    private void DispSaveData(string ppSQL)
    {
        //拆分数据
        string[] saveData = ppSQL.Split(new string[] { "1#QW" }, StringSplitOptions.None);

        string aTemp;//临时变量
        // 拆分每行数据
        string[] tData;
        MagicDT tMagicDT = null;

        // Only the part after the first "1#QW" marker is read. If the marker is missing, saveData
        // has a single entry and this index throws outside the per-record try, ending the whole
        // load.
        string[] aData = saveData[1].Split(new string[] { "|" }, StringSplitOptions.None);
        for (int i = 0; i < aData.Length; ++i)
        {
            // Add is the last step of the try, so a record that fails at any field is never stored
            // half-filled.
            try
            {
                //空数据
                if (aData[i] == string.Empty)
                {
                    MessageBox.DEBUG("NPC脚本存在空记录");
                    continue;
                }

                // index walks the fields in order, so each read below depends on the column
                // position. Too few fields makes the try fail for that record.
                tData = aData[i].Split(new string[] { "@," }, StringSplitOptions.None);

                int index = 0;
                tMagicDT = new MagicDT();
                tMagicDT.Id = ccMath.atoi(tData[index++]);
                // A record whose id is rejected by CheckEro.f_CheckId is logged and skipped.
                if (!CheckEro.f_CheckId(tMagicDT.Id))
                {
                    MessageBox.ASSERT(i + " Magic脚本Id错误 " + aData[i]);
                    continue;
                }

                tMagicDT.strName = tData[index++];
                tMagicDT.Readme = tData[index++];
                tMagicDT.strIcon = tData[index++];
                // Expects exactly "name;type". Any other count clears both values. A name of "0"
                // becomes empty but keeps its type, so "arrow;2" gives "arrow" and 2, and "0;1"
                // gives "" and 1.
                string[] arrayACTc = ccMath.f_String2ArrayString(tData[index++], ";");
                if (arrayACTc.Length != 2)
                {
                    tMagicDT.ACTc = string.Empty;
                    tMagicDT.iActCType = 0;
                }
                else
                {
                    tMagicDT.ACTc = arrayACTc[0];
                    tMagicDT.iActCType = ccMath.atoi(arrayACTc[1]);

                    if (tMagicDT.ACTc == "0")
                        tMagicDT.ACTc = string.Empty;
                }
                // Expects "name;y". A value of "0", an empty value or a wrong count all give "0"
                // with Y 0. The sleep time is 0 in every case.
                string strACThit = tData[index++];
                //格式 hit动作;播放倍率
                if (strACThit == "0" || strACThit==string.Empty)
                {
                    tMagicDT.ACThit = "0";
                    tMagicDT.ACThit_Y = 0f;
                    tMagicDT.ACThit_SleepTime = 0;
                }
                else
                {
                    string[] arrayACThit = ccMath.f_String2ArrayString(strACThit, ";");
                    if (arrayACThit.Length == 2)
                    {
                        tMagicDT.ACThit = arrayACThit[0];
                        tMagicDT.ACThit_Y = ccMath.atof(arrayACThit[1]);
                        tMagicDT.ACThit_SleepTime = 0;
                    }
                    else
                    {
                        tMagicDT.ACThit = "0";
                        tMagicDT.ACThit_Y = 0f;
                        tMagicDT.ACThit_SleepTime = 0;
                    }
                }

                tMagicDT.ACTb = tData[index++];
                if (tMagicDT.ACTb == "0")
                    tMagicDT.ACTb = string.Empty;

                // The frame column is always consumed to keep index aligned. It is used only when
                // a hit name is set and the text has at least 4 characters. Otherwise the frames
                // are three zeros: "1;2;3" gives [1,2,3], and "1;2" gives zeros. A wrong count is
                // logged but kept.
                aTemp = tData[index++];
                if (strACThit == "0" || strACThit == string.Empty)
                {
                    tMagicDT.aFrame = new int[3];
                }
                else
                {
                    if (aTemp.Length < 4)
                    {
                        tMagicDT.aFrame = new int[3];
                    }
                    else
                    {
                        tMagicDT.aFrame = ccMath.f_String2ArrayInt(aTemp, ";");
                        if (tMagicDT.aFrame.Length != 3)
                        {
                            MessageBox.ASSERT("技能动作帧错误" + tMagicDT.Id + " >> " + aTemp);
                        }
                    }
                    // When the hit name is not a Magic2 name and parses to a positive id, the
                    // middle frame is replaced by that MagicPng entry's iHaveFrame.
                    if (!MagicTools.f_CheckIsMagic2(tMagicDT.ACThit))
                    {
                        int iId = ccMath.atoi(tMagicDT.ACThit);
                        if (iId > 0)
                        {
                            MagicPngDT tMagicPngDT = glo_Main.GetInstance().m_SC_Pool.m_MagicPngSC.f_Get(iId);
                            if (tMagicPngDT == null)
                            {
                                MessageBox.ASSERT("MagicPng无此技能对应的命中特效信息 " + tMagicDT.Id);
                            }
                            else
                            {
                                tMagicDT.aFrame[1] = tMagicPngDT.iHaveFrame;
                            }
                        }
                    }
                }

                tMagicDT.Property = ccMath.atoi(tData[index++]);
                tMagicDT.BasicType = ccMath.atoi(tData[index++]);
                tMagicDT.Priority = ccMath.atoi(tData[index++]);
                tMagicDT.fCastingTime = ccMath.atof(tData[index++]);
                tMagicDT.fCoolDown = ccMath.atof(tData[index++]);
                tMagicDT.fCastingRange = ccMath.atof(tData[index++]);
                tMagicDT.fEffectRange = ccMath.atof(tData[index++]);

                // Up to three ";"-separated casting types are read. With two parts, CastingType2
                // keeps its default 0, so "5;7" gives 5, 7 and 0.
                aTemp = tData[index++];
                if (aTemp == "0" || aTemp == string.Empty)
                {
                    tMagicDT.CastingType = 0;
                    tMagicDT.CastingType1 = 0;
                    tMagicDT.CastingType2 = 0;
                }
                else
                {
                    int[] arrayCast = ccMath.f_String2ArrayInt(aTemp, ";");
                    if (arrayCast.Length == 3)
                    {
                        tMagicDT.CastingType = arrayCast[0];
                        tMagicDT.CastingType1 = arrayCast[1];
                        tMagicDT.CastingType2 = arrayCast[2];
                    }
                    else if (arrayCast.Length == 2)
                    {
                        tMagicDT.CastingType = arrayCast[0];
                        tMagicDT.CastingType1 = arrayCast[1];
                    }
                    else
                    {
                        tMagicDT.CastingType = arrayCast[0];
                        tMagicDT.CastingType1 = 0;
                        tMagicDT.CastingType2 = 0;
                    }
                }

                // Both damage columns stay as "#"-split strings for later parsing.
                tMagicDT.SpellDamage = ccMath.f_String2ArrayString(tData[index++], "#");
                tMagicDT.PointDamage = ccMath.f_String2ArrayString(tData[index++], "#");
                tMagicDT.BuffOdds = ccMath.atof(tData[index++]);

                // Reads "#"-separated "target;buffId" pairs. Index n of aTartget pairs with index
                // n of aBuff, so "1;300#5;301" gives targets [1,5] with buffs 300 and 301. An
                // empty value or "0" leaves both arrays null.
                aTemp = tData[index++];
                if (aTemp != string.Empty && aTemp != "0")
                {
                    string[] aBuffTemp = ccMath.f_String2ArrayString(aTemp, "#");
                    tMagicDT.aTartget = new int[aBuffTemp.Length];
                    tMagicDT.aBuff = new BuffDT[aBuffTemp.Length];
                    for (int n = 0; n < aBuffTemp.Length; ++n)
                    {
                        string[] aSpellDot = ccMath.f_String2ArrayString(aBuffTemp[n], ";");

                        tMagicDT.aTartget[n] = ccMath.atoi(aSpellDot[0]);
                        tMagicDT.aBuff[n] = glo_Main.GetInstance().m_SC_Pool.m_BuffSC.f_Get(ccMath.atoi(aSpellDot[1]));

                        if (tMagicDT.aBuff[n] == null)
                        {
                            MessageBox.ASSERT(tMagicDT.Id + " 技能脚本中未找到相应的BUF脚本信息 " + aSpellDot[1]);
                        }

                        // The skill is marked as a rebirth skill as soon as any of its buffs is
                        // one.
                        if (tMagicDT.aBuff[n].m_bIsReBirth && !tMagicDT.m_bIsReBirth)
                        {
                            tMagicDT.m_bIsReBirth = true;
                        }
                    }
                }

                tMagicDT.GetClass = ccMath.atoi(tData[index++]);

                // Expects "attack;hit" sound ids. An empty value or "0" gives 0 for both.
                aTemp = tData[index++];
                if (aTemp != string.Empty && aTemp != "0")
                {
                    int[] arraySound = ccMath.f_String2ArrayInt(aTemp, ";");
                    tMagicDT.iMagicSound = arraySound[0];
                    tMagicDT.iMagicHitSound = arraySound[1];
                }
                else
                {
                    tMagicDT.iMagicSound = 0;
                    tMagicDT.iMagicHitSound = 0;
                }

                tMagicDT.iAckRoleType = ccMath.atoi(tData[index++]);
                tMagicDT.fSpeed = ccMath.atof(tData[index++]);
                tMagicDT.iAttackTarget = ccMath.atoi(tData[index++]);
                tMagicDT.iTimeMagic = ccMath.atoi(tData[index++]);

                m_aData.Add(tMagicDT.Id, tMagicDT);
            }
            catch
            {
                MessageBox.ASSERT("Magic脚本记录存在错误 " + tMagicDT.Id + " " + tMagicDT.strName);
            }
        }
    }

    /// <summary>
    /// @summary 查询技能脚本
    /// </summary>
    /// <returns>技能脚本信息</returns>
    /// <param name="iId">技能ID</param>
    public MagicDT f_Get(int iId)
    {
        MagicDT tMagicDT;
        // A missing id is logged and returns null.
        if (!m_aData.TryGetValue(iId, out tMagicDT))
        {
            MessageBox.ASSERT("无此技能信息" + iId);
            return null;
        }
        // MemberwiseClone makes the value fields of the result independent of the table. Arrays
        // such as aFrame, SpellDamage and aBuff, and the objects they refer to, are shared, so
        // changing them in place affects every later f_Get for that id.
        return tMagicDT.Clone();
    }
    #endregion
}
