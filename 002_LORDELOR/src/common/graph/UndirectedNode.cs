/*
 * Graph node with a list of neighbours that connect fills in both directions.
 */
using System.Collections.Generic;

namespace LORDELOR.common.graph
{
    public class UndirectedNode : Node
    {
        public List<UndirectedNode> Neighbors;

        public UndirectedNode() : base()
        {
            this.Neighbors = new List<UndirectedNode>();
        }

        public UndirectedNode(List<UndirectedNode> neighbors)
        {
            // Uses the given list itself, so later changes to that list show up in Neighbors.
            this.Neighbors = neighbors;
        }


        /// <summary>
        /// Connects the current node with the given one.
        /// </summary>
        public void connect(UndirectedNode other)
        {
            connect(this, other);
        }

        /// <summary>
        /// Connects both given node bidirectionally.
        /// </summary>
        public void connect(UndirectedNode a, UndirectedNode b)
        {
            // No duplicate check is made, so connecting the same pair twice lists each node twice
            // in the other's Neighbors; the method uses only its arguments, not this.
            a.Neighbors.Add(b);
            b.Neighbors.Add(a);
        }

        public bool isConnectedWith(UndirectedNode other)
        {
            return Neighbors.Contains(other);
        }
    }
}
