/*
 * Builds and caches one AnimationDT per magic id for reuse in battle. The two public loaders check
 * a string-keyed dictionary first. Only on a miss do they call the matching private builder, which
 * loads up to three textures under the "Magic/" resource path, feeds them to the AnimationDT save
 * methods and stores the result through Save. Both loaders share the same dictionary, so an id
 * built by one path is returned as-is by the other. After f_Destory the dictionary is null, and
 * each method creates it again on its next use.
 */
using UnityEngine;

/// <summary>
/// 动画集合，动态生成
/// 用于战斗中多个地方重复使用同一个动画
/// </summary>
public class AnimationPool
{
    /// <summary>
    /// The key is the magic id as decimal text, e.g. id 1203 is stored under "1203"; the value
    /// pairs that id with its built animation.
    /// </summary>
    System.Collections.Generic.Dictionary<string, AnimationPoolDT> n_dicData = new System.Collections.Generic.Dictionary<string, AnimationPoolDT>();
    public AnimationPool()
    {
    }
    /// <summary>
    /// 冲GpToSc加载一个DT
    /// </summary>
    public AnimationDT f_LoadMagicV2(MagicDT tMagicDT, string ACTc,string ACThit,string ACTb, int[] aAnimFrame)
    {
        if (n_dicData == null)
        {
            n_dicData = new System.Collections.Generic.Dictionary<string, AnimationPoolDT>();
        }
        AnimationPoolDT tAnimationPoolDT;
        // A hit returns the cached animation and ignores the name and frame arguments, so a
        // changed frame setup for an id already loaded is not picked up until f_Destory.
        if (n_dicData.TryGetValue(tMagicDT.Id.ToString(), out tAnimationPoolDT))
        {
            return tAnimationPoolDT.m_AnimationDT;
        }
        // On a miss this builds, caches and returns the animation; if any texture fails the result
        // is null and nothing is cached, so the next call tries again.
        return LoadMagicV2(tMagicDT, ACTc, ACThit, ACTb, aAnimFrame);
    }
    /// <summary>
    /// 冲GpToSc加载一个DT
    /// </summary>
    public AnimationDT f_LoadMagic(int iMagicId, string ACTc,string ACThit,string ACTb, int[] aAnimFrame)
    {
        if (n_dicData == null)
        {
            n_dicData = new System.Collections.Generic.Dictionary<string, AnimationPoolDT>();
        }
        AnimationPoolDT tAnimationPoolDT;
        if (n_dicData.TryGetValue(iMagicId.ToString(), out tAnimationPoolDT))
        {
            return tAnimationPoolDT.m_AnimationDT;
        }
        // Same cache check as f_LoadMagicV2, but a miss builds through LoadMagic, which never uses
        // the per-png data of a MagicDT.
        return LoadMagic(iMagicId, ACTc, ACThit, ACTb, aAnimFrame);
    }
    /// <summary>
    /// aAnimFrame needs at least three entries: index 0 is the frame count for the ACTc texture, 1
    /// for ACThit and 2 for ACTb, and a count of zero or less skips that texture. For example
    /// {8,0,6} loads Magic/ACTc and Magic/ACTb and leaves the hit part unset.
    /// </summary>
    AnimationDT LoadMagicV2(MagicDT tMagicDT, string ACTc,string ACThit,string ACTb, int[] aAnimFrame)
    {
        if (n_dicData == null)
        {
            n_dicData = new System.Collections.Generic.Dictionary<string, AnimationPoolDT>();
        }
        //加载动画
        Texture2D texturec = null;
        Texture2D texturehit = null;
        Texture2D texturea = null;

        string strResName;
        AnimationDT tAnimationDT = new AnimationDT();
        if (aAnimFrame[0] > 0)
        {
            if (ACTc == "0" || ACTc == string.Empty)
            {
                // Reports a frame count above zero paired with a resource name of "0" or empty.
                MessageBox.ASSERT("LoadMagicV2 加载魔法资源失败,资源与动画帧不一至:" + tMagicDT.Id + "-" + ACTc + "-" + aAnimFrame[0]);
            }
            strResName = "Magic/" + ACTc;
            texturec = ResLoad.LoadRes(strResName,true) as Texture2D;
            if (texturec == null)
            {
                MessageBox.ASSERT("LoadPng 加载失败 " + strResName);
                // A missing texture ends the whole build and discards any parts already saved into
                // tAnimationDT.
                return null;
            }
            // Without per-png data for this part the plain save method is used; otherwise the V2
            // overload receives the whole MagicDT.
            if(tMagicDT.m_MagicPngDT_ACTc == null)
            {
                tAnimationDT.f_SaveWait(texturec, aAnimFrame[0], 1, aAnimFrame, -99, -99, 0.5f, 0.5f);
            }
            else
            {
                tAnimationDT.f_SaveWaitV2(tMagicDT, texturec, aAnimFrame[0], 1, aAnimFrame,
                    -99, -99,
                    0.5f,
                    0.5f);
            }
        }
        if (aAnimFrame[1] > 0)
        {
            if (ACThit == "0" || ACThit == string.Empty)
            {
                MessageBox.ASSERT("1加载魔法资源失败,资源与动画帧不一至:" + tMagicDT.Id + "-" + ACThit + "-" + aAnimFrame[1]);
            }
            strResName = "Magic/" + ACThit;
            texturehit = ResLoad.LoadRes(strResName, true) as Texture2D;
            if (texturehit == null)
            {
                MessageBox.ASSERT("LoadPng 加载失败 " + strResName);
                return null;
            }
            if (tMagicDT.m_MagicPngDT_ACThit == null)
            {
                // In both builders the hit part is saved through the Walk methods, with 1 in the
                // fifth argument.
                tAnimationDT.f_SaveWalk(texturehit, aAnimFrame[1], 1, aAnimFrame, 1, -99, 0.5f, 0.5f);
            }
            else
            {
                tAnimationDT.f_SaveWalkV2(tMagicDT, texturehit, aAnimFrame[1], 1, aAnimFrame, 1, -99, 0.5f, 0.5f);
            }
        }
        if (aAnimFrame[2] > 0)
        {
            if (ACTb == "0" || ACTb == string.Empty)
            {
                MessageBox.ASSERT("2加载魔法资源失败,资源与动画帧不一至:" + tMagicDT.Id + "-" + ACTb + "-" + aAnimFrame[2]);
            }
            strResName = "Magic/" + ACTb;
            texturea = ResLoad.LoadRes(strResName, true) as Texture2D;
            if (texturea == null)
            {
                MessageBox.ASSERT("LoadPng 加载失败 " + strResName);
                return null;
            }

            if (tMagicDT.m_MagicPngDT_ACTb == null)
            {
                tAnimationDT.f_SaveAttack(texturea, aAnimFrame[2], 1, aAnimFrame, -99, -99, 0.5f, 0.5f);
            }
            else
            {
                tAnimationDT.f_SaveAttackV2(tMagicDT, texturea, aAnimFrame[2], 1, aAnimFrame, -99, -99, 0.5f, 0.5f);
            }
        }

        texturec = null;
        texturehit = null;
        texturea = null;
        // The animation is cached under the magic's Id only after every requested part has loaded.
        Save(tMagicDT.Id, tAnimationDT);
        return tAnimationDT;
    }
    AnimationDT LoadMagic(int iMagicId, string ACTc,string ACThit,string ACTb, int[] aAnimFrame)
    {
        if (n_dicData == null)
        {
            n_dicData = new System.Collections.Generic.Dictionary<string, AnimationPoolDT>();
        }
        //加载动画
        Texture2D texturec = null;
        Texture2D texturehit = null;
        Texture2D texturea = null;

        string strResName;
        AnimationDT tAnimationDT = new AnimationDT();
        if (aAnimFrame[0] > 0)
        {
            if (ACTc == "0" || ACTc == string.Empty)
            {
                MessageBox.ASSERT("加载魔法资源失败,资源与动画帧不一至:" + iMagicId + "-" + ACTc + "-" + aAnimFrame[0]);
            }
            strResName = "Magic/" + ACTc;
            texturec = ResLoad.LoadRes(strResName, true) as Texture2D;
            if (texturec == null)
            {
                MessageBox.ASSERT("LoadPng 加载失败 " + strResName);
                return null;
            }
            // Unlike LoadMagicV2, the wait part here is saved with 1 in the fifth argument instead
            // of -99.
            tAnimationDT.f_SaveWait(texturec, aAnimFrame[0], 1, aAnimFrame, 1, -99,
                0.5f,
                0.5f);
        }
        if (aAnimFrame[1] > 0)
        {
            if (ACThit == "0" || ACThit == string.Empty)
            {
                MessageBox.ASSERT("1加载魔法资源失败,资源与动画帧不一至:" + iMagicId + "-" + ACThit + "-" + aAnimFrame[1]);
            }
            strResName = "Magic/" + ACThit;
            texturehit = ResLoad.LoadRes(strResName, true) as Texture2D;
            if (texturehit == null)
            {
                MessageBox.ASSERT("LoadPng 加载失败 " + strResName);
                return null;
            }
            tAnimationDT.f_SaveWalk(texturehit, aAnimFrame[1], 1, aAnimFrame, 1, -99, 0.5f, 0.5f);
        }
        if (aAnimFrame[2] > 0)
        {
            if (ACTb == "0" || ACTb == string.Empty)
            {
                MessageBox.ASSERT("2加载魔法资源失败,资源与动画帧不一至:" + iMagicId + "-" + ACTb + "-" + aAnimFrame[2]);
            }
            strResName = "Magic/" + ACTb;
            texturea = ResLoad.LoadRes(strResName, true) as Texture2D;
            if (texturea == null)
            {
                MessageBox.ASSERT("LoadPng 加载失败 " + strResName);
                return null;
            }
            tAnimationDT.f_SaveAttack(texturea, aAnimFrame[2], 1, aAnimFrame, -99, -99, 0.5f, 0.5f);
        }

        texturec = null;
        texturehit = null;
        texturea = null;
        Save(iMagicId, tAnimationDT);
        return tAnimationDT;
    }
    /// <summary>
    /// 保存动画
    /// </summary>
    /// <param name="iMagicId">I magic identifier.</param>
    /// <param name="tAnimationDT">T animation dt.</param>
    private void Save(int iMagicId, AnimationDT tAnimationDT)
    {
        if (n_dicData == null)
        {
            n_dicData = new System.Collections.Generic.Dictionary<string, AnimationPoolDT>();
        }
        AnimationPoolDT tAnimationPoolDT;
        tAnimationPoolDT = new AnimationPoolDT();
        tAnimationPoolDT.m_iMagicId = iMagicId;
        tAnimationPoolDT.m_AnimationDT = tAnimationDT;
        // Dictionary.Add throws if the key already exists; the public loaders reach this point
        // only after a failed lookup for the same id.
        n_dicData.Add(tAnimationPoolDT.m_iMagicId.ToString(), tAnimationPoolDT);

    }
    public void f_Destory()
    {
        if (n_dicData != null)
        {
            // Clearing and then nulling drops every cached animation; any later load starts from
            // the empty dictionary that the null checks create.
            n_dicData.Clear();
            n_dicData = null;
        }
    }
}
