/*
 * Tests an object pool and an A* grid solver. The pool test takes ten "Bomb" copies, then checks
 * the pool is empty unless asked to create new ones, and that pooling one object twice yields
 * exactly one replacement. The path tests build grids from strings and search under each heuristic
 * setting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PoolAndPathTests
{
    [Fact]
    public void PoolHandsOutItsCopiesThenNewOnesOrNullAndReplacesATakenBackObjectOnce()
    {
        Play.Game(3);
        ObjectPool pool = ObjectPool.Instance;
        List<GameObject> bombs = Enumerable.Range(0, 10).Select(i => pool.GetObjectForType("Bomb", true)).ToList();
        Assert.All(bombs, b => Assert.True(b.activeSelf));
        Assert.Equal(10, bombs.Distinct().Count());
        // With all ten copies out, passing true returns null; passing false at 18 creates a new
        // copy instead.
        Assert.Null(pool.GetObjectForType("Bomb", true));
        GameObject extra = pool.GetObjectForType("Bomb", false);
        Assert.True(extra.activeSelf);
        Assert.Equal("Bomb", extra.name);
        Assert.DoesNotContain(extra, bombs);
        pool.PoolObject(bombs[0]);
        // Pooling the same object twice destroys the original and leaves just one fresh copy.
        pool.PoolObject(bombs[0]);
        Assert.True(bombs[0] == null);
        GameObject fresh = pool.GetObjectForType("Bomb", true);
        Assert.True(fresh.activeSelf);
        Assert.DoesNotContain(fresh, bombs);
        Assert.Null(pool.GetObjectForType("Bomb", true));
        Assert.Null(pool.GetObjectForType("NoSuchPrefab", false));
    }

    static MyPathNode[,] Grid(params string[] rows)
    {
        // Indexed [x, y], so the character index gives x and the row gives y.
        MyPathNode[,] grid = new MyPathNode[rows[0].Length, rows.Length];
        for (int x = 0; x < rows[0].Length; x++)
            for (int y = 0; y < rows.Length; y++)
                grid[x, y] = new MyPathNode { X = x, Y = y, IsWall = rows[y][x] == '#' };
        return grid;
    }

    static List<MyPathNode> Search(MyPathNode[,] grid, int heuristic)
    {
        // distance is shared static state, so finally restores it for other tests.
        int saved = FindManager.distance;
        FindManager.distance = heuristic;
        try
        {
            IEnumerable<MyPathNode> path = new EnemyAStar.MySolver<MyPathNode, object>(grid).Search(new Vector2(0, 0), new Vector2(4, 3), null);
            return path?.ToList();
        }
        finally { FindManager.distance = saved; }
    }

    [Fact]
    public void EnemySolverGoesAroundWallsInFourWaySteps()
    {
        MyPathNode[,] grid = Grid("S#...", ".#.#.", ".#.#.", "...#E");
        for (int heuristic = 0; heuristic <= 4; heuristic++)
        {
            List<MyPathNode> path = Search(grid, heuristic);
            Assert.Same(grid[0, 0], path.First());
            Assert.Same(grid[4, 3], path.Last());
            Assert.All(path, n => Assert.False(n.IsWall));
            Assert.All(path.Zip(path.Skip(1)), s => Assert.Equal(1, System.Math.Abs(s.First.X - s.Second.X) + System.Math.Abs(s.First.Y - s.Second.Y)));
        }
        // The only route is down 3, right 2, up 3, right 2, down 3: 13 steps, 14 nodes.
        Assert.Equal(14, Search(grid, 4).Count);
    }

    [Fact]
    public void EnemySolverFindsNoPathToAWalledOffEnd()
    {
        // Walls in column 3 (rows 0–2) plus (2,2) and (2,3) seal E's region.
        Assert.Null(Search(Grid("S..#.", "...#.", "..##.", "..#.E"), 4));
    }
}
