/*
 * Finds the map data entry whose build id equals a build point's name parsed as a number, or null
 * if none does.
 */
using System.Collections.Generic;
public class MapTools
{
	public MapTools ()
	{
	}

	public static MapDT f_GetFreePosInfor(string strFreePosName, List<MapDT> aMapData)
	{
		int iMapBuildId = ccMath.atoi(strFreePosName);
		return aMapData.Find(p => p.iMapBuildId == iMapBuildId);
	}
}
