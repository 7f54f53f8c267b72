/*
 * Tests the first player's shots: Shoot0 is held and then let go, and idle frames run long enough
 * for the ball to land and the score to print.
 */
using UnityEngine;
using Xunit;

public class ShootingTests
{
    [Fact]
    public void AJumpShotReleasedOverTheTargetScoresTwo()
    {
        var match = new Match();
        Assert.Contains("Player a_readytoshoot_", match.Feed("20 Shoot0"));
        Assert.True(Match.Find<SpriteRenderer>("Indicator").enabled);
        Assert.InRange(Match.Position("Indicator").x, 2f, 2.5f);

        // Ten more held frames make thirty in all, then the release and 120 idle frames.
        string printed = match.Feed("10 Shoot0", "120");
        Assert.Contains("Player a_jumpshootstart_", printed);
        Assert.Contains("Player a_jumpshootend_", printed);
        Assert.Contains("basket basket_", printed);
        Assert.Contains("score 02 00", printed);
    }

    [Fact]
    public void AShotFromLeftOfTheThreePointMarkerScoresThree()
    {
        // Walking left for 15 frames puts the shooter left of the three-point marker.
        string printed = new Match().Feed("15 Horizontal0=-1", "1", "35 Shoot0", "120");
        Assert.Contains("score 03 00", printed);
    }

    [Fact]
    public void AShortShotMissesAndTheDefenderTakesTheLooseBall()
    {
        // Released after only 20 held frames, the shot falls short.
        string printed = new Match().Feed("20 Shoot0", "150");
        Assert.DoesNotContain("basket", printed);
        Assert.DoesNotContain("score 02", printed);
        Assert.Contains("holder Player2", printed);
        Assert.Contains("Player2 a_idle_", printed);
    }

    [Fact]
    public void AfterABasketTheOtherPlayerTakesTheBallAtOffenceStart()
    {
        string printed = new Match().Feed("30 Shoot0", "250");
        Assert.Contains("Player d_walk_", printed);
        Assert.Contains("Player2 d_walk_", printed);
        string afterBasket = printed.Substring(printed.IndexOf("score 02 00"));
        Assert.Contains("Player d_idle_", afterBasket);
        Assert.Contains("holder Player2", afterBasket);
        Assert.Contains("Player2 a_idle_", afterBasket);
        // The second player ends near x 0 and the first near x 2.
        Assert.InRange(Match.Position("Player2").x, -0.5f, 0.5f);
        Assert.InRange(Match.Position("Player").x, 1.5f, 2.5f);
    }
}
