/*
 * Two xUnit tests drive a Match through Feed, whose string steps each start with a number and may
 * name an input; they check the returned log text and the positions and scales of scene objects.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TitleScreenLoadsTheMatchOnAKeyAndQuitsOnEscape()
    {
        string printed = new Match(onTitleScreen: true).Feed("2", "1 Space", "1");
        Assert.Contains("0.00 scene TitleScreen", printed);
        Assert.Contains("0.06 scene TestScene", printed);

        printed = new Match(onTitleScreen: true).Feed("2", "1 Escape", "5");
        Assert.Contains("0.06 quit Application.Quit", printed);
        // Escape quits at 0.06 instead of loading, so TestScene never appears.
        Assert.DoesNotContain("TestScene", printed);
    }

    [Fact]
    public void HorizontalRunsThePlayerAndEachFacesTheBall()
    {
        var match = new Match();
        string printed = match.Feed("10 Horizontal0=-1");
        Assert.Contains("Player a_walk_", printed);
        Assert.True(Match.Position("Player").x < -0.8f);
        // Once no axis input is fed, the last printed line is back to idle.
        Assert.EndsWith("Player a_idle_", match.Feed("5").TrimEnd());

        // Player2 has no ball: he turns to face it as he runs past it.
        Assert.True(GameObject.Find("Player2").transform.localScale.x < 0);
        Assert.Contains("Player2 d_walk_", match.Feed("40 Horizontal1=-1"));
        Assert.True(Match.Position("Player2").x < Match.Position("Ball").x);
        // The sign of localScale.x flips from negative to positive.
        Assert.True(GameObject.Find("Player2").transform.localScale.x > 0);
    }
}
