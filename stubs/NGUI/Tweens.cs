// Stand-in for NGUI (Tasharen's UI library): tweens. UITweener moves a factor from 0 to 1 over duration seconds
// (after delay) in Update while enabled; TweenAlpha / TweenScale apply from..to at that factor. A Once tween
// disables itself at its end value and runs onFinished; Loop starts over, PingPong turns back.
// SpringPosition pulls a local position toward a target until it is there.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mFactor;
    float mDirection = 1f;
    float mWaited;

    protected abstract void OnUpdate(float factor);

    void Update()
    {
        float dt = Time.deltaTime;
        if (mWaited < delay)
        {
            mWaited += dt;
            if (mWaited < delay) return;
            dt = mWaited - delay;
        }
        mFactor += mDirection * (duration > 0f ? dt / duration : 1f);
        bool finished = false;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= (float)System.Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
        }
        else if (mFactor >= 1f || mFactor <= 0f)
        {
            mFactor = mFactor >= 1f ? 1f : 0f;
            finished = true;
        }
        OnUpdate(mFactor);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void PlayForward()
    {
        mDirection = 1f;
        enabled = true;
    }

    // back to the start value (from), waiting its delay again
    public void ResetToBeginning()
    {
        mWaited = 0f;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }
}

// alpha of the UIRect (widget or panel) on the same object
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float mValue = 1f;

    public float value
    {
        get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : mValue; }
        set { mValue = value; UIRect rect = GetComponent<UIRect>(); if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    // each frame closes 1 - e^(-strength * dt) of the distance; within 0.01 it snaps and stops
    void Update()
    {
        float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
        Vector3 p = Vector3.Lerp(transform.localPosition, target, t);
        if (Vector3.Distance(p, target) < 0.01f)
        {
            transform.localPosition = target;
            enabled = false;
            if (onFinished != null) onFinished();
            return;
        }
        transform.localPosition = p;
    }
}
