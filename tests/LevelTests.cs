/*
 * Checks how a level's scene is built from LevelManager.MapValue, a 16 by 10 grid of cell values.
 * Value 1 gives stones, 2 breakable ExplosionObjects, 3 items, 4 enemies and 5 the boss count,
 * with a background tile on every cell. Play.Cells counts one value in the map, so most checks
 * compare scene objects with those counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Theory]
    [InlineData(3, "city")]
    [InlineData(12, "city")]
    [InlineData(20, "desert")]
    [InlineData(27, "snow")]
    public void LevelIsBuiltFromItsMapWithItsCounts(int level, string background)
    {
        GameManager game = Play.Game(level);
        Assert.Equal(background, Play.One<LevelManager>()._bgSprite.sprite.name);
        Assert.Equal(Play.Cells(1), Play.Named("Stone(Clone)").Count);
        Assert.Equal(Play.Cells(2), Play.All<ExplosionObject>().Count);
        Assert.Equal(Play.Cells(3), Play.All<Transform>().Count(t => t.tag == "item"));
        // 16 by 10 cells give 160 background tiles.
        Assert.Equal(160, Play.Named("BgTile(Clone)").Count);
        Assert.Equal(Play.Cells(4), UserInfo.numEnemy);
        Assert.Equal(Play.Cells(4), Play.All<EnemyAStar>().Count);
        Assert.Equal(Play.Cells(5), UserInfo.numBoss);
        // Among these levels, only level 20 places a boss object.
        Assert.Equal(level == 20 ? 1 : 0, Play.All<BossAStar>().Count);
        Play.Run(2);
        Assert.Equal(GameManager.TYPE_GAME.PLAYING, GameManager._type);
        Assert.False(game._Winner.activeSelf);
    }

    [Fact]
    public void EnemiesStandOnTheirMapCells()
    {
        Play.Game(5);
        int[,] map = (int[,])LevelManager.MapValue.Clone();
        Assert.All(Play.All<EnemyAStar>(), e => Assert.Equal(4, map[(int)Play.Cell(e).x, (int)Play.Cell(e).y]));
    }

    [Fact]
    public void BoughtItemsGoOnFreeInnerCells()
    {
        // One bought shield and one bought life are stored before loading, which adds two items to
        // the map.
        Play.Game(1, () =>
        {
            PlayerPrefs.SetInt("pShield", 1);
            PlayerPrefs.SetInt("pLife", 1);
        });
        // The level file separates rows with '*' and values with ','. Joining the rows with commas
        // lets every 3 in the file be counted.
        string[] lines = System.IO.File.ReadAllText(System.AppContext.BaseDirectory + "Resources/Map/level1_output.txt").Split('*');
        int mapItems = string.Join(",", lines).Split(',').Count(v => v.Trim() == "3");
        Assert.Equal(mapItems + 2, Play.Cells(3));
        foreach (string name in new[] { "item_protect", "item_life" })
        {
            GameObject item = Assert.Single(Play.Named(name), i => i.transform.parent == null);
            Assert.Contains(Play.Named("BgTile(Clone)"), t => t.transform.position.Equals(item.transform.position));
            Vector2 cell = Play.Cell(item.transform);
            // Each bought item stands at the root on a cell that is 0 in the file and 3 in the
            // loaded map.
            Assert.Equal("0", lines[(int)cell.y].Split(',')[(int)cell.x].Trim());
            Assert.Equal(3, LevelManager.MapValue[(int)cell.x, (int)cell.y]);
        }
    }

    [Fact]
    public void PathGridHasWallsFromStonesAndTilesAndOneNamedCellEach()
    {
        Play.Game(3);
        FindManager find = Play.One<FindManager>();
        for (int x = 0; x < 16; x++)
            for (int y = 0; y < 10; y++)
            {
                int v = LevelManager.MapValue[x, y];
                // A cell is a wall exactly when its value is 1 or 2.
                Assert.Equal(v == 1 || v == 2, find.grid[x, y].IsWall);
                Assert.Single(Play.Named(x + "," + y));
            }
        // There is one bomb_position marker for every cell with value 0, 3, 4 or 5.
        Assert.Equal(Play.Cells(0) + Play.Cells(3) + Play.Cells(4) + Play.Cells(5), Play.All<Transform>().Count(t => t.tag == "bomb_position"));
    }

    [Fact]
    public void MapPrefabComesFromResourcesByLevelAndRightClickRemovesIt()
    {
        // Loads home for level 2 with two map prefabs under "Map". The new MapGeneration
        // instantiates map2, and a right click removes it on the next frame.
        Play.Home(2);
        Resources.Add("Map", Engine.Prefab("map1"));
        Resources.Add("Map", Engine.Prefab("map2"));
        new GameObject("Maps").AddComponent<MapGeneration>();
        Assert.Single(Play.Named("map2(Clone)"));
        Input.PressMouseButton(1);
        Host.Frame(Play.Frame);
        Assert.Empty(Play.Named("map2(Clone)"));
    }
}
