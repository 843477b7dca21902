// The start: plays the engine's part for the game. It builds "home", loads "game" as the home
// screen's Play button would, runs frames at a fixed step and prints what the HUD shows each
// simulated second, until the win or failure screen is up or the seconds given have passed. The
// player stands on its cell and presses the bomb button every few seconds.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public const float FrameTime = 0.05f;

    public static void Main(string[] args)
    {
        UserInfo._Level = args.Length > 0 ? int.Parse(args[0]) : 1;
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 240;
        Scenes.Register();
        Engine.LoadScene("home");
        Host.Frame(FrameTime);
        Application.LoadLevelAsync(1);
        Host.Frame(FrameTime);
        GameManager game = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
        PlayerController player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        for (int frame = 1; frame * FrameTime <= seconds; frame++)
        {
            Host.Frame(FrameTime);
            if (frame % (int)(4 / FrameTime) == 0) player.PlantBomb();
            if (frame % (int)(1 / FrameTime) == 0)
                Console.WriteLine("HUD {0}s  time {1}  gold {2}  lives {3}  bombs {4}  defuse {5}  enemies {6}  bosses {7}",
                    frame * FrameTime, game._txt_timer.text, game._txt_Golf.text, game._txt_Lifes.text, game._txt_Bomb.text,
                    game._txt_TDefuse.text, UserInfo.numEnemy, UserInfo.numBoss);
            if (game._Winner.activeSelf || game._Failure.activeSelf) break;
        }
        Console.WriteLine(game._Winner.activeSelf ? "The win screen is up." : game._Failure.activeSelf ? "The failure screen is up." : "Time given is over.");
    }
}
