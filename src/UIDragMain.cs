/*
 * Base class for paged NGUI lists switched by horizontal swipes on SettingPanelMain's shared drag
 * area. Update_List hooks the drag listeners the first time it runs after a release, refreshes the
 * arrows, then calls the subclass's Create_List. While dragging, the grid follows the finger. On
 * release, a swipe wider than the threshold changes iPage with wrap-around, places the grid 780
 * units off to the side, rebuilds the list and eases the grid back to the centre.
 * f_ReleaseBehaviour unhooks the listeners and resets the page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIDragMain : MonoBehaviour 
{
	// 公共
	public UIGrid m_UIGrid;

	public GameObject m_ArrowGRP;

	public UILabel m_PageCountLabel;

	/// <summary>
	/// Zero-based current page, kept between 0 and iPageMax - 1 by the wrap-around in
	/// OnDragToChangePage.
	/// </summary>
	protected int iPage;
	
	protected int iPageMax;

	protected float dragX;

	/// <summary>
	/// True while the drag listeners are not attached; Update_List uses it to attach them only
	/// once.
	/// </summary>
	protected bool isRelease = true;

	protected virtual void Create_List()
	{}

	// 外部点击调用接口
	public virtual void f_GetByType(int iType)
	{}
	
	// 后台修改列表数据后，及时更新列表UI    放这里不准确，因为不同页面数据存储变化，故外部调用
	protected virtual void Update_List()
	{
		if ( isRelease )
		{
			f_InitBehaviour();		
		}

		f_CheckArrowState();

		Create_List();
	}

	// 拖动过渡效果
	protected virtual void OnDragMoveAnim(GameObject obj, Vector2 delta)
	{
		// With a single page the grid does not follow the finger.
		if (iPageMax == 1)
		{
			return;
		}

		m_UIGrid.transform.localPosition = new Vector3(m_UIGrid.transform.localPosition.x + delta.x, m_UIGrid.transform.localPosition.y, m_UIGrid.transform.localPosition.z);
	}

	protected virtual void OnDragEnd()
	{
		m_UIGrid.transform.localPosition = Vector3.zero;
	}
	
	// 拖动切换完满足条件后，产生一个动画效果
	protected IEnumerator DragEndAnim()
	{
		float timeCount = 0;
		while (timeCount < 1)
		{
			timeCount += Time.deltaTime;
			// timeCount is the Lerp factor and grows each frame, so the grid closes in faster over
			// time and reaches zero once the factor passes 1, about one second in.
			m_UIGrid.transform.localPosition = Vector3.Lerp(m_UIGrid.transform.localPosition, Vector3.zero, timeCount);
			yield return null;
		}
	}

	// 拖动切换页码
	protected virtual void OnDragToChangePage(GameObject obj, bool isPressed)
	{
		if (iPageMax <= 1)
		{
			OnDragEnd();

			return;
		}

		if (isPressed)
		{
			// Stopping by name works because the coroutine is started with the same string, so a
			// new press interrupts a grid that is still easing.
			StopCoroutine("DragEndAnim");
			dragX = Input.mousePosition.x;
		}
		else
		{
			// A leftward swipe longer than Screen.width * m_dragPercent goes to the next page; for
			// example, at 1280 wide with 0.2 the finger must travel more than 256 pixels.
			if (dragX - Input.mousePosition.x > Screen.width * UIValueCache.m_dragPercent)
			{
				if (iPage < iPageMax-1)
				{
					iPage ++;
				}
				else
				{
					iPage = 0;
				}
				
				// The new page enters from the right: the grid starts at x 780 and DragEndAnim
				// eases it back to 0.
				m_UIGrid.transform.localPosition = new Vector3(2 * 390, m_UIGrid.transform.localPosition.y, m_UIGrid.transform.localPosition.z);
			}
			else if (dragX - Input.mousePosition.x < -Screen.width * UIValueCache.m_dragPercent)
			{
				if ( iPage > 0 )
				{
					iPage --;
				}
				else
				{
					iPage = iPageMax-1;
				}

				m_UIGrid.transform.localPosition = new Vector3(-2 * 390, m_UIGrid.transform.localPosition.y, m_UIGrid.transform.localPosition.z);
			}
			else
			{
				// A short drag just snaps the grid back without changing the page.
				OnDragEnd();

				return;
			}

			Update_List();

			StartCoroutine("DragEndAnim");
		}
	}
	
	protected virtual void f_CheckArrowState()
	{
		if (iPageMax > 1)
		{
			m_ArrowGRP.SetActive(true);
			m_PageCountLabel.gameObject.SetActive(true);
			if (iPageMax == 0)
			{
				m_PageCountLabel.text = (iPage+1) + "/1";
			}
		}
		else
		{
			m_ArrowGRP.SetActive(false);
			m_PageCountLabel.gameObject.SetActive(false);
			m_PageCountLabel.text = string.Empty;
		}
	}
	
	protected virtual void f_InitBehaviour()
	{
		isRelease = false;
		
		SettingPanelMain.instance.m_DragDomain.SetActive(true);
		UIEventListener.Get (SettingPanelMain.instance.m_DragDomain).onPress = OnDragToChangePage;
		UIEventListener.Get (SettingPanelMain.instance.m_DragDomain).onDrag = OnDragMoveAnim;
	}
	
	protected virtual void f_ReleaseBehaviour()
	{
		isRelease = true;
		
		SettingPanelMain.instance.m_DragDomain.SetActive(false);

        iPage = 0;

		// Removing with -= detaches only these two handlers.
		UIEventListener.Get (SettingPanelMain.instance.m_DragDomain).onPress -= OnDragToChangePage;
		UIEventListener.Get (SettingPanelMain.instance.m_DragDomain).onDrag -= OnDragMoveAnim;
	}
}
