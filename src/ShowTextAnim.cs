/*
 * Shows floating text that rises m_fHeight above its start position and then destroys its own game
 * object.
 */
using UnityEngine;
using System.Collections;

public class ShowTextAnim : MonoBehaviour {
	public UILabel m_ShowLabel;
	public float m_fHeight = 10f;

	public void f_Init(string str, int iSize, float animHeight = 10f) {
		m_ShowLabel.fontSize = iSize;
		m_ShowLabel.text = str;
		// The label is sized from the font size, e.g. size 20 gives 400 by 40.
		m_ShowLabel.width = iSize * 20;
		m_ShowLabel.height = iSize * 2;
		m_fHeight = animHeight;
		StartCoroutine("Anim");
	}

	IEnumerator Anim() {
		Vector3 newPos = transform.localPosition;
		newPos.y = transform.localPosition.y + m_fHeight;
		float timeCount = 0;
		while (transform.localPosition.y < newPos.y) {
			timeCount += Time.deltaTime;
			// Once timeCount reaches 1, Lerp returns the target exactly and the loop ends.
			transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, timeCount);
			yield return null;
		}
		Destroy(gameObject);
	}
}
