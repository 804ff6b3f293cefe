/*
 * Spins the object clockwise about z at 120 degrees per second, wrapping the angle after 360.
 */
using UnityEngine;

public class ShowWaitLoadAnim : MonoBehaviour {
	private float rotAngle;
	
	void Update () {
		rotAngle += Time.deltaTime * 120;
		if (rotAngle > 360) {
			rotAngle = 0;
		}
		transform.eulerAngles = new Vector3(0, 0, -rotAngle);
	}
}
