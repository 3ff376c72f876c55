/*
 * Swaps the grid A* solver's estimate and its step cost between nodes for the Manhattan distance
 * |dx| + |dy|.
 */
using SettlersEngine;

namespace TerTD.AStar
{
    public class MySolver<TPathNode, TUserContext> : SpatialAStar<TPathNode, TUserContext>
    where TPathNode : IPathNode<TUserContext>
    {
        //Could be used to change the "evaluation-function" of the algorithm
        protected override double Heuristic(PathNode inStart, PathNode inEnd)
        {
            return System.Math.Abs(inStart.X - inEnd.X) + System.Math.Abs(inStart.Y - inEnd.Y);
        }
        protected override double NeighborDistance(PathNode inStart, PathNode inEnd)
        {
            // Reusing the estimate means a straight step costs 1 and a step from (0,0) to (1,1)
            // costs 2.
            return Heuristic(inStart, inEnd);
        }

        public MySolver(TPathNode[,] inGrid)
            : base(inGrid)
        {
        }
    }
}
