// The start: does Unity's part and no more. It builds the scenes, holds the players' input read from
// standard input, runs frames and prints what changes on screen, one line `<seconds> <what> <value>` each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
    static GameObject firstShown;
    static TextWriter output;

    static void Main()
    {
        Start(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null && Feed(line))
        {
        }
    }

    // A fresh start of the game, on the title screen.
    public static void Start(TextWriter writer)
    {
        output = Engine.Output = writer;
        Engine.Layers = new[] { "Default", "Player", "PlayerPassThrough", "PlayerBlocking", "PlayerSliding", "PlayerOffense", "BallSensor" };
        // The ball's player sensor is for the players only.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("BallSensor"), LayerMask.NameToLayer("Default"));
        Engine.Scenes["TitleScreen"] = () => new GameObject("TitleScreen").AddComponent<TitleScreenController>();
        Engine.Scenes["TestScene"] = Court.Build;
        Engine.Start("TitleScreen");
        Show();
    }

    // `<frames> [name[=value] ...]`: holds those names for that many frames. False once the game has quit.
    public static bool Feed(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return !Engine.Quit;
        }

        Dictionary<string, float> held = words.Skip(1).Select(w => w.Split('='))
            .ToDictionary(w => w[0], w => w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : 1f);
        for (int i = int.Parse(words[0]); i > 0 && !Engine.Quit; i--)
        {
            Engine.Frame(held);
            Show();
        }
        return !Engine.Quit;
    }

    static void Show()
    {
        // A scene newly loaded shows all of itself again.
        if (Engine.Objects.FirstOrDefault() != firstShown)
        {
            firstShown = Engine.Objects.FirstOrDefault();
            shown.Clear();
        }

        Watch("scene", SceneManager.GetActiveScene().name);
        GameObject ball = GameObject.Find("Ball");
        if (ball != null)
        {
            Watch("Player", Animation("Player"));
            Watch("Player2", Animation("Player2"));
            Watch("holder", ball.transform.parent.name);
            Watch("ball", Animation("Ball"));
            Watch("basket", Animation("Sprite"));
            Watch("score", Digits("RightNumbers") is string p1 ? p1 + " " + Digits("LeftNumbers") : null);
            Watch("winner", GameObject.Find("Winner").GetComponent<SpriteRenderer>().sprite?.name ?? "-");
            Watch("craters", Engine.Objects.Count(o => o.GetComponent<BallCraterController>() != null).ToString());
            Watch("camera", Math.Round(Camera.main.transform.position.y).ToString(CultureInfo.InvariantCulture));
        }
        Watch("timescale", Time.timeScale.ToString(CultureInfo.InvariantCulture));
        if (Engine.Quit)
        {
            Watch("quit", "Application.Quit");
        }
    }

    static string Animation(string name) => GameObject.Find(name).GetComponent<SpriteAnimator>().GetCurrentAnimation();

    // The two digit sprites of a number, or null before it is first shown.
    static string Digits(string name)
    {
        Transform numbers = GameObject.Find(name).transform;
        Sprite tens = numbers.Find("10").GetComponent<SpriteRenderer>().sprite;
        return tens == null ? null : tens.name + numbers.Find("1").GetComponent<SpriteRenderer>().sprite.name;
    }

    // Prints a value that has changed; null is nothing to show yet.
    static void Watch(string what, string value)
    {
        if (value == null || shown.GetValueOrDefault(what) == value)
        {
            return;
        }
        shown[what] = value;
        output.WriteLine($"{Time.realtimeSinceStartup.ToString("F2", CultureInfo.InvariantCulture)} {what} {value}");
    }
}
