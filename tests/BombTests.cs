/*
 * Drives the bomb code through whole game scenes built by Play. A test plants a bomb from the
 * player, an enemy or the boss, then runs frames past the fuse. It checks where the blast and its
 * effects stand, which lists and pools the bomb leaves, and what the blast does to tiles and other
 * bombs. GameWithReach stores a reach in PlayerPrefs before the game loads, Stand and
 * MoveToOpenGroundUnderAnEnemy place tagged colliders, and Effects turns active effect objects
 * into sorted cell offsets so the blast arms can be compared as text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BombTests
{
    /// <summary>
    /// Loads level 3 with "update_Bomb" set in the callback, which Play.Home runs before UserInfo
    /// loads the profile, so the value is in place from the first frame.
    /// </summary>
    static PlayerController GameWithReach(int reach)
    {
        Play.Game(3, () => PlayerPrefs.SetInt("update_Bomb", reach));
        return Play.One<PlayerController>();
    }

    /// <summary>Where the effects of a blast stand, in cells from its centre, sorted.</summary>
    static string[] Effects(string effect, GameObject blast)
    {
        // Only active objects with exactly this name count. Each offset is divided by Scenes.Cell
        // and rounded, so an effect one cell right of the centre reads "1,0" and one cell below
        // reads "0,-1". The strings are then sorted, so expected arrays must list the cells in
        // that sorted order.
        return Play.Named(effect).Select(e => Cells(e.transform.position.x - blast.transform.position.x) + "," + Cells(e.transform.position.y - blast.transform.position.y))
            .OrderBy(s => s).ToArray();
    }

    /// <summary>
    /// Rounds to the nearest whole cell, so a position that is slightly off still lands on its
    /// cell; 1.4 cells gives 1 and -0.6 gives -1.
    /// </summary>
    static int Cells(float distance) { return (int)System.Math.Round(distance / Scenes.Cell); }

    /// <summary>A still object with a box of one cell, tagged as an enemy or a tile.</summary>
    static void Stand(string tag, float x, float y)
    {
        // The name and the tag are the same string, so Play.Named finds the object by its tag
        // word.
        GameObject thing = new GameObject(tag) { tag = tag };
        thing.transform.position = new Vector2(x, y);
        thing.AddComponent<Collider2D>();
    }

    /// <summary>Moves a bomb planted at a path cell's place to open ground, where an enemy stands
    /// on its cell and a tile on the next cell left of the row below.</summary>
    static void MoveToOpenGroundUnderAnEnemy(Component bomb)
    {
        bomb.transform.position = new Vector2(50, 50);
        Stand("enemy", 50, 50 + Scenes.Cell / 2);
        Stand("tile", 50 - Scenes.Cell, 50 - Scenes.Cell / 2);
    }

    /// <summary>A bomb's fuse starts the frame after it is planted.</summary>
    static void Explode() { Play.Run(NameSave.TimeToExplosion + 3 * Play.Frame); }

    [Fact]
    public void PlayersBombUnderAnEnemyExplodesOnItsFuseIntoArmsOfItsReachAndGoesBackToThePool()
    {
        PlayerController player = GameWithReach(2);
        // An enemy stands on the player's own cell, and the centre cell still shows an effect
        // ("0,0" below).
        Stand("enemy", player.transform.position.x, player.transform.position.y);
        player.PlantBomb();
        BombController bomb = Assert.Single(Play.All<BombController>());
        Assert.Equal(player.transform.position, bomb.transform.position);
        // Play.Home gave the player 10 bombs, so one planting leaves 9.
        Assert.Equal(9, UserInfo.userBomb);
        Assert.Equal(bomb.gameObject.GetInstanceID(), bomb.IndexAdd);
        Assert.Same(bomb.gameObject, Assert.Single(PlayerController.LstBombPlayer));
        // After exactly the fuse length the bomb is still active; it is gone within the next two
        // frames.
        Play.Run(NameSave.TimeToExplosion);
        Assert.True(bomb.gameObject.activeSelf);
        Play.Run(2 * Play.Frame);
        Assert.False(bomb.gameObject.activeSelf);
        // The bomb is replaced by one active BombCollider at the bomb's position.
        GameObject blast = Assert.Single(Play.Named("BombCollider"));
        Assert.Equal(bomb.transform.position, blast.transform.position);
        // Waits 0.2 seconds so the arms have their full length before their cells are read.
        Play.Run(0.2f);
        // From the player's corner cell, left and down stop on the border stones; up and right
        // reach two cells.
        Assert.Equal(new[] { "-1,0", "0,-1", "0,0", "0,1", "0,2", "1,0", "2,0" }, Effects("BombEffect_Fire", blast));
        // After EffectTimer the blast and all its fire effects are inactive, so Play.Named no
        // longer lists them.
        Play.Run(NameSave.EffectTimer);
        Assert.False(blast.activeSelf);
        Assert.Empty(Play.Named("BombEffect_Fire"));
    }

    [Fact]
    public void BlastEffectFollowsTheSeasonUpToReachFourThenIsLightning()
    {
        // Reach 4, with the season set to DONG after planting, gives water effects. The fresh
        // reach-5 game below gives lightning even though Play.Home has reset its season to
        // XUAN_HE.
        GameWithReach(4).PlantBomb();
        UtilsGame.SEASON = UtilsGame.DONG;
        Explode();
        Assert.NotEmpty(Play.Named("BombEffect_water"));
        GameWithReach(5).PlantBomb();
        Explode();
        Assert.NotEmpty(Play.Named("BombEffect_lighning"));
        // The second game starts from new scenes, so no water effect from the first remains.
        Assert.Empty(Play.Named("BombEffect_water"));
    }

    [Fact]
    public void ABlastSetsOffANeighbouringBombEarly()
    {
        // The first bomb sits on the player's start cell. A second later the player moves one cell
        // right and plants again, inside reach 1 of the first blast.
        PlayerController player = GameWithReach(1);
        player.PlantBomb();
        Play.Run(1);
        player.transform.position = Scenes.CellCenter(Scenes.PlayerX + 1, Scenes.PlayerY);
        player.PlantBomb();
        BombController second = Play.All<BombController>().Last();
        // 1.3 seconds after the second planting, that bomb has exploded as well and two blasts
        // stand.
        Play.Run(1.3f);
        Assert.False(second.gameObject.activeSelf);
        Assert.Equal(2, Play.Named("BombCollider").Count);
    }

    [Fact]
    public void AnExplodingBombLeavesItsListAndLeavesTheOthersThere()
    {
        PlayerController player = GameWithReach(1);
        Play.Run(Play.Frame);
        EnemyAStar enemy = Play.One<EnemyAStar>();
        // Runs the same sequence on the player's list and on the enemy list: plant two, explode
        // the first, plant a third, explode the newest. Only the second may remain, so an
        // exploding bomb removes itself and no other entry.
        foreach ((System.Action plant, List<GameObject> list) in new[] { ((System.Action)player.PlantBomb, PlayerController.LstBombPlayer), (enemy.PlantBombEnemy, PlayerController.LsBombEnemy) })
        {
            plant();
            plant();
            GameObject second = list[1];
            // SendMessage calls Explosion at once, without waiting for the fuse.
            list[0].SendMessage("Explosion");
            plant();
            list.Last().SendMessage("Explosion");
            Assert.Same(second, Assert.Single(list));
        }
    }

    [Fact]
    public void BombTurnsSolidOnceThePlayerLeavesIt()
    {
        PlayerController player = GameWithReach(1);
        player.PlantBomb();
        CircleCollider2D collider = Play.One<BombController>().GetComponent<CircleCollider2D>();
        // Half a second on, with the player still on the bomb's cell, the collider is still a
        // trigger.
        Play.Run(0.5f);
        Assert.True(collider.isTrigger);
        // One cell up and one frame later, the collider is solid.
        player.transform.position = Scenes.CellCenter(Scenes.PlayerX, Scenes.PlayerY + 1);
        Play.Run(Play.Frame);
        Assert.False(collider.isTrigger);
    }

    [Fact]
    public void NoBombIsPlantedWithoutBombsLeft()
    {
        PlayerController player = GameWithReach(1);
        // With the stock at zero, planting creates no bomb and adds nothing to the list.
        UserInfo.userBomb = 0;
        player.PlantBomb();
        Assert.Empty(Play.All<BombController>());
        Assert.Empty(PlayerController.LstBombPlayer);
    }

    /// <summary>An enemy plants a bomb, moved to open ground under an enemy; it explodes into arms
    /// of level 12's reach and leaves the enemy-bomb list.</summary>
    static void EnemyBombExplodesOnOpenGround()
    {
        // Uses the first enemy found. The checks below need this to be the only active enemy bomb.
        Play.One<EnemyAStar>().PlantBombEnemy();
        BombEnemyController bomb = Assert.Single(Play.All<BombEnemyController>());
        Assert.Same(bomb.gameObject, Assert.Single(PlayerController.LsBombEnemy));
        MoveToOpenGroundUnderAnEnemy(bomb);
        Explode();
        // A tenth of a second after the fuse, the bomb is inactive and the enemy-bomb list is
        // empty again.
        Play.Run(0.1f);
        Assert.False(bomb.gameObject.activeSelf);
        Assert.Empty(PlayerController.LsBombEnemy);
        // Two cells in each direction plus the centre: nine cells in all.
        Assert.Equal(new[] { "-1,0", "-2,0", "0,-1", "0,-2", "0,0", "0,1", "0,2", "1,0", "2,0" }, Effects("BombEffect_enemy", Play.Named("BombEnemyCollider").Single()));
    }

    [Fact]
    public void EnemyBombExplodesIntoArmsOfTheLevelsReachAlsoAfterItsBufferWentRound()
    {
        Play.Game(12);
        Play.Run(1);
        EnemyBombExplodesOnOpenGround();
        Play.Run(NameSave.EffectTimer);
        // The exploded bomb went back once.
        ObjectPool pool = ObjectPool.Instance;
        // Asking for 21 enemy bombs gives 20 that are not null. All of them are handed back on the
        // next line.
        List<GameObject> bombs = Enumerable.Range(0, 21).Select(i => pool.GetObjectForType("BombEnemy", true)).ToList();
        Assert.Equal(20, bombs.Count(b => b != null));
        bombs.Where(b => b != null).ToList().ForEach(pool.PoolObject);
        // Every bomb and blast out of the pool for a frame and back, ten at a time: the next ones
        // handed out start anew.
        for (int round = 0; round < 2; round++)
        {
            // Ten of each kind per round for two rounds gives twenty handouts of each, the count
            // seen above. The next EnemyBombExplodesOnOpenGround therefore gets objects after the
            // buffer has gone round.
            List<GameObject> copies = new[] { "BombEnemy", "BombEnemyCollider" }.SelectMany(name => Enumerable.Range(0, 10).Select(i => pool.GetObjectForType(name, true))).ToList();
            Play.Run(Play.Frame);
            copies.ForEach(pool.PoolObject);
        }
        // The same checks must pass on these reused objects.
        EnemyBombExplodesOnOpenGround();
    }

    [Fact]
    public void EnemyBombGoesOffWhenThePlayerTouchesIt()
    {
        Play.Game(3);
        Play.Run(1);
        Play.One<EnemyAStar>().PlantBombEnemy();
        BombEnemyController bomb = Play.One<BombEnemyController>();
        // Play.Hit sends OnTriggerEnter2D with a collider tagged "Player". No frame is run, so the
        // bomb goes off inside that call and one blast appears.
        Play.Hit(bomb, "Player");
        Assert.False(bomb.gameObject.activeSelf);
        Assert.Single(Play.Named("BombEnemyCollider"));
    }

    [Fact]
    public void BossBombBlastArmDrawsItsEffectsOnceItStopsGrowing()
    {
        Play.Game(10);
        Play.Run(Play.Frame);
        Play.One<BossAStar>().PlantBombEnemy();
        BombBossController bomb = Assert.Single(Play.All<BombBossController>());
        MoveToOpenGroundUnderAnEnemy(bomb);
        Explode();
        Assert.False(bomb.gameObject.activeSelf);
        GameObject blast = Assert.Single(Play.Named("BombBossCollider"));
        // The centre stops on the enemy standing there and draws; the arms are still growing.
        Assert.Equal(new[] { "0,0" }, Effects("BombEffect_enemy", blast));
        Play.Run(0.2f);
        // 0.2 seconds on, every arm has grown to three cells.
        Assert.Equal(new[] { "-1,0", "-2,0", "-3,0", "0,-1", "0,-2", "0,-3", "0,0", "0,1", "0,2", "0,3", "1,0", "2,0", "3,0" }, Effects("BombEffect_enemy", blast));
    }

    [Fact]
    public void EffectsFollowTheSoundSettingAndGoBackToThePoolAfterTheirTime()
    {
        Play.Game(3);
        // This blast is taken before setSound(1) and has volume 1. The two taken after it have
        // volume 0, so the volume is set as each object leaves the pool.
        GameObject heard = ObjectPool.Instance.GetObjectForType("BombCollider", true);
        SoundManager.getInstance().setSound(1);
        GameObject[] muted = { ObjectPool.Instance.GetObjectForType("BombEnemyCollider", true), ObjectPool.Instance.GetObjectForType("BombBossCollider", true) };
        Assert.Equal(1, heard.GetComponent<AudioSource>().volume);
        Assert.All(muted, m => Assert.Equal(0, m.GetComponent<AudioSource>().volume));
        // Each blast is still active one frame before EffectTimer and inactive two frames later.
        Play.Run(NameSave.EffectTimer - Play.Frame);
        Assert.True(heard.activeSelf && muted.All(m => m.activeSelf));
        Play.Run(2 * Play.Frame);
        Assert.False(heard.activeSelf || muted.Any(m => m.activeSelf));
    }

    [Fact]
    public void TileBrokenByThePlayersBlastDropsItsRewardAndAnExplosion()
    {
        Play.Game(3);
        Play.Run(Play.Frame);
        ExplosionObject tile = Play.One<ExplosionObject>();
        // The reward is set here so the test knows which item to look for.
        tile.Reward = ExplosionObject.RewardType.Life;
        // A hit tagged bomb_enemy leaves the tile standing; only bomb_collider breaks it.
        Play.Hit(tile, "bomb_enemy");
        Assert.True(tile.gameObject.activeSelf);
        Play.Hit(tile, "bomb_collider");
        Assert.False(tile.gameObject.activeSelf);
        // The reward item and the ExploObj effect both appear exactly at the tile's position.
        Assert.Contains(Play.Named("item_life"), i => i.transform.position.Equals(tile.transform.position));
        Assert.Contains(Play.Named("ExploObj"), e => e.transform.position.Equals(tile.transform.position));
    }
}
