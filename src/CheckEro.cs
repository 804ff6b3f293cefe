/*
 * Table loaders skip any record whose id is zero or negative.
 */
using UnityEngine;
public class CheckEro
{
    //检查Id是否合法
    public static bool f_CheckId(int iId)
    {
        if (iId <= 0)
        {
            return false;
		}
        return true;
    }
}
