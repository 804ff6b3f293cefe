/*
 * Empty class with only a constructor.
 */
using UnityEngine;

public class PoolTools
{

    public PoolTools()
    {
    }
}
