/*
 * Plays NGUI spring slide-in animations on the transforms of a set of PrefCacheBase items. Each
 * public entry first offsets the items sideways, then springs them toward a target x with strength
 * 10, keeping y and z. myTrans holds the transforms only between these two steps and is cleared
 * afterwards. The entry parameters match the callback delegate declared in UIDragMainV2.
 */
using UnityEngine;

public class UIAnimationTools : MonoBehaviour 
{
    private BetterList<Transform> myTrans;
    float dirc = 1;

    private int m_iSide = 1;

	void Start () 
    {
        // myTrans is created here, so the animation methods rely on Start having run first.
        myTrans = new BetterList<Transform>();
	}

    public void f_Anim_One(PrefCacheBase[] temp, bool isLeft, float xPos)
    {
        if (myTrans != null && myTrans.size != 0)
        {
            myTrans.Clear();
        }

        // dirc is 1 for isLeft and -1 otherwise, choosing which side the items start on.
        dirc = -1;
        if (isLeft)
        {
            dirc = 1;
        }

        for (int i = 0; i < temp.Length; i++)
        {
            // Items start staggered: with xPos 100 and isLeft, x is 100, 200, 300 and so on, so
            // farther items travel longer before settling at 0.
            temp[i].transform.localPosition = new Vector3(xPos * (i + 1) * dirc, temp[i].transform.localPosition.y, temp[i].transform.localPosition.z);

            myTrans.Add(temp[i].transform);
        }

        AnimOne();
    }

    public void f_Anim_Two(PrefCacheBase[] temp, bool isLeft, float xPos)
    {
        if (myTrans != null && myTrans.size != 0)
        {
            myTrans.Clear();
        }

        dirc = -1;
        if (isLeft)
        {
            dirc = 1;
        }

        int dirc2 = 1;
        float position = 2;

        for (int i = 0; i < temp.Length; i++)
        {
            // (int)position turns 2, 2.5, 3, 3.5 into 2, 2, 3, 3, so the items start in pairs at
            // 2, 2, 3, 3 times xPos on the chosen side.
            temp[i].transform.localPosition = new Vector3(xPos * dirc2 * (int)position * dirc, temp[i].transform.localPosition.y, temp[i].transform.localPosition.z);

            myTrans.Add(temp[i].transform);

            position += 0.5f;
        }

        AnimTwo(xPos);
    }

    void AnimOne()
    {
        int kk = 0;
        for (int i = 0; i < myTrans.size; i++)
        {
            SpringPosition.Begin(myTrans[i].gameObject, new Vector3(0, myTrans[i].localPosition.y, myTrans[i].localPosition.z), 10);

            kk++;
        }

        myTrans.Clear();
    }

    void AnimTwo(float xPos)
    {
        int kk = 0;

        for (int i = 0; i < myTrans.size; i++)
        {
            // Even positions spring to -xPos and odd ones to +xPos, leaving the items in two
            // columns.
            if ((kk & 1) != 0)
            {
                m_iSide = 1;
            }
            else
            {
                m_iSide = -1;
            }

            SpringPosition.Begin(myTrans[i].gameObject, new Vector3(m_iSide * xPos, myTrans[i].localPosition.y, myTrans[i].localPosition.z), 10);

            kk++;
        }

        myTrans.Clear();
    }
}
