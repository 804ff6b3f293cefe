// Stand-in for NGUI (Tasharen's UI library): the helpers NGUITools, NGUIMath, NGUIText, RealTime and the list
// BetterList<T>.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
    // a copy of prefab under parent, at the parent's origin with scale one
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate<GameObject>(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        MarkParentAsChanged(go);
        return go;
    }

    // the widgets under go look up their parent widget/panel again
    public static void MarkParentAsChanged(GameObject go)
    {
        foreach (UIRect rect in go.GetComponentsInChildren<UIRect>())
            rect.ParentChanged();
    }

    // NGUI plays UI sounds at the UI camera: here on the AudioSource of the UICamera's object (else the main camera's)
    public static AudioSource PlaySound(AudioClip clip)
    {
        Component at = Object.FindObjectOfType<UICamera>();
        if (at == null) at = Camera.main;
        if (clip == null || at == null) return null;
        AudioSource source = at.GetComponent<AudioSource>();
        if (source == null) source = at.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
        return source;
    }

    // both ends included
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    // an edited object is saved by the editor; in a player it only marks a widget changed (it looks up its parent again)
    public static void SetDirty(Object obj)
    {
        UIRect rect = obj as UIRect;
        if (rect != null) rect.ParentChanged();
    }
}

public static class NGUIMath
{
    // index wrapped into 0..length-1 (negative indexes count from the end)
    public static int RepeatIndex(int val, int max)
    {
        if (max < 1) return 0;
        while (val < 0) val += max;
        while (val >= max) val -= max;
        return val;
    }
}

public static class NGUIText
{
    // NGUI markup: [RRGGBB], [RRGGBBAA], [-], [b] [i] [u] [s] [c] [sub] [sup] [url=...] and their closing tags
    static readonly Regex mSymbols = new Regex(
        @"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?(?:b|i|u|s|c|sub|sup)|url=[^\]]*|/url)\]");

    public static string StripSymbols(string text)
    {
        return text == null ? null : mSymbols.Replace(text, "");
    }
}

public static class RealTime
{
    // the host's frames are real-time frames (nothing scales time)
    public static float deltaTime { get { return Time.deltaTime; } }
}

public class BetterList<T>
{
    public T[] buffer = new T[8];
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (size == buffer.Length) System.Array.Resize(ref buffer, buffer.Length * 2);
        buffer[size++] = item;
    }

    public void Clear()
    {
        size = 0;
    }
}
