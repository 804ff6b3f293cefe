// Stand-in for the SimpleAI navigation asset: the planning types. IPlanningWorld marks a world the planner
// searches (the grid); Node is one step of a search (a cell index, its cost so far and the step it came from).
namespace SimpleAI.Planning
{
    public interface IPlanningWorld
    {
    }

    public class Node
    {
        public int index;
        public float g;
        public Node parent;

        public Node(int index, float g, Node parent)
        {
            this.index = index;
            this.g = g;
            this.parent = parent;
        }
    }
}
