/*
 * Anything that can report a world position for navigation to aim at.
 */
using UnityEngine;

namespace SimpleAI.Navigation
{
    public interface INavTarget
    {
        Vector3 GetNavTargetPosition();
    }
}
