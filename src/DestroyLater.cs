/*
 * On Start, either destroys its GameObject after time seconds or, for Deactive, waits time seconds
 * in a coroutine and then deactivates it.
 */
using UnityEngine;
using System.Collections;

public class DestroyLater : MonoBehaviour {
	
	public enum Type {Destroy,Deactive}

	public Type type;

	public float time;

	void Start() 
	{
		if (type == Type.Destroy)
		{
			Destroy(gameObject,time);
		}
		else
		{
			StartCoroutine(WaitToExe());
		}
	}

    IEnumerator WaitToExe()
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
