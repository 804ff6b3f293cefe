/*
 * Shows one of three ground range indicators under this object: a hero warning, a hero damage area
 * and a boss skill area. Each f_ChangRangType2 method hides all three, builds its own indicator
 * from a prefab on first use, caches its Animator and plays a named state; the timed ones also get
 * a speed set from the cast time. f_SetRangSize scales whichever indicators exist, and f_Show and
 * f_UnShow toggle the whole object. OnPauseGame and OnResumeGame stop and restore animator speeds,
 * and a shared pause flag makes an indicator switched on during a pause start frozen.
 */
using UnityEngine;

public class ShowRang : MonoBehaviour {


    /// <summary>
    /// 攻击范围球
    /// </summary>
    public Sprite m_ShowRang;

    /// <summary>
    /// 警告
    /// </summary>
    public Sprite m_ShowWarnRang;

    /// <summary>
    /// 死神的扩散——Boss
    /// </summary>
    public GameObject m_oBossAttackRang;

    /// <summary>
    /// 英雄被攻击 警告
    /// </summary>
    public GameObject m_oHeroWarnRang;

    /// <summary>
    /// 英雄被攻击 伤害范围
    /// </summary>
    public GameObject m_oHeroAttackRang;

    /// <summary>
    /// Boss技能范围
    /// </summary>
    Animator _BossAttackRangAnimator;
    /// <summary>
    /// 英雄被攻击时显示 警告
    /// </summary>
    Animator _BossHeroWarnRangAnimator;
    /// <summary>
    /// 英雄被攻击时显示 伤害范围
    /// </summary>
    Animator _BossHeroAttackRangAnimator;

    /// <summary>
    /// Set by OnPauseGame and cleared by OnResumeGame, so the f_ChangRangType2 methods can
    /// re-freeze a newly played animation.
    /// </summary>
    bool _bPause = false;
    /// <summary>
    /// One saved speed shared by all three animators, which OnResumeGame writes back to each of
    /// them.
    /// </summary>
    float _fTmpSpeed;
    void Awake()
    {
    }

    /// <summary>
    /// Null checks are needed because each indicator exists only after its f_ChangRangType2 method
    /// has run once.
    /// </summary>
    private void UnShowAll()
    {
        if (_BossAttackRangAnimator != null)
        {
            _BossAttackRangAnimator.gameObject.SetActive(false);
        }
        if (_BossHeroWarnRangAnimator != null)
        {
            _BossHeroWarnRangAnimator.gameObject.SetActive(false);
        }
        if (_BossHeroAttackRangAnimator != null)
        {
            _BossHeroAttackRangAnimator.gameObject.SetActive(false);
        }
    }

    public void f_ChangRangType2HeroWarnRang()
    {
        UnShowAll();
        // The indicator is created once and then reused, so later calls only reactivate and replay
        // it.
        if (_BossHeroWarnRangAnimator == null)
        {
            GameObject tOBJ = Instantiate(m_oHeroWarnRang) as GameObject;
            tOBJ.transform.parent = this.transform;
            // Sits slightly below this object's origin, and the -90 degree X rotation turns the
            // prefab's XY plane into the parent's XZ plane.
            tOBJ.transform.localPosition = new Vector3(0, -0.1f, 0);
            tOBJ.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            _BossHeroWarnRangAnimator = tOBJ.transform.GetComponent<Animator>();
        }
        _BossHeroWarnRangAnimator.gameObject.SetActive(true );
        _BossHeroWarnRangAnimator.Play("HeroWarnRangAnim");
        // Play resets the state but keeps the animator running, so during a pause the new
        // animation must be stopped again.
        if (_bPause == true)
        {
            OnPauseGame();
        }
    }

