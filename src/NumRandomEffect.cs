/*
 * Shows rapidly changing random numbers with the same digit count in a label, then settles on the
 * real value. SetNumEffect starts the effect, Update writes a new random value each frame, and an
 * Invoke after effectTime seconds stops it and shows the result.
 */
using UnityEngine;

public class NumRandomEffect : MonoBehaviour {

    public UILabel m_TextLabel;

    private int resultNum;
    private int randomMin;
    private int randomMax;

    private bool aniStart=false;

    public void SetNumEffect(int num,int effectTime)
    {
        resultNum = num;

        // For example, num 357 has 3 digits, so values from 100 to 998 are shown, because the int
        // Random.Range excludes its maximum.
        int numLength = num.ToString().Length;
        randomMin = (int)(Mathf.Pow(10, numLength - 1));
        randomMax = (int)(Mathf.Pow(10, numLength)) - 1;
        aniStart = true;

        Invoke("SetReuslt", effectTime);
    }

    void Update()
    {
        if (aniStart)
        {
            m_TextLabel.text = Random.Range(randomMin,randomMax).ToString();
        }
    }

    private void SetReuslt()
    {
        aniStart = false;
        m_TextLabel.text = resultNum.ToString();
    }
}
