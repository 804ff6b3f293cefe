/*
 * Shows one draw-result item with icon and count and wires its background click; f_StartAnim then
 * shrinks the item back to unit scale over a few frames.
 */
using System.Collections;

using UnityEngine;

public class ChoujiangPrefCache : MonoBehaviour
{
	public UISprite m_ItemIcon;
	public UISprite m_ItemBG;
	public UILabel  m_CountLabel;
	
	public void f_Init(GoodDT gdt, int iCount, UIEventListener.VoidDelegate onClickFunc)
	{
		// ItemIcon must be a numeric string, because it is parsed to look up the atlas and used
		// as-is for the sprite name.
		m_ItemIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(gdt.ItemIcon));
		m_ItemIcon.spriteName = gdt.ItemIcon;
        m_ItemBG.name = gdt.Id.ToString();
		m_CountLabel.text = iCount.ToString();
		
        this.gameObject.name = gdt.Id.ToString();

        UIEventListener.Get(m_ItemBG.gameObject).onClick = onClickFunc;

	}

    public void f_StartAnim()
    {
        StartCoroutine("Anim");
    }

    /// <summary>
    /// Each frame the shrink step grows by the frame time, so the shrink speeds up; e.g. from scale
    /// 1.5 at 0.02 s frames, 1.48, 1.44, 1.38... until x is at most 1, then it snaps to exactly
    /// one.
    /// </summary>
    IEnumerator Anim()
    {
        float addScale = 0;
        while (transform.localScale.x > 1f)
        {
            addScale += Time.deltaTime;
            transform.localScale = new Vector3(transform.localScale.x - addScale,transform.localScale.y - addScale,transform.localScale.z - addScale);
            yield return null;
        }
        transform.localScale = Vector3.one;
    }

	
	

}
