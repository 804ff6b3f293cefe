/*
 * Recycles a fixed set of child NGUI widgets under a UIGrid so that a vertical UIScrollView can
 * show a longer list. Start gathers the children and takes the grid's cell height as the step.
 * f_UpdateListSize must run before anything moves, since LateUpdate does nothing while _iSize is
 * zero. During a drag, when the first widget has scrolled out of view, it is moved below the last
 * one, or the first two below the last two when isDouble is set, and the array is rotated to
 * match; the reverse happens at the tail. _iIndex tracks how far into the list the bottom widget
 * stands and bounds both directions.
 */
using UnityEngine;

public class LoopScrollView : MonoBehaviour {


	public bool isDouble; // 是否双倍

	public bool isTest; // 测试
	/*-----------------------------------------此脚本是普通无限循环; 附加给一个UIScrollView-----------------------------------------*/
	protected UIWidget[] _Widgets;  // 指向子集(item)
	/// <summary>
	/// Count of list entries up to and including the bottom widget; it starts at the widget count
	/// and each recycle raises or lowers it.
	/// </summary>
	protected int _iIndex;   // 最大可遍历数量
	protected UIScrollView _ScrollView;  // ScrollView(scrollView控件)
	protected float _fMovePosY; // 位置变化大小(预设文件大小)
	protected UIGrid _Grid; // 指向grid(Item最外层UIGridData)
	protected int _iSize;  // 当前列表长度
	protected int _iSide = 1;  // 滚动方向

	protected virtual void Start() 
	{
		// Child order at start defines the initial top-to-bottom order; a child without a UIWidget
		// leaves a null entry.
		_Widgets = new UIWidget[transform.childCount];
		for ( int i = 0; i < transform.childCount; i ++ )
		{
			Transform t = transform.GetChild(i);

			// 遍历出所有子集(item)的UIWidget
			_Widgets[i] = t.GetComponent<UIWidget>();
		}

		_ScrollView =  transform.GetComponentInParent<UIScrollView>();

		_Grid = GetComponent<UIGrid>();

		_fMovePosY = _Grid.cellHeight;

        if (isTest)
        {
            // In test mode a 30-entry list is used, so scrolling can be tried without data.
            f_UpdateListSize(30);
        }
	}

	// 更新列表数据
	protected void f_UpdateListSize(int num)
	{
		_iSize = num;
		// Resets the position to the top: with 6 widgets and num 30, _iIndex is 6, so up to 24
		// forward recycles are possible.
		_iIndex = _Widgets.Length;
	}
	 
	protected virtual void LateUpdate() 
	{
		if (_Widgets.Length <= 1 || _iSize == 0)
		{
			return;
		}
		// Recycling happens only while the user is dragging, not during momentum after release.
		if (!_ScrollView.isDragging)
		{
			return;
		}

		bool bHead = _Widgets[0].isVisible;
		bool bTail = _Widgets[_Widgets.Length-1].isVisible;

		if ( isDouble )
		{
			// Double mode moves widgets two at a time, so the second-to-last widget stands for the
			// bottom pair.
			bTail = _Widgets[_Widgets.Length-2].isVisible;
		}


		// (int) truncates the normalized momentum y toward zero, so only a value of exactly 1 or
		// -1 selects a direction; anything else gives 0, and no recycle happens this frame.
		_iSide = (int)Vector3.Normalize(_ScrollView.currentMomentum).y;

		if ( !bHead && _iSide == 1 )
		{
			// Stop once the bottom widget already shows the last entry, for example _iIndex 30
			// with _iSize 30.
			if ( _iIndex >= _iSize )
			{
				return;
			}

			if ( isDouble ) // 双倍
			{	
				HeadMove2Tail_MoveTwo();
			}
			else
			{
				HeadMove2Tail_MoveOne();
			}
		}
		else if ( !bTail && _iSide == -1 )
		{
			if ( isDouble )
			{
				// Going back is refused once the top widget shows the first entry, that is, once
				// _iIndex has returned to the widget count.
				if ( _iIndex <= _Widgets.Length )
				{
					return;
				}
			}
			else
			{
				if ( _iIndex <= _Widgets.Length )
				{
					return;
				}
			}

			if ( isDouble )
			{
				TailMove2Head_MoveTwo();
			}
			else
			{
				TailMove2Head_MoveOne();
			}
		}
	}

