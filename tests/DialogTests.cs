/*
 * Checks myDialog panels in a loaded game: the settings panel's switches when it is shown, the
 * exit dialog's Yes and Close choices and their effect on GameManager._type, and how an animated
 * panel closes. Panel builds a bare test panel that stays inactive until the test has set its
 * fields.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class DialogTests
{
    static GameObject Panel(bool animated)
    {
        GameObject panel = new GameObject("Panel");
        // Starts inactive, so activating it after the fields are set is what shows the dialog's
        // state.
        panel.SetActive(false);
        if (animated) panel.AddComponent<Animator>();
        // Only panels without an Animator are marked as dialogs.
        panel.AddComponent<myDialog>().isDialog = !animated;
        return panel;
    }

    [Fact]
    public void SettingsPanelShowsTheSwitchesAndTheLogInButton()
    {
        Play.Game(3);
        GameObject panel = Panel(false);
        myDialog settings = panel.GetComponent<myDialog>();
        settings.isSetting = true;
        settings._Setting = new[] { new GameObject("musicOff"), new GameObject("soundOff"), new GameObject("logIn") };
        panel.SetActive(true);
        // With music and sound on and nobody logged in, only the log-in button shows.
        Assert.Equal(new[] { false, false, true }, settings._Setting.Select(s => s.activeSelf));
        panel.SetActive(false);
        // After setMusic(0), setSound(1) and a Facebook log-in, the next activation shows both off
        // markers and hides the log-in button.
        MusicManager.Instance.setMusic(0);
        SoundManager.getInstance().setSound(1);
        FB.account = new FB.Account { id = "7", firstName = "Ann" };
        FaceManager.getInstance().CallFBLogin();
        panel.SetActive(true);
        Assert.Equal(new[] { true, true, false }, settings._Setting.Select(s => s.activeSelf));
    }

    [Fact]
    public void YesClosesOrGoesNextAndCloseResumesOnlyFromTheShopOrWithId1()
    {
        GameManager game = Play.Game(3);
        myDialog dialog = game._Exitgame.GetComponent<myDialog>();
        game._Exitgame.SetActive(true);
        GameManager._type = GameManager.TYPE_GAME.PAUSE;
        // Closing from PAUSE keeps PAUSE; closing the same way from SHOP sets PLAYING.
        dialog.Close(0);
        Assert.False(game._Exitgame.activeSelf);
        Assert.Equal(GameManager.TYPE_GAME.PAUSE, GameManager._type);
        game._Exitgame.SetActive(true);
        GameManager._type = GameManager.TYPE_GAME.SHOP;
        dialog.Close(0);
        Assert.Equal(GameManager.TYPE_GAME.PLAYING, GameManager._type);
        game._Exitgame.SetActive(true);
        dialog.Yes(0);
        Assert.False(game._Exitgame.activeSelf);
        // Yes(1) reloads the game: after a frame the old GameManager is destroyed and exactly one
        // new one exists.
        dialog.Yes(1);
        Play.Run(Play.Frame);
        Assert.True(game == null);
        Assert.Single(Play.All<GameManager>());
    }

    [Fact]
    public void AnimatedDialogClosesWhenItsClosingClipEnds()
    {
        Play.Game(3);
        GameObject panel = Panel(true);
        Animator animator = panel.GetComponent<Animator>();
        panel.SetActive(true);
        GameManager._type = GameManager.TYPE_GAME.PAUSE;
        // With an Animator, Close(1) sets "status" to 1 and resumes play at once, but the panel
        // stays active until the clip length has passed.
        panel.GetComponent<myDialog>().Close(1);
        Assert.Equal(1, animator.GetInteger("status"));
        Assert.True(panel.activeSelf);
        Assert.Equal(GameManager.TYPE_GAME.PLAYING, GameManager._type);
        Play.Run(Host.ClipLength + Play.Frame);
        Assert.False(panel.activeSelf);
        // Showing the panel again sets "status" back to 0.
        panel.SetActive(true);
        Assert.Equal(0, animator.GetInteger("status"));
    }
}
