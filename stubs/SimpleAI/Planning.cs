// Stand-in for the SimpleAI navigation asset: the planning types. IPlanningWorld marks a world the planner
// searches (the grid); Node is one step of a search path (the scripts name the type only).
namespace SimpleAI.Planning
{
    public interface IPlanningWorld
    {
    }

    public class Node
    {
    }
}
