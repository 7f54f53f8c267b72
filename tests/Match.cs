using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's game from a fresh start, fed input lines as the example reads them, keeping what it prints.
public class Match
{
    readonly StringWriter printed = new StringWriter();

    // On the title screen, or with a key pressed there, in the match.
    public Match(bool onTitleScreen = false)
    {
        Game.Start(printed);
        if (!onTitleScreen)
        {
            // A frame with Space held leaves the title screen, and the match scene is loaded on
            // the frame after it.
            Feed("1 Space", "1");
        }
    }

    // What the game has printed by the end of these lines.
    public string Feed(params string[] lines)
    {
        foreach (string line in lines)
        {
            Game.Feed(line);
        }
        return printed.ToString();
    }

    // Runs frames with nothing held until the game has printed this, a thousand at the most.
    public string FeedUntil(string text)
    {
        // The text is checked before each frame, so this stops on the frame that prints it. After
        // a thousand frames it returns anyway and leaves the test's assert to fail.
        for (int i = 0; i < 1000 && !printed.ToString().Contains(text); i++)
        {
            Game.Feed("1");
        }
        return printed.ToString();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static Vector3 Position(string name) => GameObject.Find(name).transform.position;
}
