/*
 * Finds shortest four-way paths on a grid with A*. The constructor wraps each user node in a
 * PathNode that knows its own x and y. Search turns the two Vector2 positions into indices and
 * grows routes from the start, ordered by cost so far plus the Manhattan estimate. It then
 * rebuilds the route by walking the cameFrom links back from the end. Nothing is kept between
 * searches, so one grid can serve many calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SettlersEngine
{
    /// <summary>
    /// A* over a grid of user nodes, in four-way steps over the nodes whose IsWalkable is true. The
    /// heuristic and the step cost can be overridden.
    /// </summary>
    public class SpatialAStar<TPathNode, TUserContext> where TPathNode : IPathNode<TUserContext>
    {
        public class PathNode
        {
            public int X;
            public int Y;
            public TPathNode UserContext;
        }

        private readonly PathNode[,] nodes;

        public SpatialAStar(TPathNode[,] inGrid)
        {
            nodes = new PathNode[inGrid.GetLength(0), inGrid.GetLength(1)];
            for (int x = 0; x < inGrid.GetLength(0); x++)
            {
                for (int y = 0; y < inGrid.GetLength(1); y++)
                {
                    nodes[x, y] = new PathNode { X = x, Y = y, UserContext = inGrid[x, y] };
                }
            }
        }

        /// <summary>
        /// Manhattan distance: (0,0) to (3,2) gives 5. With steps of cost 1 it never overestimates,
        /// so the first time the end leaves the queue, its path is a shortest one.
        /// </summary>
        protected virtual Double Heuristic(PathNode inStart, PathNode inEnd)
        {
            return Math.Abs(inStart.X - inEnd.X) + Math.Abs(inStart.Y - inEnd.Y);
        }

        protected virtual Double NeighborDistance(PathNode inStart, PathNode inEnd)
        {
            return 1;
        }

        /// <summary>
        /// The path from the start node to the end node, both included, taking the node of lowest
        /// total cost first; null when the end cannot be reached.
        /// </summary>
        public IEnumerable<TPathNode> Search(Vector2 inStartNode, Vector2 inEndNode, TUserContext inUserContext)
        {
            // The casts truncate, so (2.9, 1.2) names node [2,1]; a position outside the grid
            // throws.
            PathNode start = nodes[(int)inStartNode.x, (int)inStartNode.y];
            PathNode end = nodes[(int)inEndNode.x, (int)inEndNode.y];
            Dictionary<PathNode, double> cost = new Dictionary<PathNode, double> { { start, 0 } };
            Dictionary<PathNode, PathNode> cameFrom = new Dictionary<PathNode, PathNode>();
            HashSet<PathNode> closed = new HashSet<PathNode>();
            PriorityQueue<PathNode, double> open = new PriorityQueue<PathNode, double>();
            open.Enqueue(start, Heuristic(start, end));

            while (open.TryDequeue(out PathNode current, out _))
            {
                // When start equals end, the loop below adds nothing and the path is that one
                // node.
                if (current == end)
                {
                    LinkedList<TPathNode> path = new LinkedList<TPathNode>();
                    for (PathNode n = end; n != start; n = cameFrom[n]) path.AddFirst(n.UserContext);
                    path.AddFirst(start.UserContext);
                    return path;
                }
                // A node can sit in the queue several times once a cheaper route to it is found;
                // only its first and cheapest copy is expanded.
                if (!closed.Add(current)) continue;
                foreach (PathNode next in Neighbors(current))
                {
                    // The end itself must pass this check to be queued, so a wall as the end gives
                    // null unless it is also the start.
                    if (closed.Contains(next) || !next.UserContext.IsWalkable(inUserContext)) continue;
                    double nextCost = cost[current] + NeighborDistance(current, next);
                    if (cost.TryGetValue(next, out double known) && known <= nextCost) continue;
                    cost[next] = nextCost;
                    cameFrom[next] = current;
                    open.Enqueue(next, nextCost + Heuristic(next, end));
                }
            }
            return null;
        }

        private IEnumerable<PathNode> Neighbors(PathNode node)
        {
            int[] dx = { 1, -1, 0, 0 }, dy = { 0, 0, 1, -1 };
            for (int i = 0; i < 4; i++)
            {
                int x = node.X + dx[i], y = node.Y + dy[i];
                if (x >= 0 && y >= 0 && x < nodes.GetLength(0) && y < nodes.GetLength(1)) yield return nodes[x, y];
            }
        }
    }
}
