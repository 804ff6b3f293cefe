// Stand-in for NGUI (Tasharen's UI library): sprite widgets (UIBasicSprite, UISprite, UI2DSprite, UITexture),
// the atlas (UIAtlas, UISpriteData) and the frame animation UI2DSpriteAnimation. They keep what they show.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    [SerializeField] float mFill = 1f;

    public float fillAmount
    {
        get { return mFill; }
        set { mFill = System.Math.Clamp(value, 0f, 1f); }
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    public override string HostText()
    {
        return string.IsNullOrEmpty(spriteName) ? null : spriteName;
    }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
    public Sprite nextSprite;   // shown from the next frame on

    void Update()
    {
        if (nextSprite != null)
        {
            sprite2D = nextSprite;
            nextSprite = null;
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (sprite2D != null)
            SetDimensions((int)sprite2D.rect.width, (int)sprite2D.rect.height);
    }
}

public class UITexture : UIBasicSprite
{
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture != null)
            SetDimensions(mainTexture.width, mainTexture.height);
    }
}

public class UISpriteData
{
    public string name;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

// plays its frames on the UI2DSprite of its object, framerate frames a second; stops after the last frame
// unless loop is set (no frames: stops at once)
public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framerate = 20;
    public bool loop;
    public Sprite[] frames;
    bool mPlaying;
    float mTime;

    public bool isPlaying { get { return mPlaying; } }

    public void Play()
    {
        mPlaying = true;
    }

    public void ResetToBeginning()
    {
        mTime = 0f;
        ShowFrame(0);
    }

    void Update()
    {
        if (!mPlaying) return;
        int count = frames == null ? 0 : frames.Length;
        mTime += Time.deltaTime;
        int index = framerate > 0 ? (int)(mTime * framerate) : 0;
        if (index >= count)
        {
            if (loop && count > 0) index %= count;
            else { mPlaying = false; index = count - 1; }
        }
        ShowFrame(index);
    }

    void ShowFrame(int index)
    {
        UI2DSprite target = GetComponent<UI2DSprite>();
        if (target != null && frames != null && index >= 0 && index < frames.Length)
            target.sprite2D = frames[index];
    }
}
