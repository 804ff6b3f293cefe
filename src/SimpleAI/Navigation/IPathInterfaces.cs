using System.Collections.Generic;
using UnityEngine;

using SimpleAI;
using SimpleAI.Planning;

namespace SimpleAI.Navigation
{
    public interface IPathTerrain : IPlanningWorld
    {
        // Returns the index of the node containing the specified world position.
        int GetPathNodeIndex(Vector3 pos);

        // Returns the world position of the path node with the specified index.
        Vector3 GetPathNodePos(int index);

        // Computes the portal end points to be used in smoothing a rough path that
        // was found through a series of nodes.  Each such array contains gaps where
        // portals could not be found.  A smoother function presumably will bridge
        // these gaps.
        void ComputePortalsForPathSmoothing(
            Vector3[] roughPath,
            out Vector3[] aPortalLeftEndPts,
            out Vector3[] aPortalRightEndPts);
        
        // Returns whether the bounds contain the specified position.
        bool IsInBounds(Vector3 position);

        // Given a position, calculates the position on the path floor, if any, at
        // the same x and z coordinates.  If the specified position is over a hole in
        // the path floor, then this method returns the same x and z coordinates with
        // a y coordinate of zero.
        Vector3 GetValidPathFloorPos(Vector3 position);

        // Return the height of the terrain at the specified position
        float GetTerrainHeight(Vector3 position);
    }

    /// <summary>
    /// A path request as seen by its owner: the path comes as nodes or, given a terrain, as world
    /// positions.
    /// </summary>
    public interface IPathRequestQuery
    {
        LinkedList<Node> GetSolutionPath();
        Vector3[] GetSolutionPath(IPathTerrain world);
        Vector3 GetStartPos();
        Vector3 GetGoalPos();
        IPathAgent GetPathAgent();
        /// <summary>
        /// Completion is checked separately from success and failure.
        /// </summary>
        bool HasCompleted();
        bool HasSuccessfullyCompleted();
        bool HasFailed();
    }

    /// <summary>
    /// Supplies its foot position and is told the request outcome through one of two callbacks.
    /// </summary>
    public interface IPathAgent
    {
        Vector3 GetPathAgentFootPos();
        void OnPathAgentRequestSucceeded(IPathRequestQuery request);
        void OnPathAgentRequestFailed(IPathRequestQuery request);
    }
}
