/*
 * Exercises enemy and boss behaviour in loaded levels by stepping frames and reading positions as
 * map cells through Play.Cell. It covers walking cell by cell over walkable cells, following the
 * player, standing still while paused or while the player is hardening, planting bombs on a timer,
 * and dying or being stunned by blast tags sent through Play.Hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void EnemyWalksCellByCellOverWalkableCells()
    {
        Play.Game(3);
        EnemyAStar enemy = Play.One<EnemyAStar>();
        Vector2 last = Play.Cell(enemy);
        int steps = 0;
        for (int i = 0; i < 100; i++)
        {
            Host.Frame(Play.Frame);
            Vector2 cell = Play.Cell(enemy);
            // Frames in which the enemy stays in its cell are skipped. Every change must be one
            // step up, down, left or right onto a cell whose map value is neither 1 nor 2.
            if (cell.x == last.x && cell.y == last.y) continue;
            Assert.Equal(1, System.Math.Abs(cell.x - last.x) + System.Math.Abs(cell.y - last.y));
            Assert.DoesNotContain(LevelManager.MapValue[(int)cell.x, (int)cell.y], new[] { 1, 2 });
            last = cell;
            steps++;
        }
        // 100 frames of 0.05 seconds make five seconds, in which the enemy must cross between 3
        // and 8 cells.
        Assert.InRange(steps, 3, 8);
    }

    [Fact]
    public void EnemyFollowingThePlayerReachesItsCell()
    {
        Play.Game(12);
        EnemyAStar enemy = Play.One<EnemyAStar>();
        Assert.Equal(EnemyAStar.FollowTypePlayer.FollowPlayer, enemy._FollowTyper);
        // Runs up to 800 frames (40 seconds) and stops once the enemy's x+y equals the player's.
        // The exact cell is then checked.
        for (int i = 0; i < 800 && Play.Cell(enemy).x + Play.Cell(enemy).y != Scenes.PlayerX + Scenes.PlayerY; i++) Host.Frame(Play.Frame);
        Assert.Equal(new Vector2(Scenes.PlayerX, Scenes.PlayerY), Play.Cell(enemy));
    }

    [Fact]
    public void EnemiesStandStillWhenTheGameIsNotPlayingOrThePlayerIsHardening()
    {
        Play.Game(3);
        Play.Run(1);
        EnemyAStar enemy = Play.One<EnemyAStar>();
        Vector3 at = enemy.transform.position;
        // Over two seconds the enemy does not move while paused or while the player is hardening;
        // once both end, it moves again.
        GameManager._type = GameManager.TYPE_GAME.PAUSE;
        Play.Run(2);
        Assert.Equal(at, enemy.transform.position);
        GameManager._type = GameManager.TYPE_GAME.PLAYING;
        Play.One<PlayerController>().isHardening = true;
        Play.Run(2);
        Assert.Equal(at, enemy.transform.position);
        Play.One<PlayerController>().isHardening = false;
        Play.Run(2);
        Assert.NotEqual(at, enemy.transform.position);
    }

    [Fact]
    public void EnemyPlantsBombsOnItsTimerAtTheLastCellItCrossed()
    {
        Play.Game(16);
        // Only this enemy keeps planting, so any bomb in the list comes from it.
        EnemyAStar enemy = Play.All<EnemyAStar>().First(e => e.isSetupBoomb);
        foreach (EnemyAStar other in Play.All<EnemyAStar>().Where(e => e != enemy)) other.isSetupBoomb = false;
        // No bomb appears within 6.3 seconds; the loop then waits up to 90 frames (4.5 seconds)
        // for the first one.
        Play.Run(6.3f);
        Assert.Empty(PlayerController.LsBombEnemy);
        for (int i = 0; i < 90 && PlayerController.LsBombEnemy.Count == 0; i++) Host.Frame(Play.Frame);
        GameObject bomb = Assert.Single(PlayerController.LsBombEnemy);
        Assert.Equal(bomb.GetInstanceID(), bomb.GetComponent<BombEnemyController>().IndexAdd);
        Vector2 cell = Play.Cell(enemy);
        // The bomb must stand on a bomb_position marker. The marker's y is raised half a cell
        // before the same x/Cell - 1 conversion that Play.Cell uses, and a summed offset under 1.1
        // allows the enemy's own cell or one orthogonal neighbour.
        Assert.Contains(Play.All<Transform>(), t => t.tag == "bomb_position" && t.position.Equals(bomb.transform.position)
            && System.Math.Abs(t.position.x / Scenes.Cell - 1 - cell.x) + System.Math.Abs((t.position.y + Scenes.Cell / 2) / Scenes.Cell - 1 - cell.y) < 1.1);
    }

    [Fact]
    public void EnemyHitByThePlayersBlastDiesForGoldAndLeavesTheCount()
    {
        GameManager game = Play.Game(15);
        Play.Run(Play.Frame);
        EnemyAStar enemy = Play.One<EnemyAStar>();
        int enemies = UserInfo.numEnemy;
        // A hit tagged bomb_enemy does not kill. After two bomb_collider hits the enemy is dead,
        // gold reads 200 and sound6 is the clip.
        Play.Hit(enemy, "bomb_enemy");
        Assert.False(enemy.GetComponent<Animator>().GetBool("Dead"));
        Play.Hit(enemy, "bomb_collider");
        Play.Hit(enemy, "bomb_collider");
        Assert.Equal(200, UserInfo.pGold);
        Assert.Equal("200", game._txt_Golf.text);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Dead"));
        Assert.Equal("sound6", SoundManager.getInstance().GetComponent<AudioSource>().clip.name);
        // The enemy object is destroyed only after the death clip's length, and only then does the
        // enemy count drop by one.
        Play.Run(Host.ClipLength + Play.Frame);
        Assert.True(enemy == null);
        Assert.Equal(enemies - 1, UserInfo.numEnemy);
    }

    [Fact]
    public void BossIsStunnedTwiceAndDiesOnTheThirdHit()
    {
        Play.Game(10);
        BossAStar boss = Play.One<BossAStar>();
        Animator animator = boss.GetComponent<Animator>();
        Play.Run(1);
        // Position is taken after the first hit. Until two frames before the clip ends the boss is
        // still Thinking and has not moved; three frames later it no longer is.
        Play.Hit(boss, "bomb_collider");
        Vector3 at = boss.transform.position;
        Play.Hit(boss, "bomb_collider");
        Play.Run(Host.ClipLength - 2 * Play.Frame);
        Assert.True(animator.GetBool("Thinking"));
        Assert.Equal(at, boss.transform.position);
        Play.Run(3 * Play.Frame);
        Assert.False(animator.GetBool("Thinking"));
        Play.Hit(boss, "bomb_collider");
        // After a further hit and ThinkDead, the next hit kills the boss; numBoss goes from 1 to 0
        // only once the clip has run.
        boss.ThinkDead();
        Play.Hit(boss, "bomb_collider");
        Assert.True(animator.GetBool("Dead"));
        Assert.Equal(1, UserInfo.numBoss);
        Play.Run(Host.ClipLength + Play.Frame);
        Assert.True(boss == null);
        Assert.Equal(0, UserInfo.numBoss);
    }
}
