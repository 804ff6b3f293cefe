/*
 * Builds and serves sprite frame lists for a character animation, one list per action. The f_Save*
 * methods cut a grid spritesheet Texture2D into Sprites, row by row, and append them to one
 * action's list. The f_Get* methods later pick a list by PlayerState or by a number and return one
 * frame, a frame count or a loop value. The loaders must run before the getters: every list starts
 * empty, and the die list is null until a die loader assigns it. The V2 loaders take the grid
 * shape and the per-row frame counts from a MagicPngDT description.
 */
using UnityEngine;
using System.Collections.Generic;

// 响应网络数据结构
#region 响应网络数据
//模型动画 DIE
public class AnimationDT
{
    /// <summary>
    /// Frame lists per action, indexed from 0 in the order the frames were cut, because the loaders
    /// append.
    /// </summary>
    public List<Sprite> m_aWait;
    public List<Sprite> m_aWalk;
    public List<Sprite> m_aAttack;
    public List<Sprite> m_aMagic1;
    public List<Sprite> m_aMagic2;
    public List<Sprite> m_aMagic3;
    public List<Sprite> m_aMagic4;
    public List<Sprite> m_aMagic5;
    /// <summary>
    /// The constructor does not create this list; it stays null until f_SaveBuildDie or
    /// f_SaveRoleDie assigns it.
    /// </summary>
    public List<Sprite> m_aDieSprite;

