/*
 * Holds death animation entries keyed by the effect id as a string; EffectSC registers them during
 * its parse. Sprite frames are cut lazily: the first f_GetDieSprite for an id loads the texture
 * from Resources and slices it, and later calls return the same cached list.
 */
using UnityEngine;
using System.Collections.Generic;
public class DieSC
{
    #region
    private Dictionary<string, DieDT> n_dicData = new Dictionary<string, DieDT>();
	//轴心点
    float pivotX = 0.5f;
    /// <summary>
    /// This value is left at 0, so each frame pivots at the horizontal centre of its bottom edge.
    /// </summary>
    float pivotY;
    #endregion
    #region 获取数据
    public void f_Save(EffectDT tEffectDT)
    {
        DieDT tDieDT;
        if (n_dicData.TryGetValue(tEffectDT.Id.ToString(), out tDieDT))
        {
            MessageBox.ASSERT("死亡动画ID出现重复 " + tEffectDT.Id);
            return;
        }
        tDieDT = new DieDT();
        tDieDT.m_EffectDT = tEffectDT;
        tDieDT.m_aDieSprite = new List<Sprite>();
        n_dicData.Add(tEffectDT.Id.ToString(), tDieDT);
    }
    public List<Sprite> f_GetDieSprite(int iId)
    {
        DieDT tDieDT;
        if (n_dicData.TryGetValue(iId.ToString(), out tDieDT))
        {
            // An empty list means the frames are not loaded yet; if the texture failed to load,
            // the list stays empty and loading is tried again on the next call.
            if (tDieDT.m_aDieSprite.Count == 0)
            {
                tDieDT.m_aDieSprite.AddRange(LoadDieSprite(tDieDT.m_EffectDT));
            }
            return tDieDT.m_aDieSprite;
        }
        return null;
    }
    List<Sprite> LoadDieSprite(EffectDT tEffectDT)
    {
        List<Sprite> _Sprites = new List<Sprite>();
        int _iSprite = tEffectDT.iACTrow;
        int _iSpriteRow = 1;
        // 通过 Resources 目录动态加载 png
        Texture2D tex2D;
        string _strPngPath = "Magic/" + tEffectDT.strIcon;
        tex2D = Resources.Load(_strPngPath) as Texture2D;
        if (tex2D == null)
        {
            MessageBox.ASSERT("LoadPng 加载死亡动画失败 " + _strPngPath);
            return _Sprites;
        }
        // The texture is one row of iACTrow equal-width frames. Example: a 512×128 texture with
        // iACTrow 4 gives four 128×128 rectangles at x 0, 128, 256 and 384. An iACTrow of 0 makes
        // this division throw.
        int _Wi = tex2D.width / _iSprite;
        int _He = tex2D.height / _iSpriteRow;
        for (int i=0; i< _iSprite; ++i)
        {
            Rect rm = new Rect(_Wi * i, _He * (_iSpriteRow-1), _Wi, _He);
            Sprite sprite = Sprite.Create(tex2D, rm, new Vector2(pivotX, pivotY), 100);
            _Sprites.Add(sprite);
        }
        return _Sprites;
    }
    #endregion
}
