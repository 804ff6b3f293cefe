/*
 * Shared values: status codes, fixed Y heights for builds, monsters, colliders, spells and buff
 * effects, an X offset for the UI, and a distance limit for roles.
 */
using UnityEngine;

public class ConstCode
{

    /// <summary>
    /// Only NUM_NULL is a compile-time const. The other members are static fields, so code can
    /// change them at runtime.
    /// </summary>
    public static int INVALID = -1;
    public const int NUM_NULL = -99;
    public static int SUCESS = 1;
    /// <summary>
    /// FAIL is never assigned here, so it stays at the default value 0.
    /// </summary>
    public static int FAIL;

    public static float BUILD_Y = 1.0f;
    public static float MONSTER_Y = 1.2f;
    public static float BoxCollider_Y = 3f;
    public static float Magic_Y = 3f;
    public static float BufEffect_Y = 2f;

    public static float UI_X = 20f;

    public static float RoleLimitDis = 0.3f;

}
