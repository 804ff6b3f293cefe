/*
 * Plays music and sound effects from one persistent MonoBehaviour that is reached through
 * GetInstance. Start creates a fixed set of effect AudioSources on the same GameObject. The music
 * source is added lazily on first need. FixedUpdate moves on to the next track whenever music is
 * enabled and the music source has stopped. The music methods share m_iSceneId, the cached track
 * list m_aMusicList, m_iMusicPlayIndex and two flags that choose between a per-scene playlist and
 * a single repeated clip.
 */
using UnityEngine;


using System.Collections.Generic;


public class SoundPoolDT
{
    public int m_iSendHandler;
    public int m_iPlayingSoundId;
    public AudioSource m_AudioSource;
}

public class SoundPool : MonoBehaviour
{
    private List<SoundDT> m_aMusicList;

    private static SoundPool _Instance = null;
    /// <summary>
    /// The instance is found with FindObjectOfType on first use and cached. If none exists, an
    /// error is logged and null is returned.
    /// </summary>
    public static SoundPool GetInstance()
    {
        if (!_Instance)
        {
            _Instance = (SoundPool)FindObjectOfType(typeof(SoundPool));
            if (!_Instance)
            {
                Debug.LogError("init glo_Main Fail");
            }
        }
        return _Instance;
    }

    public SoundPoolDT[] m_aSoundPoolDT;
    /// <summary>
    /// Sets the number of effect slots, so at most 10 effects play at once.
    /// </summary>
    private int m_iMaxSoundCatch = 10;
    public UnityEngine.AudioSource m_MusicAudio;

    private AudioClip m_DieAudioClip;

    private int m_iSceneId;
    private bool m_bMusicPlaying = false;
    private int m_iMusicPlayIndex;

    private bool m_bPlaySingleMusic = false;
    // Use this for initialization
    void Start()
    {
        CreateSoundSource();
        // DontDestroyOnLoad keeps the audio sources alive across scene loads.
        DontDestroyOnLoad(this);
    }

    void FixedUpdate()
    {
        if (StaticValue.m_isPlayMusic && m_MusicAudio != null && !m_MusicAudio.isPlaying)
        {
            PlayMusicNext();
        }
    }

    public void f_PlayeSound_Die()
    {
        if (StaticValue.m_isPlaySound == false)
        {
            return;
        }
        // Uses the first idle slot, and does nothing when all slots are busy. The slot's recorded
        // sound id and handler are not updated.
        int iLen = m_aSoundPoolDT.Length;
        for (int i = 0; i < iLen; i++)
        {
            if (m_aSoundPoolDT[i].m_AudioSource.isPlaying)
            {
                continue;
            }
            m_aSoundPoolDT[i].m_AudioSource.clip = m_DieAudioClip;
            m_aSoundPoolDT[i].m_AudioSource.Play();
            break;
        }
    }

    public bool f_PlaySound(int iId, bool bRepeat = true, int iSendHandler = -99)
    {

        if (StaticValue.m_isPlaySound == false)
        {
            return false;
        }
        if (bRepeat == false)
        {
            // With bRepeat false, the call is refused while any playing slot has the same sound
            // id, or the same handler when one other than -99 is given.
            for (int i = 0; i < m_iMaxSoundCatch; i++)
            {
                if (m_aSoundPoolDT[i].m_AudioSource.isPlaying)
                {
                    if (iSendHandler != -99 && m_aSoundPoolDT[i].m_iSendHandler == iSendHandler)
                    {
                        return false;
                    }

                    if (m_aSoundPoolDT[i].m_iPlayingSoundId == iId)
                    {
                        return false;
                    }
                }
            }
        }

        // Returns true only if an idle slot was found and started; the slot records the id and
        // handler for later non-repeat checks.
        for (int i = 0; i < m_iMaxSoundCatch; i++)
        {
            if (m_aSoundPoolDT[i].m_AudioSource.isPlaying)
            {
                continue;
            }
            m_aSoundPoolDT[i].m_AudioSource.clip = glo_Main.GetInstance().m_SC_Pool.m_SoundSC.f_GetSound(iId);
            m_aSoundPoolDT[i].m_AudioSource.Play();
            m_aSoundPoolDT[i].m_iPlayingSoundId = iId;
            m_aSoundPoolDT[i].m_iSendHandler = iSendHandler;
            return true;
        }
        return false;
    }

    public void f_PlayMusic(int iSceneId)
    {
        // Switching scenes drops the cached track list so PlayMusicNext loads the new scene's
        // list.
        if (m_iSceneId != iSceneId)
        {
            m_aMusicList = null;
        }
        m_iSceneId = iSceneId;
        m_bMusicPlaying = false;
        if (StaticValue.m_isPlayMusic == false)
        {
            return;
        }
        CreateMusicSource();
        m_bPlaySingleMusic = false;
        m_bMusicPlaying = true;
        m_bPlaySingleMusic = false;
        // Scene 1 plays the "Login" clip in single-track mode, so FixedUpdate replays that clip
        // each time it ends; every other scene uses the playlist.
        if (iSceneId == 1)
        {
            transform.position = new Vector3(20, 0, 0);
            m_MusicAudio.clip = SoundSC.f_GetMusic("Login");
            m_MusicAudio.Play();
            m_bPlaySingleMusic = true;
        }
        else
        {
            transform.position = new Vector3(0, 0, 0);
            PlayMusicNext();
        }
    }

