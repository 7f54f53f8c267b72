/*
 * Checks a dunk, a block and fakes by the animation names printed and by the state of named
 * objects. Inputs ending in 0 drive the first player and those ending in 1 the second. A button
 * counts as pressed only in a frame where it is held after a frame without it.
 */
using UnityEngine;
using Xunit;

public class MovesTests
{
    [Fact]
    public void ADunkPastTheDefenderScoresAndWobblesTheBasket()
    {
        var match = new Match();
        // The player walks right for 25 frames, then one frame with nothing held, then taps Shoot0
        // for a single frame.
        match.Feed("25 Horizontal0=1", "1", "1 Shoot0");
        string printed = match.FeedUntil("Player a_dunkcomplete_");
        Assert.Matches("(?s)a_dunkrise_.*a_dunkloop_.*a_dunkapex_.*a_dunkfall_.*a_dunkcomplete_\n.*holder Entities", printed);
        // While hanging after the dunk, the player is a child of the Rim object.
        Assert.Equal("Rim", GameObject.Find("Player").transform.parent.name);

        match.Feed("2");
        Assert.NotEqual(0f, GameObject.Find("BasketRoot").transform.localEulerAngles.z);
        Assert.NotEqual(0f, GameObject.Find("Basket").transform.localEulerAngles.z);
        printed = match.Feed("100");
        Assert.Contains("score 02 00", printed);
        Assert.Contains("Player d_walk_", printed.Substring(printed.IndexOf("a_dunkcomplete_")));
    }

    [Fact]
    public void ABlockTakesARisingShot()
    {
        var match = new Match();
        // The defender walks left for 12 frames, the shooter holds Shoot0 for 30, and Block1 is
        // pressed 8 frames after the release.
        match.Feed("12 Horizontal1=-1", "1", "30 Shoot0", "8", "1 Block1");
        Transform defender = GameObject.Find("Player2").transform;
        Assert.True(defender.Find("BlockCollider").GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(LayerMask.NameToLayer("PlayerBlocking"), defender.gameObject.layer);

        string printed = match.Feed("2 Block1", "60");
        Assert.Contains("Player2 d_reach_", printed);
        Assert.Matches("(?s)holder Entities\n.*Player2 d_reachwithball_\n.*holder Player2", printed);
        Assert.DoesNotContain("basket", printed);
    }

    [Fact]
    public void AFakeKeepsTheBallPastABlockingDefenderAndLosesItPastAnother()
    {
        var match = new Match();
        string printed = match.Feed("15 Horizontal1=-1", "1", "29 FakeShoot0", "1 FakeShoot0 Block1", "40");
        Assert.Contains("Player2 d_reach_", printed);
        Assert.Contains("Player a_fake_", printed);
        Assert.DoesNotContain("holder Player2", printed);
        Assert.True(Match.Position("Player").x > Match.Position("Player2").x);

        // The same thirty frames of FakeShoot0, but without Block1: the ball goes to Player2, and
        // still the shooter ends up past the defender.
        printed = new Match().Feed("15 Horizontal1=-1", "1", "30 FakeShoot0", "40");
        Assert.Contains("Player a_fakenoball_", printed);
        Assert.Contains("holder Player2", printed);
        Assert.True(Match.Position("Player").x > Match.Position("Player2").x);
    }

    [Fact]
    public void AFakeReleasedOffTheTargetFails()
    {
        string printed = new Match().Feed("15 FakeShoot0", "40");
        Assert.Matches("(?s)Player a_fakefail_\n.*Player a_idle_", printed);
        Assert.DoesNotContain("a_fake_", printed);
    }
}
