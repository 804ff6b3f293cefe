// Stand-in for NGUI (Tasharen's UI library): the text field UIInput. It keeps its value, runs onChange when the
// value changes and onSubmit when the host's "input" command types a line into it.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public bool isSelected;
    [SerializeField] string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    public override string HostText()
    {
        return mValue;
    }

    // typing a line: the field is selected, takes the text, then the line is submitted
    public override bool HostInput(string text)
    {
        isSelected = true;
        value = text;
        EventDelegate.Execute(onSubmit);
        return true;
    }
}
