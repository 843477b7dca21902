using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from freshly loaded scenes, built and run as the example does, with PlayerPrefs
/// in a folder of its own.
/// </summary>
static class Play
{
    public const float Frame = 0.05f;

    /// <summary>Loads "home" from fresh PlayerPrefs; stored runs first, to store a profile, which
    /// is loaded then as UserInfo's first use loads it.</summary>
    public static void Home(int level = 3, FB.Account account = null, System.Action stored = null)
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        stored?.Invoke();
        UserInfo.initUserInfo();
        Random.InitState(level);
        FB.LogOut();
        FB.account = account;
        FB.shareCancelled = false;
        UtilsGame.SEASON = UtilsGame.XUAN_HE;
        UserInfo._Level = level;
        UserInfo.userLifes = 5;
        UserInfo.userBomb = 10;
        UserInfo.userDefuse = 3;
        PlayerController.LstBombPlayer.Clear();
        PlayerController.LsBombEnemy.Clear();
        Scenes.Register();
        Engine.LoadScene("home");
        Host.Frame(Frame);
    }

    /// <summary>Home, then "game" as the Play button loads it, and its first frame.</summary>
    public static GameManager Game(int level = 3, System.Action stored = null)
    {
        Home(level, null, stored);
        Application.LoadLevelAsync(1);
        Host.Frame(Frame);
        return One<GameManager>();
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / Frame); i++) Host.Frame(Frame);
    }

    public static List<T> All<T>() { return Host.Active<T>(); }

    public static T One<T>() { return All<T>().First(); }

    public static List<GameObject> Named(string name) { return Engine.Live().Where(g => g.name == name && g.activeInHierarchy).ToList(); }

    public static int Cells(int value)
    {
        return LevelManager.MapValue.Cast<int>().Count(v => v == value);
    }

    public static Vector2 Cell(Component c)
    {
        Vector3 p = c.transform.position;
        return new Vector2((int)System.Math.Round(p.x / Scenes.Cell) - 1, (int)System.Math.Round(p.y / Scenes.Cell) - 1);
    }

    public static void Hit(Component target, string tag)
    {
        GameObject blast = new GameObject("blast") { tag = tag };
        target.gameObject.SendMessage("OnTriggerEnter2D", blast.AddComponent<Collider2D>());
        Object.Destroy(blast);
    }
}