    /// <summary>
    /// Frames for the five magic-wait states, filled by SaveMagicWait from a chosen column span
    /// rather than a whole row.
    /// </summary>
    public List<Sprite> m_aMagicWait1;
    public List<Sprite> m_aMagicWait2;
    public List<Sprite> m_aMagicWait3;
    public List<Sprite> m_aMagicWait4;
    public List<Sprite> m_aMagicWait5;
    /// <summary>
    /// Loop values that f_GetLoop returns; each defaults to 1 and the matching loader overwrites
    /// it.
    /// </summary>
    public int m_iWaitLoop = 1;
    public int m_iWalkLoop = 1;
    public int m_iAttackLoop = 1;
    public int m_iMagicLoop1 = 1;
    public int m_iMagicLoop2 = 1;
    public int m_iMagicLoop3 = 1;
    public int m_iMagicLoop4 = 1;
    public int m_iMagicLoop5 = 1;
    /// <summary>
    /// Creates every frame list except m_aDieSprite, so counting a list before any loader runs
    /// gives 0 rather than a null dereference.
    /// </summary>
    public AnimationDT()
    {
        m_aWait = new List<Sprite>(); m_aWalk = new List<Sprite>(); m_aAttack = new List<Sprite>();
        m_aMagic1 = new List<Sprite>(); m_aMagic2 = new List<Sprite>(); m_aMagic3 = new List<Sprite>();
        m_aMagic4 = new List<Sprite>(); m_aMagic5 = new List<Sprite>();
        m_aMagicWait1 = new List<Sprite>(); m_aMagicWait2 = new List<Sprite>(); m_aMagicWait3 = new List<Sprite>();
        m_aMagicWait4 = new List<Sprite>(); m_aMagicWait5 = new List<Sprite>(); ;
    }
    //根据状态获取
    public Sprite f_GetSprite(PlayerState _PlayerState, int iIndex)
    {
        // Maps the state to its list and indexes it directly. The index must be below
        // f_GetSpriteNum for the same state, or the List indexer throws
        // ArgumentOutOfRangeException. A dieing lookup needs m_aDieSprite assigned first.
        if (_PlayerState == PlayerState.idle)
        {
            return m_aWait[iIndex];
        }
        else if (_PlayerState == PlayerState.walking)
        {
            return m_aWalk[iIndex];
        }
        else if (_PlayerState == PlayerState.attacking)
        {
            return m_aAttack[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattacking1)
        {
            return m_aMagic1[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattacking2)
        {
            return m_aMagic2[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattacking3)
        {
            return m_aMagic3[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattacking4)
        {
            return m_aMagic4[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattacking5)
        {
            return m_aMagic5[iIndex];
        }
        else if (_PlayerState == PlayerState.dieing)
        {
            return m_aDieSprite[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattackingwait1)
        {
            return m_aMagicWait1[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattackingwait2)
        {
            return m_aMagicWait2[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattackingwait3)
        {
            return m_aMagicWait3[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattackingwait4)
        {
            return m_aMagicWait4[iIndex];
        }
        else if (_PlayerState == PlayerState.magicattackingwait5)
        {
            return m_aMagicWait5[iIndex];
        }

        // A state with no list here falls through to null.
        return null;
    }

    //根据状态获取
    public Sprite f_GetSprite(int iMainIndex, int iIndex)
    {
        // Numeric lookup: 1 is wait, 2 is walk, and 3 to 7 are magic 1 to 5. The attack, die and
        // magic-wait lists have no number here, and any other number gives null.
        if (iMainIndex == 1)
        {
            return m_aWait[iIndex];
        }
        else if (iMainIndex == 2)
        {
            return m_aWalk[iIndex];
        }
        else if (iMainIndex == 3)
        {
            return m_aMagic1[iIndex];
        }
        else if (iMainIndex == 4)
        {
            return m_aMagic2[iIndex];
        }
        else if (iMainIndex == 5)
        {
            return m_aMagic3[iIndex];
        }
        else if (iMainIndex == 6)
        {
            return m_aMagic4[iIndex];
        }
        else if (iMainIndex == 7)
        {
            return m_aMagic5[iIndex];
        }

        return null;
    }

    /// <summary>
    /// Frame count with the same numbering as the numeric f_GetSprite. Any other number gives 0, so
    /// a caller looping from 0 to the count reads nothing.
    /// </summary>
    public int f_GetSpriteNum(int iMainIndex, int iIndex)
    {
        if (iMainIndex == 1)
        {
            return m_aWait.Count;
        }
        else if (iMainIndex == 2)
        {
            return m_aWalk.Count;
        }
        else if (iMainIndex == 3)
        {
            return m_aMagic1.Count;
        }
        else if (iMainIndex == 4)
        {
            return m_aMagic2.Count;
        }
        else if (iMainIndex == 5)
        {
            return m_aMagic3.Count;
        }
        else if (iMainIndex == 6)
        {
            return m_aMagic4.Count;
        }
        else if (iMainIndex == 7)
        {
            return m_aMagic5.Count;
        }
        return 0;
    }
    /// <summary>
    /// Frame count for a state, from the same list f_GetSprite indexes for that state. An unknown
    /// state gives 0, and dieing reads m_aDieSprite.Count, so a die loader must have run.
    /// </summary>
    public int f_GetSpriteNum(PlayerState _PlayerState, int iIndex)
    {
        if (_PlayerState == PlayerState.idle)
        {
            return m_aWait.Count;
        }
        else if (_PlayerState == PlayerState.walking)
        {
            return m_aWalk.Count;
        }
        else if (_PlayerState == PlayerState.attacking)
        {
            return m_aAttack.Count;
        }
        else if (_PlayerState == PlayerState.magicattacking1)
        {
            return m_aMagic1.Count;
        }
        else if (_PlayerState == PlayerState.magicattacking2)
        {
            return m_aMagic2.Count;
        }
        else if (_PlayerState == PlayerState.magicattacking3)
        {
            return m_aMagic3.Count;
        }
        else if (_PlayerState == PlayerState.magicattacking4)
        {
            return m_aMagic4.Count;
        }
        else if (_PlayerState == PlayerState.magicattacking5)
        {
            return m_aMagic5.Count;
        }
        else if (_PlayerState == PlayerState.dieing)
        {
            return m_aDieSprite.Count;
        }
        else if (_PlayerState == PlayerState.magicattackingwait1)
        {
            return m_aMagicWait1.Count;
        }
        else if (_PlayerState == PlayerState.magicattackingwait2)
        {
            return m_aMagicWait2.Count;
        }
        else if (_PlayerState == PlayerState.magicattackingwait3)
        {
            return m_aMagicWait3.Count;
        }
        else if (_PlayerState == PlayerState.magicattackingwait4)
        {
            return m_aMagicWait4.Count;
        }
        else if (_PlayerState == PlayerState.magicattackingwait5)
        {
            return m_aMagicWait5.Count;
        }

        return 0;
    }
    /// <summary>
    /// For idle, walking, attacking and magic 1 to 5 this returns the value the loaders stored.
    /// Dieing is fixed at 1, the five magic-wait states give -99, the same literal the sheet
    /// loaders test iA against, and any other state gives 0.
    /// </summary>
    public int f_GetLoop(PlayerState _PlayerState)
    {
        if (_PlayerState == PlayerState.idle)
        {
            return m_iWaitLoop;
        }
        else if (_PlayerState == PlayerState.walking)
        {
            return m_iWalkLoop;
        }
        else if (_PlayerState == PlayerState.attacking)
        {
            return m_iAttackLoop;
        }
        else if (_PlayerState == PlayerState.magicattacking1)
        {
            return m_iMagicLoop1;
        }
        else if (_PlayerState == PlayerState.magicattacking2)
        {
            return m_iMagicLoop2;
        }
        else if (_PlayerState == PlayerState.magicattacking3)
        {
            return m_iMagicLoop3;
        }
        else if (_PlayerState == PlayerState.magicattacking4)
        {
            return m_iMagicLoop4;
        }
        else if (_PlayerState == PlayerState.magicattacking5)
        {
            return m_iMagicLoop5;
        }
        else if (_PlayerState == PlayerState.dieing)
        {
            return 1;
        }
        else if (_PlayerState == PlayerState.magicattackingwait1)
        {
            return -99;
        }
        else if (_PlayerState == PlayerState.magicattackingwait2)
        {
            return -99;
        }
        else if (_PlayerState == PlayerState.magicattackingwait3)
        {
            return -99;
        }
        else if (_PlayerState == PlayerState.magicattackingwait4)
        {
            return -99;
        }
        else if (_PlayerState == PlayerState.magicattackingwait5)
        {
            return -99;
        }

        return 0;
    }
    //原始
    public bool f_SaveWait(Texture2D _spriteTexture, int cols, int rows, int[] aAnimFrame, int iLoop, int iA, float pivotX = 0.5f, float pivotY = 0)
    {
        // Cuts row 0 of a cols x rows grid into aAnimFrame[0] sprites and appends them to m_aWait.
        // The row is always 0, so the check below fails only when rows is 0 or negative.
        int iReadRow = 0;
        if (iA == -99) iReadRow = 0;
        if (iReadRow >= rows)
        {
            MessageBox.DEBUG("f_SaveWait ERO查对PNG资源");
            return false;
        }

        // Integer division gives the cell size: a 512 x 256 sheet with cols 8 and rows 4 gives 64
        // x 64 cells. Leftover pixels from an uneven split are never sampled.
        int iwidthEach = _spriteTexture.width / cols;
        int iheightEach = _spriteTexture.height / rows;

        for (int i = 0; i < aAnimFrame[iReadRow]; i++)
        {
            // Texture y counts up from the bottom, so sheet row r, counted from the top, starts at
            // cellHeight * (rows - r - 1). With rows 4 and 64-pixel cells, row 0 starts at y 192.
            Rect r = new Rect(iwidthEach * i, iheightEach * (rows - iReadRow - 1), iwidthEach, iheightEach);
            // The pivot defaults to bottom centre (0.5, 0). 100 is the pixels-per-unit, so a
            // 64-pixel cell is 0.64 world units tall.
            Sprite sprite = Sprite.Create(_spriteTexture, r, new Vector2(pivotX, pivotY), 100f);
            // Frames are appended, not replaced, so loading the same sheet twice doubles the list.
            m_aWait.Add(sprite);
        }
        m_iWaitLoop = iLoop;
        return true;
    }
    /// <summary>
    /// Replaces the die list with whatever the die pool returns for this id instead of cutting a
    /// sheet. f_SaveRoleDie does the same lookup, and both return true whatever comes back.
    /// </summary>
    public bool f_SaveBuildDie(int iDieId)
    {
        m_aDieSprite = glo_Main.GetInstance().m_SC_Pool.m_DieSC.f_GetDieSprite(iDieId);
        return true;
    }
    public bool f_SaveRoleDie(int iDieId)
    {
        m_aDieSprite = glo_Main.GetInstance().m_SC_Pool.m_DieSC.f_GetDieSprite(iDieId);
        return true;
    }
    public bool f_SaveWalk(Texture2D _spriteTexture, int cols, int rows, int[] aAnimFrame, int iLoop, int iA, float pivotX = 0.5f, float pivotY = 0)
    {
        // Walk uses row 1 and aAnimFrame[1]. The frame count is read before the iA test, so with
        // iA == -99 the loader cuts row 0 but still takes aAnimFrame[1] frames. In both cases
        // aAnimFrame needs at least two entries.
        int iReadRow = 1;
        int iFrame = aAnimFrame[iReadRow];
        if (iA == -99) iReadRow = 0;
        // Unless iA is -99, this needs rows of at least 2.
        if (iReadRow >= rows)
        {
            MessageBox.DEBUG("f_SaveWalk ERO查对PNG资源");

            return false;
        }

        int iwidthEach = _spriteTexture.width / cols;
        int iheightEach = _spriteTexture.height / rows;
        for (int i = 0; i < iFrame; i++)
        {
            Rect r = new Rect(iwidthEach * i, iheightEach * (rows - iReadRow - 1), iwidthEach, iheightEach);
            Sprite sprite = Sprite.Create(_spriteTexture, r, new Vector2(pivotX, pivotY), 100f);
            m_aWalk.Add(sprite);
        }
        m_iWalkLoop = iLoop;
        return true;
    }
    public bool f_SaveAttack(Texture2D _spriteTexture, int cols, int rows, int[] aAnimFrame, int iLoop, int iA, float pivotX = 0.5f, float pivotY = 0)
    {
        // Attack uses row 2 and aAnimFrame[2], with the same early read of the frame count as
        // f_SaveWalk. It needs rows of at least 3 unless iA is -99.
        int iReadRow = 2;
        int iFrame = aAnimFrame[iReadRow];
        if (iA == -99) iReadRow = 0;
        if (iReadRow >= rows)
        {
            MessageBox.DEBUG("f_SaveAttack ERO查对PNG资源");

            return false;
        }
        int iwidthEach = _spriteTexture.width / cols;
        int iheightEach = _spriteTexture.height / rows;
        for (int i = 0; i < iFrame; i++)
        {
            Rect r = new Rect(iwidthEach * i, iheightEach * (rows - iReadRow - 1), iwidthEach, iheightEach);
            // Attack frames are always anchored at the cell centre (0.5, 0.5), unlike the
            // bottom-centre default of the other loaders.
            Sprite sprite = Sprite.Create(_spriteTexture, r, new Vector2(0.5f, 0.5f), 100f);

            m_aAttack.Add(sprite);
        }
        m_iAttackLoop = iLoop;
        return true;
    }


    /// <summary>
    /// Loads magic 1 to rows - 2 through SaveMagic, which reads row magic + 1. For example, rows 5
    /// loads magic 1, 2 and 3 from rows 2, 3 and 4, so magic 1 shares row 2 with f_SaveAttack. The
    /// loop stops at the first failure and leaves the earlier lists filled, and aAnimFrame needs at
    /// least rows entries.
    /// </summary>
    public bool f_SaveMagic(Texture2D _spriteTexture, int cols, int rows, int[] aAnimFrame, int iLoop)
    {
        for (int i = 1; i <= (rows - 2); i++)
        {
            if (SaveMagic(_spriteTexture, cols, rows, i, aAnimFrame, iLoop) == false)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Wrapper for SaveMagicWait. iIndex is zero-based (0 fills m_aMagicWait1, 4 fills
    /// m_aMagicWait5), and iReadRow is one-based from the top of the sheet.
    /// </summary>
    public bool f_SaveMagicWait(int iIndex, int iReadRow, Texture2D _spriteTexture, int cols, int rows, int iMagicWaitFrameNumS, int iMagicWaitFrameNumE)
    {
        if (SaveMagicWait(_spriteTexture, cols, rows, iIndex, iReadRow, iMagicWaitFrameNumS, iMagicWaitFrameNumE) == false)
        {
            return false;
        }
        return true;
    }
    //保存等待技能
    bool SaveMagicWait(Texture2D _spriteTexture, int cols, int rows, int iMagicIndex, int iReadRow, int iMagicWaitFrameNumS, int iMagicWaitFrameNumE, float pivotX = 0.5f, float pivotY = 0)
    {
        // Converts the one-based row to zero-based: iReadRow 3 takes frames from the third row
        // down.
        int iReadRow1 = iReadRow - 1;
        // Moves the zero-based index onto the 1 to 5 numbering used by the branches below. Any
        // other value cuts sprites but stores none.
        iMagicIndex = iMagicIndex + 1;
        if (iReadRow1 >= rows)
        {
            return false;
        }

        int iwidthEach = _spriteTexture.width / cols;
        int iheightEach = _spriteTexture.height / rows;

        // Start and end are both one-based and inclusive. With S 3 and E 5 the loop cuts columns
        // 2, 3 and 4, three frames. S equal to E gives one frame, and S above E gives none.
        iMagicWaitFrameNumS--;

        for (int i = iMagicWaitFrameNumS; i < iMagicWaitFrameNumE; i++)
        {
            Rect r = new Rect(iwidthEach * i, iheightEach * (rows - iReadRow1 - 1), iwidthEach, iheightEach);
            Sprite sprite = Sprite.Create(_spriteTexture, r, new Vector2(pivotX, pivotY), 100f);
            if (iMagicIndex == 1)
            {
                m_aMagicWait1.Add(sprite);
            }
            else if (iMagicIndex == 2)
            {
                m_aMagicWait2.Add(sprite);
            }
            else if (iMagicIndex == 3)
            {
                m_aMagicWait3.Add(sprite);
            }
            else if (iMagicIndex == 4)
            {
                m_aMagicWait4.Add(sprite);
            }
            else if (iMagicIndex == 5)
            {
                m_aMagicWait5.Add(sprite);
            }
        }
        // No loop value is stored for magic-wait frames, because f_GetLoop returns a fixed value
        // for those states.
        return true;
    }
    bool SaveMagic(Texture2D _spriteTexture, int cols, int rows, int iMagicIndex, int[] aAnimFrame, int iLoop, float pivotX = 0.5f, float pivotY = 0)//原始
    {
        // Magic n reads row n + 1, which leaves rows 0 and 1 to wait and walk. The check never
        // trips when f_SaveMagic is the caller, because its loop keeps the row at rows - 1 or
        // below.
        int iReadRow = 1 + iMagicIndex;
        if (iReadRow >= rows)
        {
            return false;
        }

        int iwidthEach = _spriteTexture.width / cols;
        int iheightEach = _spriteTexture.height / rows;
        for (int i = 0; i < aAnimFrame[iReadRow]; i++)
        {
            Rect r = new Rect(iwidthEach * i, iheightEach * (rows - iReadRow - 1), iwidthEach, iheightEach);
            Sprite sprite = Sprite.Create(_spriteTexture, r, new Vector2(pivotX, pivotY), 100f);
            // The loop value is written once per frame, so a row with zero frames leaves that
            // magic's loop unchanged. For indices above 5 the sprites are cut but go into no list.
            if (iMagicIndex == 1)
            {
                m_aMagic1.Add(sprite);
                m_iMagicLoop1 = iLoop;
            }
            else if (iMagicIndex == 2)
            {
                m_aMagic2.Add(sprite);
                m_iMagicLoop2 = iLoop;
            }
            else if (iMagicIndex == 3)
            {
                m_aMagic3.Add(sprite);
                m_iMagicLoop3 = iLoop;
            }
            else if (iMagicIndex == 4)
            {
                m_aMagic4.Add(sprite);
                m_iMagicLoop4 = iLoop;
            }
            else if (iMagicIndex == 5)
            {
                m_aMagic5.Add(sprite);
                m_iMagicLoop5 = iLoop;
            }
        }
        return true;
    }
    //新版保存序列帧
    bool SaveNewFrame(MagicPngDT tMagicPngDT, List<Sprite> aFrame, Texture2D _spriteTexture, int iLoop, int iA, float pivotX = 0.5f, float pivotY = 0)//原始
    {
        // A null description logs and returns false before the texture is touched. The V2 callers
        // then assert but still report success.
        if (tMagicPngDT == null)
        {
            MessageBox.DEBUG("没有图行脚本");
            return false;
        }
        int cols = tMagicPngDT.iW;
        int rows = tMagicPngDT.iH;
        int iwidthEach = _spriteTexture.width / cols;
        int iheightEach = _spriteTexture.height / rows;

        //去的行动
        int iFrame;
        int n;
        //去行动总帧数
        int[] aAllFrame = ccMath.f_String2ArrayInt(tMagicPngDT.KeyFrame, ";");
        for (int i = 0; i < aAllFrame.Length; i++)
        {
            iFrame = aAllFrame[i];
            //取行动每帧信息
            for (n = 0; n < iFrame; n++)
            {
                Rect r = new Rect(iwidthEach * n, iheightEach * (rows - i - 1), iwidthEach, iheightEach);
                Sprite sprite = Sprite.Create(_spriteTexture, r, new Vector2(pivotX, pivotY), 100f);
                aFrame.Add(sprite);
            }
        }
        return true;
    }
    //原始
    public bool f_SaveWaitV2(MagicDT tMagicDT, Texture2D _spriteTexture, int cols, int rows, int[] aAnimFrame, int iLoop, int iA, float pivotX = 0.5f, float pivotY = 0)
    {
        // Fills m_aWait from the ACTc description. If the description is missing it asserts and
        // leaves the list as it was, but still sets the loop and returns true.
        if (SaveNewFrame(tMagicDT.m_MagicPngDT_ACTc, m_aWait, _spriteTexture, iLoop, iA, pivotX, pivotY) == false)
        {
            MessageBox.ASSERT("飞出没有图行脚本" + tMagicDT.Id + " " + tMagicDT.ACTc);
        }

        m_iWaitLoop = iLoop;
        return true;
    }

    public bool f_SaveWalkV2(MagicDT tMagicDT, Texture2D _spriteTexture, int cols, int rows, int[] aAnimFrame, int iLoop, int iA, float pivotX = 0.5f, float pivotY = 0)
    {
        // Same pattern for walk, fed by the ACThit description.
        if (SaveNewFrame(tMagicDT.m_MagicPngDT_ACThit, m_aWalk, _spriteTexture, iLoop, iA, pivotX, pivotY) == false)
        {
            MessageBox.ASSERT("命中没有图行脚本" + tMagicDT.Id + " " + tMagicDT.ACThit);
        }
        m_iWalkLoop = iLoop;
        return true;
    }

    public bool f_SaveAttackV2(MagicDT tMagicDT, Texture2D _spriteTexture, int cols, int rows, int[] aAnimFrame, int iLoop, int iA, float pivotX = 0.5f, float pivotY = 0)
    {
        // Same pattern for attack, from the ACTb description. Unlike f_SaveAttack, these frames
        // keep the pivotX and pivotY passed in.
        if (SaveNewFrame(tMagicDT.m_MagicPngDT_ACTb, m_aAttack, _spriteTexture, iLoop, iA, pivotX, pivotY) == false)
        {
            MessageBox.ASSERT("返回没有图行脚本" + tMagicDT.Id + " " + tMagicDT.ACTb);
        }

        m_iAttackLoop = iLoop;
        return true;
    }

}
#endregion
