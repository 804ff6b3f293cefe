// Stand-in for NGUI (Tasharen's UI library): the text widget UILabel and the scrolling text list UITextList.
// The text is kept and shown by the host's "show" command.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
    /// <summary>
    /// A plain field here; in NGUI, text is a property whose setter marks the label as changed.
    /// </summary>
    public string text = "";
    public int fontSize = 16;
    public Color effectColor = new Color(0f, 0f, 0f);

    public override string HostText()
    {
        return text;
    }
}

// keeps the last paragraphHistory lines and writes them, one a line, into the UILabel of its object
public class UITextList : MonoBehaviour
{
    public int paragraphHistory = 100;
    readonly List<string> mLines = new List<string>();

    public void Add(string text)
    {
        mLines.Add(text);
        if (mLines.Count > paragraphHistory) mLines.RemoveRange(0, mLines.Count - paragraphHistory);
        UILabel label = GetComponent<UILabel>();
        if (label == null) label = gameObject.AddComponent<UILabel>();
        label.text = string.Join("\n", mLines);
    }
}