    public void f_PlayMusicId(int iMusicId)
    {
        // Scene -1 and a null list force a reload if playlist mode resumes later.
        // m_bPlaySingleMusic keeps this clip repeating.
        m_iSceneId = -1;
        m_aMusicList = null;
        if (StaticValue.m_isPlayMusic == false)
        {
            return;
        }
        CreateMusicSource();
        m_MusicAudio.loop = false;
        m_MusicAudio.clip = glo_Main.GetInstance().m_SC_Pool.m_SoundSC.f_GetMusicId(iMusicId);
        m_MusicAudio.Play();

        m_bMusicPlaying = true;
        m_bPlaySingleMusic = true;
    }

    private void PlayMusicNext()
    {
        CreateMusicSource();
        if (m_bPlaySingleMusic)
        {
            m_MusicAudio.Play();

            return;
        }
        // After a reset the list is fetched and playback starts at a random index; later calls
        // advance by one.
        if (m_aMusicList == null)
        {
            m_aMusicList = glo_Main.GetInstance().m_SC_Pool.m_SoundSC.f_GetMusicList(m_iSceneId);
            m_iMusicPlayIndex = ccMath.f_GetRand(0, m_aMusicList.Count - 1);
        }
        else
        {
            m_iMusicPlayIndex++;
        }
        if (m_aMusicList.Count == 0) return;
        // Wraps around: with 3 tracks, index 2 advances to 3 and is reset to 0.
        if (m_iMusicPlayIndex >= m_aMusicList.Count)
        {
            m_iMusicPlayIndex = 0;
        }
        m_MusicAudio.clip = glo_Main.GetInstance().m_SC_Pool.m_SoundSC.f_GetMusic(m_aMusicList[m_iMusicPlayIndex]);
        m_MusicAudio.Play();
    }

    void CreateMusicSource()
    {
        if (m_MusicAudio != null)
        {
            return;
        }
        // The music source is created once and reused afterwards.
        m_MusicAudio = (UnityEngine.AudioSource)gameObject.AddComponent(typeof(AudioSource));
        m_MusicAudio.loop = false;
        m_MusicAudio.minDistance = 50;
    }

    void CreateSoundSource()
    {
        m_aSoundPoolDT = new SoundPoolDT[m_iMaxSoundCatch];
        for (int i = 0; i < m_iMaxSoundCatch; i++)
        {
            m_aSoundPoolDT[i] = new SoundPoolDT();
            m_aSoundPoolDT[i].m_AudioSource = (UnityEngine.AudioSource)gameObject.AddComponent(typeof(AudioSource));
            m_aSoundPoolDT[i].m_AudioSource.loop = false;
            m_aSoundPoolDT[i].m_iPlayingSoundId = -99;
            m_aSoundPoolDT[i].m_AudioSource.minDistance = 50;
        }
        // The death clip is loaded once, when the slots are created.
        m_DieAudioClip = SoundSC.f_GetMusic("die");
    }

    public void f_StopAll()
    {
        f_StopSound();

        if (m_MusicAudio != null)
        {
            m_MusicAudio.Stop();
        }
    }

    public void f_StopSound()
    {
        for (int i = 0; i < m_aSoundPoolDT.Length; i++)
        {
            if (m_aSoundPoolDT[i].m_AudioSource != null)
            {
                m_aSoundPoolDT[i].m_AudioSource.Stop();
            }

        }
    }

    public void f_PauseMusic()
    {
        if (m_bMusicPlaying == true)
        {
            m_MusicAudio.Pause();
        }
        m_bMusicPlaying = false;
    }

    public void f_ContinuMusic()
    {
        // In playlist mode, PlayMusicNext switches to the next track instead of resuming the
        // paused one.
        if (m_bMusicPlaying == true)
        {
            return;
        }

        PlayMusicNext();
        m_MusicAudio.Play();

        m_bMusicPlaying = true;
    }

    public void f_PlaySound_Win()
    {
        f_PauseMusic();
        // Music is paused before the fixed result sound plays, with repeats allowed.
        f_PlaySound(3001);
    }

    public void f_PlaySound_Lost()
    {
        f_PauseMusic();
        f_PlaySound(3002);
    }

    /// <summary>
    /// 加载声音
    /// </summary>
    public AudioClip GetSound(string soundName)
    {
        // The clip is loaded from the Resources folder under "Music/", and a missing asset gives
        // null.
        string fileName = "Music/" + soundName;
        AudioClip ac = Resources.Load(fileName) as AudioClip;
        return ac;
    }

    public void PlaySound(string soundName)
    {
        if (StaticValue.m_isPlaySound == false)
        {
            return;
        }
        AudioClip ac = GetSound(soundName);
        if (ac != null)
        {

            // This path bypasses the pooled slots and plays through NGUITools.
            NGUITools.PlaySound(ac);
        }
        else
        {
            MessageBox.DEBUG("sound play error ,no sound    " + soundName);
        }


    }


}
