/*
 * Parses the NPC script text into GameNpcDT records keyed by Id and answers lookups and level-up
 * chains over them. DispSaveData reads each row's columns in a fixed order through the instance
 * fields tData and index, which are reused for every row. It also unpacks compound columns such as
 * the four skill fields and the four wait-frame fields. f_Get is a plain dictionary read, and
 * f_GetNextLvDT follows iUpLvID links through f_Get while spending experience. Loading must finish
 * before either query can find anything.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NpcSC
{
    #region 数据
    /// <summary>
    /// Keyed by Id. A second row with an Id already present makes Add throw, so the catch logs it
    /// and the first row stays.
    /// </summary>
    Dictionary<int, GameNpcDT> m_aData = new Dictionary<int, GameNpcDT>();

    /// <summary>
    /// Scratch arrays for the four skill columns, overwritten for every row. Only the values copied
    /// out of them into the record are kept.
    /// </summary>
    int[] aMagic1;
    int[] aMagic2;
    int[] aMagic3;
    int[] aMagic4;
    #endregion

    public NpcSC()
    {

    }


    #region 读取数据
    /// <summary>
    ///  加载脚本
    /// </summary>
    public void f_LoadSCForData(string ppSQL)
    {
        DispSaveData(ppSQL);
    }

    /// <summary>
    ///  处理本地保存数据
    /// </summary>
    /// <param name="ppSQL">数据脚本</param>
    private void DispSaveData(string ppSQL)
    {
        //拆分数据
        string[] saveData = ppSQL.Split(new string[] { "1#QW" }, StringSplitOptions.None);

        string strId = string.Empty;//临时变量

        // 拆分每行数据
        string[] aData = saveData[1].Split(new string[] { "|" }, StringSplitOptions.None);
        // Empty rows are checked before the try, so they are logged with their row index instead
        // of an Id.
        for (int i = 0; i < aData.Length; ++i)
        {
            //空数据
            if (aData[i] == string.Empty)
            {
                MessageBox.DEBUG("1NPC脚本存在空记录 i = " + i);
                continue;
            }
            try
            {
                //分行 保存数据
                tData = aData[i].Split(new string[] { "@," }, StringSplitOptions.None);
                // Taken before any parsing so the catch can report which row failed. It holds the
                // raw text of the first column.
                strId = tData[0];
                // index and tData are instance fields reset here for each row, so their contents
                // belong only to the row currently being parsed.
                index = 0;//  全局变量的拆分index
                GameNpcDT tNpcDT = new GameNpcDT();
                tNpcDT.Id = ccMath.atoi(tData[index++]);
                if (!CheckEro.f_CheckId(tNpcDT.Id))
                {
                    MessageBox.DEBUG("NPC脚本Id错误");
                    continue;
                }
                tNpcDT.iTeamID = ccMath.atoi(tData[index++]);
                tNpcDT.strName = tData[index++];
                tNpcDT.Readme = tData[index++];
                tNpcDT.job = tData[index++];
                tNpcDT.NpcImage = ccMath.atoi(tData[index++]);
                tNpcDT.iNpcIcon = ccMath.atoi(tData[index++]);
                tNpcDT.iNpcBook = ccMath.atoi(tData[index++]); ;
                tNpcDT.iActId = ccMath.atoi(tData[index++]);
                tNpcDT.iACTrow = ccMath.atoi(tData[index++]);
                tNpcDT.ACTline = ccMath.atoi(tData[index++]);
                // The frame column is split on ";" and written by position into m_aAnimFrame. More
                // entries than that array holds throw and drop the whole row.
                aAinmFrame = tData[index++].Split(new string[] { ";" }, StringSplitOptions.None);
                for (int j = 0; j < aAinmFrame.Length; ++j)
                {
                    tNpcDT.m_aAnimFrame[j] = ccMath.atoi(aAinmFrame[j]);
                }
                tNpcDT.iEffectId = ccMath.atoi(tData[index++]);
                tNpcDT.iOBStype = ccMath.atoi(tData[index++]);
                tNpcDT.iAI = ccMath.atoi(tData[index++]);
                tNpcDT.iProperty = ccMath.atoi(tData[index++]);
                tNpcDT.iRace = ccMath.atoi(tData[index++]);

                tNpcDT.basicLV = ccMath.atoi(tData[index++]);
                tNpcDT.maxLV = ccMath.atoi(tData[index++]);

                tNpcDT.HP = ccMath.atoi(tData[index++]);
                tNpcDT.HPS = ccMath.atoi(tData[index++]);
                tNpcDT._FP = ccMath.atoi(tData[index++]);

                tNpcDT.fMoveSpeed = ccMath.atof(tData[index++]);

                tNpcDT.fViewSize = ccMath.atof(tData[index++]);
                tNpcDT.iMoveType = ccMath.atoi(tData[index++]);

                // Each skill column is a ";" list. Element 0 is the skill id, 1 the attack
                // animation, 2 the _v value, and an optional element 3 the _H value. A list with
                // fewer than three elements throws on the indexing below and the row is lost.
                aMagic1 = ccMath.f_String2ArrayInt(tData[index++], ";");
                aMagic2 = ccMath.f_String2ArrayInt(tData[index++], ";");
                aMagic3 = ccMath.f_String2ArrayInt(tData[index++], ";");
                aMagic4 = ccMath.f_String2ArrayInt(tData[index++], ";");

                tNpcDT.iMagicId1 = aMagic1[0];
                tNpcDT.iMagicId2 = aMagic2[0];
                tNpcDT.iMagicId3 = aMagic3[0];
                tNpcDT.iSpellH = aMagic4[0];

                tNpcDT.iAttackAnimation1 = aMagic1[1];
                tNpcDT.iAttackAnimation2 = aMagic2[1];
                tNpcDT.iAttackAnimation3 = aMagic3[1];
                tNpcDT.iAttackAnimation4 = aMagic4[1];

                tNpcDT.iMagicId1_v = aMagic1[2];
                tNpcDT.iMagicId2_v = aMagic2[2];
                tNpcDT.iMagicId3_v = aMagic3[2];
                tNpcDT.iSpellH_v = aMagic4[2];

                // When the fourth value is missing or 0, _H is set to -99, so 0 is never stored.
                // For example, "12;3;40" and "12;3;40;0" both give iMagicId1_H = -99, while
                // "12;3;40;7" gives 7.
                if (aMagic1.Length == 4)	//新增的第四个数
                {
                    tNpcDT.iMagicId1_H = aMagic1[3];
                    if (tNpcDT.iMagicId1_H == 0)
                        tNpcDT.iMagicId1_H = -99;
                }
                else
                    tNpcDT.iMagicId1_H = -99;

                if (aMagic2.Length == 4)
                {
                    tNpcDT.iMagicId2_H = aMagic2[3];
                    if (tNpcDT.iMagicId2_H == 0)
                        tNpcDT.iMagicId2_H = -99;
                }
                else
                    tNpcDT.iMagicId2_H = -99;

                if (aMagic3.Length == 4)
                {
                    tNpcDT.iMagicId3_H = aMagic3[3];
                    if (tNpcDT.iMagicId3_H == 0)
                        tNpcDT.iMagicId3_H = -99;
                }
                else
                    tNpcDT.iMagicId3_H = -99;

                // The same rule applies to the fourth skill column, which is stored in the iSpellH
                // fields.
                if (aMagic4.Length == 4)
                {
                    tNpcDT.iSpellH_H = aMagic4[3];
                    if (tNpcDT.iSpellH_H == 0)
                        tNpcDT.iSpellH_H = -99;
                }
                else
                    tNpcDT.iSpellH_H = -99;

                tNpcDT.CarryPoint = ccMath.atoi(tData[index++]);
                tNpcDT.iReviveTime = ccMath.atoi(tData[index++]);

                tNpcDT.iUpLvExp = ccMath.atoi(tData[index++]);
                tNpcDT.iUpLvID = ccMath.atoi(tData[index++]);

                tNpcDT.ReplaceID = tData[index++];

                tNpcDT.PileQuantity = ccMath.atoi(tData[index++]);
                tNpcDT.AdvancedStone = tData[index++];
                tNpcDT.AdvancedID = ccMath.atoi(tData[index++]);

                tNpcDT.Relive = ccMath.atoi(tData[index++]);
                tNpcDT.LvUpGoods = tData[index++];
                tNpcDT.DeathEffect = ccMath.atoi(tData[index++]);


                tNpcDT.aMoveVioce = ccMath.f_String2ArrayInt(tData[index++], ";");

                // Two ";" floats are multiplied by GloData.glo_fGameXYPos before storing, so fHead
                // and fFoot hold the scaled values. Fewer than two values throws and drops the
                // row.
                float[] aHead_Foot = ccMath.f_String2ArrayFloat(tData[index++], ";");
                tNpcDT.fHead = aHead_Foot[0] * GloData.glo_fGameXYPos;
                tNpcDT.fFoot = aHead_Foot[1] * GloData.glo_fGameXYPos;

                // Fresh four-slot arrays are created for each row, one slot for each of the
                // wait-frame columns that follow.
                tNpcDT.aMagicWait_Row = new int[4];
                tNpcDT.aMagicWait_FrameS = new int[4];
                tNpcDT.aMagicWait_FrameE = new int[4];

                string aTemp = tData[index++];
                // Text shorter than three characters, such as "" or "0", leaves slot 0 all zeros.
                // Otherwise the first three ";" values become row, start frame and end frame; for
                // example, "2;5;9" gives 2, 5 and 9. Longer text with fewer than three values
                // throws.
                if (aTemp.Length < 3)
                {
                    tNpcDT.aMagicWait_Row[0] = 0;
                    tNpcDT.aMagicWait_FrameS[0] = 0;
                    tNpcDT.aMagicWait_FrameE[0] = 0;
                }
                else
                {
                    int[] aWait = ccMath.f_String2ArrayInt(aTemp, ";");
                    tNpcDT.aMagicWait_Row[0] = aWait[0];
                    tNpcDT.aMagicWait_FrameS[0] = aWait[1];
                    tNpcDT.aMagicWait_FrameE[0] = aWait[2];
                }

                aTemp = tData[index++];
                if (aTemp.Length < 3)
                {
                    tNpcDT.aMagicWait_Row[1] = 0;
                    tNpcDT.aMagicWait_FrameS[1] = 0;
                    tNpcDT.aMagicWait_FrameE[1] = 0;
                }
                else
                {
                    int[] aWait = ccMath.f_String2ArrayInt(aTemp, ";");
                    tNpcDT.aMagicWait_Row[1] = aWait[0];
                    tNpcDT.aMagicWait_FrameS[1] = aWait[1];
                    tNpcDT.aMagicWait_FrameE[1] = aWait[2];
                }

                aTemp = tData[index++];
                if (aTemp.Length < 3)
                {
                    tNpcDT.aMagicWait_Row[2] = 0;
                    tNpcDT.aMagicWait_FrameS[2] = 0;
                    tNpcDT.aMagicWait_FrameE[2] = 0;
                }
                else
                {
                    int[] aWait = ccMath.f_String2ArrayInt(aTemp, ";");
                    tNpcDT.aMagicWait_Row[2] = aWait[0];
                    tNpcDT.aMagicWait_FrameS[2] = aWait[1];
                    tNpcDT.aMagicWait_FrameE[2] = aWait[2];
                }

                aTemp = tData[index++];
                if (aTemp.Length < 3)
                {
                    tNpcDT.aMagicWait_Row[3] = 0;
                    tNpcDT.aMagicWait_FrameS[3] = 0;
                    tNpcDT.aMagicWait_FrameE[3] = 0;
                }
                else
                {
                    int[] aWait = ccMath.f_String2ArrayInt(aTemp, ";");
                    tNpcDT.aMagicWait_Row[3] = aWait[0];
                    tNpcDT.aMagicWait_FrameS[3] = aWait[1];
                    tNpcDT.aMagicWait_FrameE[3] = aWait[2];
                }
                // Columns after the four wait-frame fields continue in order, and any extra
                // trailing columns are ignored.
                tNpcDT.iDieMagic = ccMath.atoi(tData[index++]);
                tNpcDT.iGoldCost = ccMath.atoi(tData[index++]);
                tNpcDT.EffectValue = ccMath.atoi(tData[index++]);

                tNpcDT.sUIVoice = tData[index++];
                tNpcDT.sChooseVoice = tData[index++];

                // The record is added only after every column has parsed, so a failure anywhere
                // leaves no partial record in the dictionary.
                m_aData.Add(tNpcDT.Id, tNpcDT);
            }
            catch
            {
                // Logged through ASSERT rather than DEBUG. strId identifies the row by its raw
                // first column.
                MessageBox.ASSERT("2NPC脚本错误, 角色 Id = " + strId);
            }

        }
    }
    /// <summary>
    /// Per-row parse state that DispSaveData reuses across loop iterations.
    /// </summary>
    private string[] aAinmFrame;
    private string[] tData;
    private int index;
    /// <summary>
    /// @summary 查询NPC脚本
    /// </summary>
    /// <returns>角色信息</returns>
    /// <param name="iId">角色Id</param>
    public GameNpcDT f_Get(int iId)
    {
        // Returns null when no row with that Id was loaded.
        GameNpcDT tNpcDT = null;
        m_aData.TryGetValue(iId, out tNpcDT);
        return tNpcDT;
    }

    /// <summary>
    /// @summary 获得下一等级脚本
    /// </summary>
    /// <param name="tMonsterPoolDT">怪物基础信息</param>
    /// <param name="iExp">经验值</param>
    /// <returns>下一等级脚本</returns>
    public GameNpcDT f_GetNextLvDT(MonsterPoolDT tMonsterPoolDT, int iExp)
    {
        // Starts from the monster's current record and its stored m_iExp. It climbs iUpLvID links
        // while the gained iExp plus the carried experience reaches the current level's iUpLvExp.
        // After each climb the spent amount is removed and the carried experience is reset to 0.
        // Example: m_iExp 30, iExp 100, and a current UpLvExp of 50 linked to B with UpLvExp 200.
        // Since 130 ≥ 50, it moves to B with iExp 80; since 80 < 200, B is returned.
        GameNpcDT tNpcDT = tMonsterPoolDT.m_GameNpcDT;
        int iExpTemp = 0;
        int iExpInit = tMonsterPoolDT.m_iExp;
        while (true)
        {
            iExpTemp = tNpcDT.iUpLvExp;
            if (iExp + iExpInit < iExpTemp)
                break;

            // An iUpLvID of 0 ends the chain, so the current record is returned even if experience
            // is left over.
            if (tNpcDT.iUpLvID == 0)
                return tNpcDT;

            tNpcDT = f_Get(tNpcDT.iUpLvID);
            // A link to an Id that was never loaded yields null rather than the last valid level.
            if (tNpcDT == null)
                return null;
            iExp -= (iExpTemp - iExpInit);
            iExpInit = 0;
        }
        return tNpcDT;
    }

    #endregion
}
