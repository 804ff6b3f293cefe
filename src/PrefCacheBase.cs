/*
 * Base for pooled list-item views: the three f_Init overloads and f_Reset are empty virtuals, so
 * each subclass overrides only the ones its list calls.
 */
using UnityEngine;
public class PrefCacheBase : MonoBehaviour
{
	/// <summary>
	/// Hidden from the Inspector; set at runtime by subclasses that need an id.
	/// </summary>
	[HideInInspector]
	public string sId;
	public virtual void f_Init(object temp, UIEventListener.VoidDelegate onClickFunc)
	{
		
	}
	public virtual void f_Init(object temp, UIEventListener.VoidDelegate onClickFunc, UIEventListener.BoolDelegate onDragFunc)
	{
		
	}
	public virtual void f_Init(object temp, UIEventListener.VoidDelegate onClickFunc1, UIEventListener.VoidDelegate onClickFunc2, UIEventListener.BoolDelegate onDragFunc)
	{
		
	}
	public virtual void f_Reset()
	{
		
	}
}
