/*
 * Parses sound records into two stores by Class: Class 2 and 3 go to a music list, and every other
 * class goes to a dictionary keyed by id text. Effects are fetched by id, and music by picking a
 * random record whose Class equals the scene id. Either way, GetSound loads the AudioClip from
 * Resources under Music/ on first use and caches it on the record.
 */
using UnityEngine;
using System.Collections.Generic;

//技能状态变化时发出的声音

public class SoundDT
{
	public int Id;
    public string SoundFile;
	public int Class;

	/// <summary>
	/// Null until GetSound loads it.
	/// </summary>
	public AudioClip m_AudioClip;
}

public class SoundSC
{
    List<SoundDT> m_MusicList = new List<SoundDT>();
	
	/// <summary>
	/// Keyed by Id.ToString(), so id 5 is stored under "5". It holds only records whose Class is
	/// neither 2 nor 3.
	/// </summary>
	Dictionary<string, SoundDT> n_dicRace = new Dictionary<string, SoundDT>();

	//================================================
    /*
     * 功	能：加载数据
	 * 返回值 : void
    */
    public void f_LoadSCForData(string ppSQL)
    {
        DispSaveData(ppSQL);
    }

    //================================================
    /*
     * 功	能：分析初始的数据
	 * 返回值 : void
    */
    void DispSaveData(string ppSQL)
    {
		//=== 解析每一行的记录 ===
		string[] strRow = {"1#QW"}; 
		string[] strLine = ppSQL.Split(strRow, System.StringSplitOptions.None);
		//=== 解析每一行的数据 ===
		string[] scLine = {"|"}; 
		string[] scResult = strLine[1].Split(scLine, System.StringSplitOptions.None);

		//=== 循环解析数据 ===
        for (int i = 0; i < scResult.Length; i++)
        {
            try
            {
                if (scResult[i] == string.Empty)
                {
                    MessageBox.DEBUG("State脚本存在空记录");
                    continue;
                }
                string[] scNum = { "@," };
                string[] scSC = scResult[i].Split(scNum, System.StringSplitOptions.None);

                int iMovePos = 0;
                SoundDT Sound_DT = new SoundDT();
                Sound_DT.Id = ccMath.atoi(scSC[iMovePos++]);
                if (!CheckEro.f_CheckId(Sound_DT.Id))
                {
                    MessageBox.DEBUG("State脚本Id错误");
                    continue;
                }
                Sound_DT.SoundFile = scSC[iMovePos++];
                Sound_DT.Class = ccMath.atoi(scSC[iMovePos++]);
                Sound_DT.m_AudioClip = null;
                // Class 2 and 3 mark music. A music record never enters n_dicRace, so f_GetSound
                // cannot find it by id.
                if (Sound_DT.Class == 2 || Sound_DT.Class == 3)
                {
                    m_MusicList.Add(Sound_DT);
                }
                else
                {
                    SaveStateDT(Sound_DT);
                }
            }
            catch
            {
                MessageBox.DEBUG("State脚本记录存在错误");
            }
        }
    }

	void SaveStateDT( SoundDT tSoundDT )
	{
		SoundDT existingDT;
		// A duplicate id keeps the first record and drops the new one.
		bool bl = n_dicRace.TryGetValue(tSoundDT.Id.ToString(), out existingDT); 
		if (bl == true)
		{ 
		}
		else
		{
			n_dicRace.Add(tSoundDT.Id.ToString(), tSoundDT); 
		}
	}

	//================================================
    //播放 effect
    public AudioClip f_GetSound( int iId )
    {
		SoundDT pDT ;
		if (n_dicRace.TryGetValue(iId.ToString(), out pDT) == true)
		{
			return GetSound( pDT, true );
		}

		return null;
    }

	//播放 背景音乐
	public AudioClip f_GetMusic( int iSceneId )
	{
		SoundDT pDT = null;
		
		// Only Class 2 or 3 records are in m_MusicList, so a scene id other than 2 or 3 matches
		// nothing and returns null at the count check.
		List<SoundDT> listDT = m_MusicList.FindAll(
			delegate(SoundDT p) 
			{ 
				return p.Class == iSceneId; 
			}
		);
		
		if (listDT.Count == 0) { return null; }
		int iRand = ccMath.f_GetRand( 0, listDT.Count ) ;
		pDT = listDT[iRand]; 

		if (pDT == null) 
		{
			pDT = listDT[0]; 
		}
		
		if (pDT == null) { return null; }
		
		return GetSound( pDT, false );
	}
    //播放 背景音乐
    public AudioClip f_GetMusicId(int iMusicId)
    {
        // Looks in the effect dictionary, the same one f_GetSound uses, and caches the clip there.
        return f_GetSound(iMusicId);
    }


	//播放 背景音乐
	public List<SoundDT> f_GetMusicList( int iSceneId )
	{
		List<SoundDT> listDT = new List<SoundDT>();
		
		// Returns a new list of the shared records; their clips may still be null until loaded.
		listDT = m_MusicList.FindAll(
			delegate(SoundDT p) 
			{ 
				return p.Class == iSceneId; 
			}
		);

		return listDT;
	}

    //================================================
    //播放 背景音乐
    public static AudioClip f_GetMusic(string strFileName)
    {
        // Loads the named clip with no caching, so each call goes to Resources again.
        string strPath = string.Format("Music/{0}", strFileName);
        return (AudioClip)Resources.Load(strPath, typeof(AudioClip));
    }

	//播放 effect
	public AudioClip f_GetMusic( SoundDT tSoundDT )
	{
		return GetSound( tSoundDT, false );
	}

	//================================================
	AudioClip GetSound( SoundDT DataDT,bool bSave )
	{
		if (DataDT.m_AudioClip == null)
		{
			// The path joins "Music/" and SoundFile; for example, file "click" loads
			// "Music/click". A failed load keeps the field null, so the next call retries.
			string strPath = string.Format("Music/{0}", DataDT.SoundFile );
			AudioClip My_AudioClip = (AudioClip)Resources.Load(strPath, typeof(AudioClip));
			DataDT.m_AudioClip = My_AudioClip;

			if(bSave)
			{
                // Remove then Add writes the same record back under its id; this runs only when
                // the clip was just loaded.
                n_dicRace.Remove(DataDT.Id.ToString());
                n_dicRace.Add(DataDT.Id.ToString(), DataDT);
            }
		}
		
		return DataDT.m_AudioClip;
	}

}
