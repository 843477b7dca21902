/*
 * Tests Facebook log-in, sharing and inviting on the home scene, with FB.account giving the
 * account that log-in returns. Logging in restores the stored profile for the same id or starts a
 * fresh one for a new id, and the label named "Coint" shows the gold.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FacebookTests
{
    static FB.Account Account(string id)
    {
        return new FB.Account { id = id, firstName = "Ann" };
    }

    static string Coins() { return GameObject.Find("Coint").GetComponent<Text>().text; }

    [Fact]
    public void LogInToTheStoredProfileKeepsIt()
    {
        Play.Home(3);
        UserInfo.id = "77";
        UserInfo.installUserInfor();
        // 300 gold is saved under id 77 and then cleared from memory, so a log-in with the same id
        // must reload it.
        UserInfo.SaveGold(300);
        UserInfo.pGold = 0;
        FB.account = Account("77");
        FaceManager.getInstance().CallFBLogin();
        Assert.True(UserInfo.isLogin);
        Assert.Equal("Ann", FaceManager.getInstance().mUsername.text);
        Assert.False(FaceManager.getInstance()._FrameUser.activeSelf);
        Assert.Equal(300, UserInfo.pGold);
        Assert.Equal("300", Coins());
    }

    [Fact]
    public void LogInWithANewIdStartsAFreshProfile()
    {
        Play.Home(3);
        UserInfo.id = "77";
        UserInfo.installUserInfor();
        UserInfo.SaveGold(300);
        // The old id has a stored bomb level of 3; the new id 88 gets gold 0 and update_Bomb 1.
        PlayerPrefs.SetInt("update_Bomb", 3);
        FB.account = Account("88");
        FaceManager.getInstance().CallFBLogin();
        Assert.Equal("88", UserInfo.getIDUser());
        Assert.Equal(0, UserInfo.pGold);
        Assert.Equal(1, UserInfo.update_Bomb);
        Assert.Equal("0", Coins());
    }

    [Fact]
    public void AutoLogInRunsUntilTheFirstAttemptEvenACancelledOne()
    {
        // Loading home with an account logs in at once; loading without one does not log in, yet
        // sets installFacebook.
        Play.Home(3, Account("5"));
        Assert.True(UserInfo.isLogin);
        Play.Home(3);
        Assert.False(UserInfo.isLogin);
        Assert.True(UserInfo.installFacebook);
        Assert.Equal("", FaceManager.getInstance().mUsername.text);
        // Reloads home without Play.Home, so no new PlayerPrefs folder is made. Even with an
        // account present now, the earlier failed attempt means no auto log-in.
        Engine.Reset();
        FB.account = Account("5");
        Engine.LoadScene("home");
        Host.Frame(Play.Frame);
        Assert.False(UserInfo.isLogin);
    }

    [Fact]
    public void ShareAddsFiveHundredStoredGoldToEveryCoinLabelOnlyWhenItIsPosted()
    {
        Play.Home(3, null, () => PlayerPrefs.SetFloat("gold", 40));
        Text second = new GameObject("Coint2") { tag = "Coint" }.AddComponent<Text>();
        myDialog dialog = new GameObject("Dialog").AddComponent<myDialog>();
        // The first share has no account and the second is cancelled, and neither changes the 40
        // stored gold. Only the posted third share adds 500, to every label tagged Coint.
        dialog.showFacebook();
        FB.account = Account("9");
        FB.shareCancelled = true;
        dialog.showFacebook();
        Assert.Equal(40, UserInfo.pGold);
        FB.shareCancelled = false;
        dialog.showFacebook();
        Assert.Equal(new[] { "540", "540" }, new[] { Coins(), second.text });
        // The loaded game shows and stores the same 540.
        Application.LoadLevelAsync(1);
        Host.Frame(Play.Frame);
        Assert.Equal("540", Play.One<GameManager>()._txt_Golf.text);
        Assert.Equal(540, PlayerPrefs.GetFloat("gold"));
    }

    [Fact]
    public void InviteFillsTheFriendListWithTheirNames()
    {
        FB.Account account = Account("1");
        account.friends.Add(new KeyValuePair<string, string>("2", "Bo"));
        account.friends.Add(new KeyValuePair<string, string>("3", "Cy"));
        Play.Home(3);
        FB.account = account;
        FaceManager face = FaceManager.getInstance();
        face.InviteGame();
        // Each child of the friend list holds one ItemFriend, in the order the friends were added.
        Transform list = face._listFriend.transform;
        List<string> names = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<ItemFriend>()._name.text).ToList();
        Assert.Equal(new[] { "Bo", "Cy" }, names);
    }
}
