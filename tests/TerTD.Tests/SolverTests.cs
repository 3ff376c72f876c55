/*
 * Tests the A* grid search MySolver and the PriorityQueue on small hand-made cases. Cell is a grid
 * node whose walkability comes from text rows; Grid builds them into an array indexed [x, y], and
 * the Search tests run on those grids. The cases are a detour around a wall, a wall with no gap,
 * and a start equal to the end. The queue test pushes items, changes two priorities through
 * Update, and checks the pop order.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SettlersEngine;
using TerTD.AStar;
using Xunit;

namespace TerTD.Tests
{
    public class SolverTests
    {
        private class Cell : IPathNode<object>
        {
            public int X;
            public int Y;
            public bool Walkable;

            public bool IsWalkable(object context)
            {
                return Walkable;
            }
        }

        /// <summary>
        /// A grid from rows of text, '#' blocked.
        /// </summary>
        private static Cell[,] Grid(params string[] rows)
        {
            // The array is width first, [x, y]; every row must be as long as the first.
            Cell[,] grid = new Cell[rows[0].Length, rows.Length];
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < rows[0].Length; x++)
                    grid[x, y] = new Cell { X = x, Y = y, Walkable = rows[y][x] != '#' };
            return grid;
        }

        [Fact]
        public void FindsAShortestPathAroundAWall()
        {
            Cell[,] grid = Grid(
                "..#..",
                "..#..",
                "..#..",
                "..#..",
                ".....");
            // Search takes the start and end cells as Points plus a context, null here, which Cell
            // ignores.
            List<Cell> path = new MySolver<Cell, object>(grid).Search(new Point(0, 0), new Point(4, 0), null);

            Assert.Same(grid[0, 0], path[0]);
            Assert.Same(grid[4, 0], path[path.Count - 1]);
            int cost = 0;
            for (int i = 1; i < path.Count; i++)
            {
                Assert.True(path[i].Walkable);
                // Each step moves at most 1 on each axis, so diagonal steps are allowed, and one
                // counts 2 in the cost. The shortest route is 4 down, 4 right and 4 up, which is
                // 12.
                Assert.InRange(System.Math.Abs(path[i].X - path[i - 1].X), 0, 1);
                Assert.InRange(System.Math.Abs(path[i].Y - path[i - 1].Y), 0, 1);
                cost += System.Math.Abs(path[i].X - path[i - 1].X) + System.Math.Abs(path[i].Y - path[i - 1].Y);
            }
            // Down to the gap under the wall and up again, by the Manhattan distance.
            Assert.Equal(12, cost);
        }

        private class Item : IIndexedObject, System.IComparable<Item>
        {
            public int Priority;
            public int Index { get; set; }

            /// <summary>
            /// Orders items by Priority, so the queue pops the smallest first.
            /// </summary>
            public int CompareTo(Item other)
            {
                return Priority.CompareTo(other.Priority);
            }
        }

        [Fact]
        public void TheQueuePopsTheSmallestFirstAfterPrioritiesChange()
        {
            PriorityQueue<Item> queue = new PriorityQueue<Item>();
            List<Item> items = new List<Item>();
            foreach (int priority in new[] { 10, 50, 20, 60, 70, 30, 40 })
            {
                items.Add(new Item { Priority = priority });
                queue.Push(items[items.Count - 1]);
            }
            // The 70 drops to 15 and the 10 rises to 100. Update follows each change so the queue
            // reorders before anything is popped.
            items[4].Priority = 15;
            queue.Update(items[4]);
            items[0].Priority = 100;
            queue.Update(items[0]);

            List<int> popped = new List<int>();
            while (queue.Count > 0)
                popped.Add(queue.Pop().Priority);
            Assert.Equal(new[] { 15, 20, 30, 40, 50, 60, 100 }, popped);
        }

        [Fact]
        public void FindsNothingWhereAWallClosesTheWay()
        {
            Cell[,] grid = Grid(
                "..#..",
                "..#..",
                "..#..");
            // When no route exists, Search returns null, not an empty list.
            Assert.Null(new MySolver<Cell, object>(grid).Search(new Point(0, 1), new Point(4, 1), null));
        }

        [Fact]
        public void APathFromANodeToItselfIsThatNode()
        {
            Cell[,] grid = Grid("...");
            List<Cell> path = new MySolver<Cell, object>(grid).Search(new Point(1, 0), new Point(1, 0), null);
            // When the start is the end, the path is a list holding just that cell.
            Assert.Equal(new[] { grid[1, 0] }, path);
        }
    }
}
