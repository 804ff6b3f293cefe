/*
 * Runs a given action after waiting the given seconds, when started as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DelayToInvoke : MonoBehaviour {

	public static IEnumerator DelayToInvokeDo( System.Action action, float delaySeconds) 
	{
		yield return new WaitForSeconds( delaySeconds );
		action();
	}

}
