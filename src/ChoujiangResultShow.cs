/*
 * Plays the reveal of lottery rewards. f_ShowResulteItem stores the reply list, shuffles it in
 * place and starts the Anim coroutine, which spawns one ChoujiangPrefCache per entry in a grid and
 * adds each to _ItemObjs. An entry whose goods type is 4 pauses the sequence until a
 * GLO_UI_GETNEWNPC_CALLBACK message arrives. The OK button appears after the last entry, and
 * f_CloseThis destroys the spawned items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 抽奖的结果展示
/// </summary>
public class ChoujiangResultShow : MonoBehaviour
{
    /// <summary>
    /// 银色闪光动画
    /// </summary>
    public UI2DSpriteAnimation m_YinseAnim;
    /// <summary>
    /// 金色闪光动画
    /// </summary>
    public UI2DSpriteAnimation m_JinseAnim;
    /// <summary>
    /// 中奖展示预制
    /// </summary>
    public ChoujiangPrefCache m_ChoujiangPrefab;
    /// <summary>
    /// 确定退出按钮
    /// </summary>
    public GameObject m_BtnOK;
    /// <summary>
    /// 空白召唤师动画
    /// </summary>
    public SummonAnim m_SummonAnim;
	public GameObject m_AnimPrefab;

	public GameObject m_ShiMen;

    /// <summary>
    /// Spawned reward objects. The list is created by ResetItemObjs, so f_CloseThis expects
    /// f_ShowResulteItem to have run at least once.
    /// </summary>
    List<GameObject> _ItemObjs;

    ArrayList _aList = new ArrayList();
    int iType;
    /// <summary>
    /// Gate that Anim checks every frame; it stays false while a new-NPC message is pending.
    /// </summary>
    bool isOK=false;
    public void f_ShowResulteItem(int type, ArrayList aList)
    {
        SettingPanelMain.instance.f_CloseWaitHint();
        if (type == 0)
        {
            MessageBox.ASSERT("抽奖类型错误");
            return;
        }
        gameObject.SetActive(true);
        m_BtnOK.SetActive(false);
        iType = type;
        // Stores the caller's list itself, so the shuffle below also reorders the caller's
        // ArrayList.
        _aList = aList;
        ResetItemObjs();
        RandomReward();
        // Started by name, so the string must match the coroutine method's name.
        StartCoroutine("Anim");
    }
    void RandomReward()
    {
        object tempObj = new object();
        int len = _aList.Count;
        int loct = 0;
        // Swaps each index except the last with a random index in [0, len), since integer
        // Random.Range excludes its upper bound. With 3 entries, positions 0 and 1 each swap once,
        // and an empty list skips the loop.
        for (int i = 0; i < len - 1; i++)
        {
            tempObj = _aList[i];
            loct = Random.Range(0, len);
            _aList[i] = _aList[loct];
            _aList[loct] = tempObj;
        }

    }

    void PrintRewardID()
    {
        string idStr = string.Empty;
        foreach (basicNode2 tBasicNode2 in _aList)
        {
            GoodDT aTmp = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(tBasicNode2.value2);
            idStr += aTmp.Id + "     ";
        }
        Debug.Log("idStr    " + idStr);
    }

    IEnumerator Anim()
    {
		NGUITools.AddChild(gameObject, m_AnimPrefab);
		yield return new WaitForSeconds(2.2f);
		m_ShiMen.SetActive(true);
        int x;
        int y;
        // More than five entries start at (-240, 25), and the sixth wraps to y -75 with x back at
        // -240, each step 120 apart, so ten entries fill two rows of five. Five or fewer start at
        // x 0, so three entries sit at 0, 120 and 240.
        if (_aList.Count > 5)
        {
            x = -240;
            y = 25;
        }
        else
        {
            x = 0;
            y = 0;
        }
        int i = 0;
        foreach (basicNode2 bNode in _aList)
        {
            ChoujiangPrefCache temp = Instantiate(m_ChoujiangPrefab) as ChoujiangPrefCache;
            GoodDT gdt = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(bNode.value2);
            temp.f_Init(gdt, bNode.value3, UITools.ShowItemInfo);
            if (i == 5)
            {
                y -= 100;
                x = -240;
            }

            temp.transform.parent = transform;
            temp.transform.localScale = Vector3.one * 1.2f;
            temp.transform.localPosition = new Vector3(x, y, 0);
            x += 120;
            i++;
            // One frame passes after placement before the item's own animation starts.
            yield return null;
			temp.f_StartAnim();
            isOK = true;
            if (gdt.iType == 4)
            {
                isOK = false;
                // UseEffect is split on ';' and the second number is taken as the NPC id to
                // announce.
                int[] npcAry = ccMath.f_String2ArrayInt(gdt.UseEffect, ";");
                GameNpcDT tGameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(npcAry[1]);
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_GETNEWNPC, tGameNpcDT);
                glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_GETNEWNPC_CALLBACK, Callback_Next, this);
            }
            while (!isOK )
            {
                yield return null;
            }
            _ItemObjs.Add(temp.gameObject);
        }
        m_BtnOK.SetActive(true);
    }

    void Callback_Next(object data)
    {
        isOK = true;
        // The listener removes itself, so each type 4 entry registers and releases it once.
        glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(UIMessageDef.GLO_UI_GETNEWNPC_CALLBACK, Callback_Next, this);
    }
    /// <summary>
    /// 关闭结果界面
    /// </summary>
    public void f_CloseThis()
    {
        for (int i = 0; i < _ItemObjs.Count; i++)
        {
            DestroyImmediate(_ItemObjs[i]);
        }
        //清空列表
        _ItemObjs.Clear();
        gameObject.SetActive(false);
        m_YinseAnim.gameObject.SetActive(false);
        m_JinseAnim.gameObject.SetActive(false);
    }

    void ResetItemObjs()
    {
        if (_ItemObjs != null)
        {
            for (int i = 0; i < _ItemObjs.Count; i++)
            {
                DestroyImmediate(_ItemObjs[i]);
            }
            _ItemObjs.Clear();
        }
        else
        {
            _ItemObjs = new List<GameObject>();
        }
    }
}
