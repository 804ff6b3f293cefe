/*
 * Loads a list of words from a text asset, splitting on "、", into a static list that persists
 * across scene loads.
 */
using UnityEngine;
using ccU3DEngine;
using System.Linq.Expressions;
public class Pingbici: MonoBehaviour 
{

    public TextAsset m_TextAsset;
    /// <summary>
    /// Shared by every instance; it is created only once and added to, never cleared, so each Start
    /// call appends another copy of the words.
    /// </summary>
    public static BetterList<string> m_tBetterList;
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        LoadBlockedWords();
    }

    private void LoadBlockedWords()
    {
        if (m_TextAsset == null)
        {
            MessageBox.DEBUG("屏蔽词.txt不存在");
            return;
        }
        // Each "、"-separated entry becomes one list item.
        string[] ts = ccMath.f_String2ArrayString(m_TextAsset.text,"、");
        if (m_tBetterList == null)
        {
            m_tBetterList = new BetterList<string>();
        }
        foreach (string t in ts)
        {
            m_tBetterList.Add(t);
        }
    }
}
