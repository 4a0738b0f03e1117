#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
#endregion

namespace Kali.Library
{
    /// <summary>
    /// Finds the shortest path between two cells of a ground grid with A*. The path
    /// goes through passable cells (IsPassable 1) and moves one cell up, down, left
    /// or right at a time, never diagonally. The start cell itself is not tested,
    /// since the walker already stands there. The grid is read at every search, so
    /// cells blocked or freed after construction are taken into account.
    /// </summary>
    public class PathFinder
    {
        #region Constants

        /// <summary>
        /// Cost of one step from a cell to its neighbour.
        /// </summary>
        const int StepCost = 10;

        /// <summary>
        /// The four moves allowed from a cell.
        /// </summary>
        static readonly Point[] directions = new Point[]
        {
            new Point(0, -1),
            new Point(1, 0),
            new Point(0, 1),
            new Point(-1, 0),
        };

        #endregion

        #region Fields

        Ground[][] grid;

        int heuristicEstimate = StepCost;

        #endregion

        #region Properties

        /// <summary>
        /// Estimated cost of each cell left to go, by Manhattan distance, set against a
        /// cost of 10 for each step taken. At 10 or below the path found is a shortest
        /// one; above 10 the search goes straighter for the end and may return a longer
        /// path.
        /// </summary>
        public int HeuristicEstimate
        {
            get { return heuristicEstimate; }
            set { heuristicEstimate = value; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Creates a path finder over a grid indexed [x][y].
        /// </summary>
        public PathFinder(Ground[][] grid)
        {
            this.grid = grid;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Finds a path from start to end. The nodes are ordered end first: index 0 is
        /// the end cell and the last node is the start cell. Returns null when start or
        /// end lies outside the grid or no path exists.
        /// </summary>
        public List<PathReturnNode> FindPath(Point start, Point end)
        {
            int width = grid.Length;
            int height = width > 0 ? grid[0].Length : 0;

            if (!IsInside(start, width, height) || !IsInside(end, width, height))
                return null;

            // Cost from the start, and the cell each cell was reached from.
            int[,] costs = new int[width, height];
            Point[,] parents = new Point[width, height];
            bool[,] closed = new bool[width, height];

            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    costs[x, y] = int.MaxValue;

            // Open cells by estimated total cost; among equal totals the cell nearer
            // the end comes first.
            PriorityQueue<Point, (int, int)> open = new PriorityQueue<Point, (int, int)>();

            costs[start.X, start.Y] = 0;
            open.Enqueue(start, (Estimate(start, end), Estimate(start, end)));

            while (open.Count > 0)
            {
                Point current = open.Dequeue();

                // A cell can be queued more than once; only its first (cheapest) visit counts.
                if (closed[current.X, current.Y])
                    continue;

                closed[current.X, current.Y] = true;

                if (current == end)
                    return BuildPath(parents, start, end);

                foreach (Point direction in directions)
                {
                    Point next = new Point(current.X + direction.X, current.Y + direction.Y);

                    if (!IsInside(next, width, height) || closed[next.X, next.Y])
                        continue;

                    if (grid[next.X][next.Y].IsPassable == 0)
                        continue;

                    int cost = costs[current.X, current.Y] + StepCost;

                    if (cost < costs[next.X, next.Y])
                    {
                        costs[next.X, next.Y] = cost;
                        parents[next.X, next.Y] = current;

                        int estimate = Estimate(next, end);
                        open.Enqueue(next, (cost + estimate, estimate));
                    }
                }
            }

            // Every reachable cell was visited without meeting the end.
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Estimated cost from a cell to the end.
        /// </summary>
        int Estimate(Point from, Point end)
        {
            return heuristicEstimate * (System.Math.Abs(from.X - end.X) + System.Math.Abs(from.Y - end.Y));
        }

        /// <summary>
        /// Whether a cell lies inside the grid.
        /// </summary>
        static bool IsInside(Point point, int width, int height)
        {
            return point.X >= 0 && point.X < width && point.Y >= 0 && point.Y < height;
        }

        /// <summary>
        /// Walks back from the end to the start through the parents, which gives the
        /// nodes end first.
        /// </summary>
        static List<PathReturnNode> BuildPath(Point[,] parents, Point start, Point end)
        {
            List<PathReturnNode> path = new List<PathReturnNode>();

            Point current = end;
            path.Add(new PathReturnNode(current.X, current.Y));

            while (current != start)
            {
                current = parents[current.X, current.Y];
                path.Add(new PathReturnNode(current.X, current.Y));
            }

            return path;
        }

        #endregion
    }
}
