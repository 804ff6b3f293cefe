/*
 * Plays a level-up popup. f_Init stores the text, monster and callback, loads the monster's role
 * animation at double scale, and restarts every sprite animation. It then shows the panel and
 * starts Anim. Anim waits 0.7 seconds, then fades the text while raising it. Finally it resets the
 * label, hides the panel and invokes the callback. The evolution methods switch the role's state
 * and invoke the callback two seconds later.
 */
using UnityEngine;
using System.Collections;
using spineuGUI;
public class LevelUpAnimMain : MonoBehaviour {
	public UIPanel m_UIPanel;
	public UILabel m_ShowLabel;
	public UI2DSpriteAnimation[] m_UI2DSpriteAnimation;
	public ccSprite m_ccSprite;
	//向上移动的速度
	public float m_fSpeed;

	private MonsterPoolDT m_MonsterPoolDT;
	private string m_sText;

		private ShCallback.shCallback _Callback;

	public void f_Init(string str, MonsterPoolDT tMonsterPoolDT, ShCallback.shCallback handler) {
		_Callback = handler;
		m_sText = str;
		m_MonsterPoolDT = tMonsterPoolDT;
		m_ccSprite.isNGUI = true;
		m_ccSprite.f_ScaleTheImage(2);
		m_ccSprite.isNGUI = true;
		m_ccSprite.CloseAutoPos();
		m_ccSprite.f_LoadRole(m_MonsterPoolDT.m_GameNpcDT.iActId.ToString(),m_MonsterPoolDT.m_GameNpcDT.iACTrow,m_MonsterPoolDT.m_GameNpcDT.ACTline,
			m_MonsterPoolDT.m_GameNpcDT.m_aAnimFrame,m_MonsterPoolDT.m_GameNpcDT.DeathEffect);

		for (int i = 0; i < m_UI2DSpriteAnimation.Length; i++) {
			m_UI2DSpriteAnimation[i].ResetToBeginning();
			m_UI2DSpriteAnimation[i].gameObject.SetActive(true);
			m_UI2DSpriteAnimation[i].Play ();
		}

		m_UIPanel.alpha = 1;
		// Started by name, so StopCoroutine("Anim") can stop it.
		StartCoroutine("Anim");
	}

	IEnumerator Anim() {
		//等待0.7秒
		yield return new WaitForSeconds(0.7f);

		//升级信息显示出来
		m_ShowLabel.text = m_sText;
		m_ShowLabel.alpha = 1;
		while(m_ShowLabel.alpha > 0) {
			// With m_fSpeed 100, alpha falls 2 per second, so the text fades in about 0.5 seconds
			// while rising about 50 units. At 0 the loop never ends.
			m_ShowLabel.alpha -= Time.deltaTime * m_fSpeed / 50f;
			Vector3 tPos = m_ShowLabel.transform.localPosition;
			tPos.y += Time.deltaTime * m_fSpeed;
			m_ShowLabel.transform.localPosition = tPos;
			yield return null;
		}

		// Resetting to the origin lets the next run start from the same place.
		m_ShowLabel.transform.localPosition = Vector3.zero;
		m_UIPanel.alpha = 0;

		if (_Callback != null) {
			_Callback ();
		}
	}

	public void EvolutionMagicAnim1(ShCallback.shCallback handler)
	{
		m_ccSprite.f_PlayerState(PlayerState.magicattacking2,0,-99);
		_Callback = handler;
		EvolutionMagicAnim2();
	}

	public void EvolutionMagicAnim2()
	{
		m_ccSprite.f_PlayerState(PlayerState.waiting,0,-99);
		// _Callback is read when the delay fires, so any handler stored later replaces this one.
		DelayToInvoke.DelayToInvokeDo(()=>{
			if(_Callback != null)
			{
				_Callback();
			}
		},2f);
	}
}