    public void f_ChangRangType2HeroAttackRang(float fCastingTime)
    {
        UnShowAll();
        if (_BossHeroAttackRangAnimator == null)
        {
            GameObject tOBJ = Instantiate(m_oHeroAttackRang) as GameObject;
            tOBJ.transform.parent = this.transform;
            tOBJ.transform.localPosition = new Vector3(0, -0.1f, 0);
            tOBJ.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            _BossHeroAttackRangAnimator = tOBJ.transform.GetComponent<Animator>();
        }
        _BossHeroAttackRangAnimator.gameObject.SetActive(true);
        _BossHeroAttackRangAnimator.Play("HeroAttackRangAnim");
        // Maps the cast time onto the clip: with fCastingTime 2 the speed is 0.5, so a clip one
        // second long at normal speed lasts 2 seconds.
        _BossHeroAttackRangAnimator.speed = 1 / fCastingTime;
        if (_bPause == true)
        {
            OnPauseGame();
        }
    }

    public void f_ChangRangType2BossAttckRang(float fCastingTime)
    {
        UnShowAll();
        if (_BossAttackRangAnimator == null)
        {
            GameObject tOBJ = Instantiate(m_oBossAttackRang) as GameObject;
            tOBJ.transform.parent = this.transform;
            tOBJ.transform.localPosition = new Vector3(0, -0.1f, 0);
            tOBJ.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            _BossAttackRangAnimator = tOBJ.transform.GetComponent<Animator>();
        }
        _BossAttackRangAnimator.gameObject.SetActive(true);
        _BossAttackRangAnimator.Play("New Animation");
        _BossAttackRangAnimator.speed = 1 / fCastingTime;
        if (_bPause == true)
        {
            OnPauseGame();
        }
    }

    public void f_SetRangSize(float fRange, float fSize = 2)
    {
        float _size = fRange/fSize;

        Vector3 tVector = new Vector3(_size, _size , 1);
        // This is the scale that gets applied: fRange 10 gives (5.4, 4.8, 1). Only indicators that
        // already exist are scaled, so call this after the matching f_ChangRangType2 method.
        tVector = new Vector3(fRange * 0.54f, fRange * 0.48f, 1);
        if (_BossAttackRangAnimator != null)
        {
            _BossAttackRangAnimator.gameObject.transform.localScale = tVector;
        }
        if (_BossHeroWarnRangAnimator != null)
        {
            _BossHeroWarnRangAnimator.gameObject.transform.localScale = tVector;
        }
        if (_BossHeroAttackRangAnimator != null)
        {
            _BossHeroAttackRangAnimator.gameObject.transform.localScale = tVector;
        }
    }
    public void f_Show(bool bDo = true)
    {
        // Only the root is toggled; child indicators keep whatever active state they had.
        this.gameObject.SetActive(bDo);
    }
    public void f_UnShow()
    {
        // Hiding the children first means a later f_Show shows nothing until an f_ChangRangType2
        // method picks an indicator.
        UnShowAll();
        this.gameObject.SetActive(false);
    }

    public bool f_IsShow()
    {
        // activeSelf reports this object's own flag, so it can be true while an inactive parent
        // still hides it.
        return this.gameObject.activeSelf;
    }

    public void OnPauseGame()
    {
        if (_BossAttackRangAnimator != null)
        {
            // Zero speed freezes the current frame without leaving the state, so resuming
            // continues from the same point.
            _fTmpSpeed = _BossAttackRangAnimator.speed;
            _BossAttackRangAnimator.speed = 0;
        }
        if (_BossHeroWarnRangAnimator != null)
        {
            _fTmpSpeed = _BossHeroWarnRangAnimator.speed;
            _BossHeroWarnRangAnimator.speed = 0;
        }
        if (_BossHeroAttackRangAnimator != null)
        {
            _fTmpSpeed = _BossHeroAttackRangAnimator.speed;
            _BossHeroAttackRangAnimator.speed = 0;
        }
        _bPause = true;
    }


    public void OnResumeGame()
    {
        if (_BossAttackRangAnimator != null)
        {
            _BossAttackRangAnimator.speed = _fTmpSpeed;
        }
        if (_BossHeroWarnRangAnimator != null)
        {
            _BossHeroWarnRangAnimator.speed = _fTmpSpeed;
        }
        if (_BossHeroAttackRangAnimator != null)
        {
            _BossHeroAttackRangAnimator.speed = _fTmpSpeed;
        }
        _bPause = false;
    }
}