	// 显示列表头部直接移动到列表尾部 --- 单步前移
	protected virtual void HeadMove2Tail_MoveOne() 
	{
		// The recycled top widget goes one cell height below the current bottom widget; for
		// example, a bottom at y -400 with a cell of 100 puts it at -500.
		Vector3 vv = _Widgets[_Widgets.Length-1].transform.localPosition;
		
		vv.y -= _fMovePosY;
		
		_Widgets[0].transform.localPosition = vv;

		// Rotate left by one: old index 1 becomes 0 and the old head becomes the last entry,
		// matching the new positions.
		UIWidget[] wt = new UIWidget[_Widgets.Length ];
		
		for ( int i = 0; i < wt.Length; i ++ )
		{
			if ( i == wt.Length-1 )
			{
				wt[i] = _Widgets[0];
			}
			else
			{
				wt[i] = _Widgets[i+1];
			}

			NGUITools.SetDirty(wt[i]);
		}
		
		_Widgets = wt;

		_iIndex ++;
	}

	// 显示列表尾部直接移动到列表头部 --- 单步后退
	protected virtual void TailMove2Head_MoveOne() 
	{
		// Mirror of the forward move: the bottom widget goes one cell above the top widget, the
		// array rotates right by one and _iIndex drops by one.
		Vector3 vv = _Widgets[0].transform.localPosition;
		
		vv.y += _fMovePosY;
		
		_Widgets[_Widgets.Length-1].transform.localPosition = vv;

		UIWidget[] wt = new UIWidget[_Widgets.Length ];
		
		for (int i = 0; i < wt.Length; i++)
		{
			if (i == 0)
			{
				wt[i] = _Widgets[_Widgets.Length-1];
			}
			else
			{
				wt[i] = _Widgets[i-1];
			}

			NGUITools.SetDirty(wt[i]);
		}
		
		_Widgets = wt;

		_iIndex --;
	}
	
	// 显示列表头部直接移动到列表尾部 --- 双步前移
	protected virtual void HeadMove2Tail_MoveTwo()
	{
		// Each of the first two widgets is placed one cell below its partner among the last two,
		// so the pair keeps its relative layout.
		Vector3 vv = _Widgets[_Widgets.Length-2].transform.localPosition;
		
		vv.y -= _fMovePosY;
		
		_Widgets[0].transform.localPosition = vv;
		
		
		
		vv = _Widgets[_Widgets.Length-1].transform.localPosition;
		
		vv.y -= _fMovePosY;
		
		_Widgets[1].transform.localPosition = vv;
		
		
		UIWidget[] wt = new UIWidget[_Widgets.Length ];
		
		// Rotate left by two, filled from the end; the old first two become the last two in the
		// same order.
		for ( int i = _Widgets.Length-1; i >= 0; i -- )
		{
			if ( i == _Widgets.Length-1 )
			{
				wt[i] = _Widgets[1];
			}
			else if ( i == _Widgets.Length-2)
			{
				wt[i] = _Widgets[0];
			}
			else
			{
				wt[i] = _Widgets[i+2];
			}
		}
		
		_Widgets = wt;
		
		_iIndex += 2;
	}
	
	// 显示列表尾部直接移动到列表头部 --- 双步后退
	protected virtual void TailMove2Head_MoveTwo() 
	{
		// Mirror of the double forward move: the last two widgets go one cell above the first two,
		// the array rotates right by two and _iIndex drops by 2.
		Vector3 vv = _Widgets[0].transform.localPosition;
		
		vv.y += _fMovePosY;
		
		_Widgets[_Widgets.Length-2].transform.localPosition = vv;
		
		
		
		vv = _Widgets[1].transform.localPosition;
		
		vv.y += _fMovePosY;
		
		_Widgets[_Widgets.Length-1].transform.localPosition = vv;
		
		
		
		UIWidget[] wt = new UIWidget[_Widgets.Length ];
		
		for (int i = 0; i < wt.Length; i++)
		{
			if (i == 0)
			{
				wt[i] = _Widgets[_Widgets.Length-2];
			}
			else if (i == 1)
			{
				wt[i] = _Widgets[_Widgets.Length-1];
			}
			else
			{
				wt[i] = _Widgets[i-2];
			}
			
			
			NGUITools.SetDirty(wt[i]);
		}
		
		_Widgets = wt;

		_iIndex -= 2;
	}
}
