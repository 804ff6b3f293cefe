/*
 * Wraps each movie row that the shared table pool returns for a scene in a new MoviePoolDT with
 * iOver set to 0; the pool keeps no state between calls.
 */
using UnityEngine;


using System.Collections.Generic;


public class MoviePoolDT
{
    public int iOver;
    public MovieDT m_MovieDT;

    public MoviePoolDT()
    {

    }

    /// <summary>
    /// MemberwiseClone copies fields shallowly, so the clone shares the same MovieDT object as the
    /// original.
    /// </summary>
    public MoviePoolDT Clone()
    {
        return (MoviePoolDT)MemberwiseClone();
    }
}

public class MoviePool
{

    public MoviePool()
    {
    }

    public List<MoviePoolDT> f_GetForSceneID(int iSceneID)
    {
        List<MoviePoolDT> aData = new List<MoviePoolDT>();


        List<MovieDT> aMovieDT = null;
        aMovieDT = glo_Main.GetInstance().m_SC_Pool.m_MovieSC.f_GetForSceneID(iSceneID);
        // A null lookup gives null, while a scene with no rows gives an empty list.
        if (aMovieDT == null)return null;

        foreach (MovieDT tMovieDT in aMovieDT)
        {
            MoviePoolDT tMoviePool = new MoviePoolDT();
            tMoviePool.iOver = 0;
            tMoviePool.m_MovieDT = tMovieDT;
            aData.Add(tMoviePool);
        }
        return aData;
    }
}
