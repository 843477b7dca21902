/*
 * Runs the game screen's flow through GameManager: the HUD counters, and win and failure screens
 * that appear about a second after their cause. It also covers pause, the exit dialog opened by
 * Escape, the shop, resetting, scene changes, and music and sound switches that persist into a
 * reloaded scene. Each test loads a fresh game with Play.Game, whose stock of 5 lives, 10 bombs
 * and 3 defuses shows in the HUD.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameFlowTests
{
    [Fact]
    public void HudCountsDownAndShowsTheCounters()
    {
        GameManager game = Play.Game(3);
        // Play.Game has already run one frame, so about 2.05 seconds have passed when the timer
        // reads 02:57.
        Play.Run(2);
        Assert.Equal(new[] { "02:57", "0", "5", "10", "3" }, new[] { game._txt_timer.text, game._txt_Golf.text, game._txt_Lifes.text, game._txt_Bomb.text, game._txt_TDefuse.text });
        Assert.True(game._btn_defuse.activeSelf);
        // With no defuses left, the defuse button hides on the next frame.
        UserInfo.userDefuse = 0;
        Play.Run(Play.Frame);
        Assert.False(game._btn_defuse.activeSelf);
    }

    [Fact]
    public void WinScreenComesASecondAfterTheLastEnemyAndBossAreGoneAndGoldIsSaved()
    {
        GameManager game = Play.Game(10);
        Play.Run(Play.Frame);
        // With all enemies gone but the boss still there, play goes on.
        foreach (EnemyAStar enemy in Play.All<EnemyAStar>()) enemy.DisableObject();
        Play.Run(1.5f);
        Assert.Equal(GameManager.TYPE_GAME.PLAYING, GameManager._type);
        Play.One<BossAStar>().DisableObject();
        Play.Run(Play.Frame);
        // Lives running out while the win screen is on its way change nothing.
        UserInfo.userLifes = 0;
        UserInfo.pGold = 250;
        // 0.9 seconds after the boss goes there is no win screen yet. By 1.2 seconds it shows, 250
        // gold is saved and sound4 plays.
        Play.Run(0.9f);
        Assert.False(game._Winner.activeSelf);
        Play.Run(0.3f);
        Assert.True(game._Winner.activeSelf);
        Assert.False(game._Failure.activeSelf);
        Assert.Equal(GameManager.TYPE_GAME.WINNER, GameManager._type);
        Assert.Equal(250, PlayerPrefs.GetFloat("gold"));
        Assert.Equal("sound4", SoundManager.getInstance().GetComponent<AudioSource>().clip.name);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FailureScreenComesASecondAfterTimeOrLivesRunOut(bool outOfTime)
    {
        GameManager game = Play.Game(3);
        // Either the clock is set to 0.1 seconds or lives run out. After 0.9 seconds there is no
        // failure screen yet; after 1.3 seconds it shows and 120 gold is saved.
        if (outOfTime) game.GameTime = 0.1f;
        else UserInfo.userLifes = 0;
        UserInfo.pGold = 120;
        Play.Run(0.9f);
        Assert.False(game._Failure.activeSelf);
        Play.Run(0.4f);
        Assert.True(game._Failure.activeSelf);
        Assert.Equal(GameManager.TYPE_GAME.FAILURE, GameManager._type);
        Assert.Equal(120, PlayerPrefs.GetFloat("gold"));
    }

    [Fact]
    public void PauseFreezesTheClockUntilResumed()
    {
        GameManager game = Play.Game(3);
        // While paused, GameTime does not change over a second; after resumeGame it counts down
        // again.
        game.PauseGame();
        Assert.True(game._Pause.activeSelf);
        float left = game.GameTime;
        Play.Run(1);
        Assert.Equal(left, game.GameTime);
        game.resumeGame();
        Assert.False(game._Pause.activeSelf);
        Play.Run(1);
        Assert.True(game.GameTime < left);
    }

    [Fact]
    public void EscapeAsksToExitAndTheDialogsCloseResumesPlay()
    {
        GameManager game = Play.Game(3);
        // Escape opens the exit dialog with its message and pauses; Close(1) hides the dialog and
        // resumes play.
        Input.PressKey(KeyCode.Escape);
        Play.Run(Play.Frame);
        Assert.True(game._Exitgame.activeSelf);
        Assert.Equal(GameManager.TYPE_GAME.PAUSE, GameManager._type);
        Assert.Equal("Do you want exit game play?", game._Exitgame.GetComponent<myDialog>()._messenger.text);
        game._Exitgame.GetComponent<myDialog>().Close(1);
        Assert.False(game._Exitgame.activeSelf);
        Assert.Equal(GameManager.TYPE_GAME.PLAYING, GameManager._type);
    }

    [Fact]
    public void ShopOpensFromItsButtonOnly()
    {
        GameManager game = Play.Game(3);
        // A null sender opens nothing; passing a button opens the shop and sets SHOP.
        game.ShowShopGame(null);
        Assert.False(game._Shop.activeSelf);
        game.ShowShopGame(game._btn_defuse);
        Assert.True(game._Shop.activeSelf);
        Assert.Equal(GameManager.TYPE_GAME.SHOP, GameManager._type);
    }

    [Fact]
    public void ResetRestoresTheStockAndReloadsTheGame()
    {
        GameManager game = Play.Game(3);
        UserInfo.userLifes = 1;
        UserInfo.userBomb = 2;
        UserInfo.userDefuse = 0;
        // ResetGame restores 5 lives, 10 bombs and 3 defuses at once, and the game scene reloads
        // on the next frame with one new GameManager.
        game.ResetGame();
        Assert.Equal(new[] { 5, 10, 3 }, new[] { UserInfo.userLifes, UserInfo.userBomb, UserInfo.userDefuse });
        Play.Run(Play.Frame);
        Assert.True(game == null);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Single(Play.All<GameManager>());
    }

    [Fact]
    public void HomeAndNextLoadTheirScenesAtTheNextFrame()
    {
        GameManager game = Play.Game(3);
        // replyGame(-1) loads nothing; Next(1) replaces the game after a frame.
        game.replyGame(-1);
        Play.Run(Play.Frame);
        Assert.False(game == null);
        game.Next(1);
        Play.Run(Play.Frame);
        Assert.True(game == null);
        game = Play.One<GameManager>();
        // BackHome hides the button it is given and shows the waiting panel. A frame later home is
        // loaded with no GameManager and a single SoundManager.
        game.BackHome(game._btn_defuse);
        Assert.False(game._btn_defuse.activeSelf);
        Assert.True(game._Waiting.activeSelf);
        Play.Run(Play.Frame);
        Assert.Equal("home", Application.loadedLevelName);
        Assert.Empty(Play.All<GameManager>());
        Assert.Single(Play.All<SoundManager>());
    }

    [Fact]
    public void MusicAndSoundSwitchesAreKeptAndShown()
    {
        GameManager game = Play.Game(3);
        GameObject musicOff = new GameObject("musicOff"), soundOff = new GameObject("soundOff");
        AudioSource track = MusicManager.Instance.GetComponent<AudioSource>();
        AudioSource sounds = SoundManager.getInstance().GetComponent<AudioSource>();
        Assert.True(track.isPlaying);
        // Music stops the track and shows its off marker. Sound shows its off marker, after which
        // playSound plays nothing; switching sound back on hides the marker and plays sound0.
        game.Music(musicOff);
        Assert.False(track.isPlaying);
        Assert.True(musicOff.activeSelf);
        game.Sound(soundOff);
        Assert.True(soundOff.activeSelf);
        sounds.Stop();
        game.playSound(4);
        Assert.False(sounds.isPlaying);
        game.Sound(soundOff);
        Assert.False(soundOff.activeSelf);
        Assert.Equal("sound0", sounds.clip.name);
        // After home is reloaded both switches are still off. Music on the old GameManager
        // restarts the track and hides the marker.
        Engine.Reset();
        Engine.LoadScene("home");
        Assert.False(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, SoundManager.getInstance().isSound());
        game.Music(musicOff);
        Assert.True(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.False(musicOff.activeSelf);
    }
}
