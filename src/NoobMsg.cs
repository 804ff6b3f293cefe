/*
 * Shows or hides a tutorial dialogue line parsed from an '@'-separated message of side flag,
 * portrait key, speaker name and text.
 */
using UnityEngine;
using ccU3DEngine;

public class NoobMsg : MonoBehaviour {

	public UILabel m_msg;
	public UILabel m_NameLabel;
	public UITexture m_TexLogo;

	public void f_ShowNoobMsg(string strMsg)
	{
		if(string.IsNullOrEmpty(strMsg))
		{
			// 如果 消息为空，关闭整个对话显示
			this.gameObject.SetActive(false);
			return;
		}
		else
		{
			this.gameObject.SetActive(true);
		}
		
		// Needs at least four fields; a first field of "1" puts portrait and name at x 300,
		// anything else at x -300 with the portrait mirrored.
		string[] para=ccMath.f_String2ArrayString(strMsg,"@");
		if( para[0] == "1")
		{
			m_TexLogo.transform.localPosition = new Vector3 (300, 32, 0);
			m_TexLogo.transform.localScale = new Vector3 (1, 1, 1);
			m_NameLabel.transform.localPosition = new Vector3 (300, -132, 0);
		}
		else
		{
			m_TexLogo.transform.localPosition = new Vector3 (-300, 32, 0);
			m_TexLogo.transform.localScale = new Vector3 (-1, 1, 1);
			m_NameLabel.transform.localPosition = new Vector3 (-300, -132, 0);
		}
		m_TexLogo.mainTexture=UITools.GetDialogueLogoTex(para[1]);
		m_NameLabel.text = para[2];
		m_msg.text=para[3];		
	}

}
