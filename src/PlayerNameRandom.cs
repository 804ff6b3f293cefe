/*
 * Onclick asks the game socket for a random name and writes the reply into the input.
 */
using UnityEngine;

using ccU3DEngine;

public class PlayerNameRandom : MonoBehaviour {
	public UIInput m_name;
	void Onclick()
	{
		GameSocket.GetInstance().f_RequestRandName(RandomName);
	}
	void RandomName(object data)
	{
		m_name.value=(string)data;
	}
}
