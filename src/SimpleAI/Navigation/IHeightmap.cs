/*
 * A single-method interface that returns a height for a world position.
 */
using UnityEngine;

namespace SimpleAI.Navigation
{
    public interface IHeightmap
    {
        float SampleHeight(Vector3 position);
    }
}
