using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SettlersEngine
{
    /// <summary>
    /// A* search on a grid of user nodes, each walkable or not for a given context. A node has up
    /// to eight neighbours; Heuristic and NeighborDistance can be overridden.
    /// </summary>
    public class SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext>
    {
        private readonly TPathNode[,] grid;

        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>
        /// One entry of the open list: a cell, the cost of the path that reached it, and the
        /// cell it was reached from. Ordered by its estimated total cost.
        /// </summary>
        protected class PathNode : IIndexedObject, IComparable<PathNode>
        {
            public int X;
            public int Y;
            public double G;
            public double F;
            public PathNode Parent;

            public int Index { get; set; }

            public PathNode(int x, int y)
            {
                X = x;
                Y = y;
            }

            public int CompareTo(PathNode other)
            {
                return F.CompareTo(other.F);
            }
        }

        public SpatialAStar(TPathNode[,] inGrid)
        {
            grid = inGrid;
            Width = inGrid.GetLength(0);
            Height = inGrid.GetLength(1);
        }

        protected virtual double Heuristic(PathNode inStart, PathNode inEnd)
        {
            return Math.Sqrt((inStart.X - inEnd.X) * (inStart.X - inEnd.X) + (inStart.Y - inEnd.Y) * (inStart.Y - inEnd.Y));
        }

        protected virtual double NeighborDistance(PathNode inStart, PathNode inEnd)
        {
            return Heuristic(inStart, inEnd);
        }

        /// <summary>
        /// The user nodes of a shortest path from start to end, both included, or null where
        /// none exists.
        /// </summary>
        public List<TPathNode> Search(Point inStartNode, Point inEndNode, TUserContext inUserContext)
        {
            if (!grid[inStartNode.X, inStartNode.Y].IsWalkable(inUserContext) || !grid[inEndNode.X, inEndNode.Y].IsWalkable(inUserContext))
                return null;

            PathNode end = new PathNode(inEndNode.X, inEndNode.Y);
            double[,] best = new double[Width, Height];
            for (int x = 0; x < Width; x++)
                for (int y = 0; y < Height; y++)
                    best[x, y] = double.PositiveInfinity;

            PriorityQueue<PathNode> open = new PriorityQueue<PathNode>();
            PathNode start = new PathNode(inStartNode.X, inStartNode.Y);
            start.F = Heuristic(start, end);
            best[start.X, start.Y] = 0;
            open.Push(start);

            while (open.Count > 0)
            {
                PathNode node = open.Pop();
                // A cell reached again more cheaply stays in the queue under its older entry.
                if (node.G > best[node.X, node.Y])
                    continue;

                if (node.X == end.X && node.Y == end.Y)
                {
                    List<TPathNode> path = new List<TPathNode>();
                    for (PathNode n = node; n != null; n = n.Parent)
                        path.Insert(0, grid[n.X, n.Y]);
                    return path;
                }

                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        int x = node.X + dx;
                        int y = node.Y + dy;
                        if ((dx == 0 && dy == 0) || x < 0 || y < 0 || x >= Width || y >= Height || !grid[x, y].IsWalkable(inUserContext))
                            continue;

                        PathNode next = new PathNode(x, y);
                        next.Parent = node;
                        next.G = node.G + NeighborDistance(node, next);
                        if (next.G >= best[x, y])
                            continue;

                        best[x, y] = next.G;
                        next.F = next.G + Heuristic(next, end);
                        open.Push(next);
                    }
                }
            }
            return null;
        }
    }
}
