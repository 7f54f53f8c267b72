/*
 * Plays whole matches through Match and checks the change lines Game prints, in order. Each regex
 * opens with (?s) so that . also spans line breaks, and a pattern only needs its parts to appear
 * in that order. OnAStreak sets up the scores by calling DoScoreDelta on the scoreboard directly
 * instead of playing baskets.
 */
using UnityEngine;
using Xunit;

public class MatchTests
{
    // A match in which the first player has just scored twice in a row.
    static Match OnAStreak()
    {
        var match = new Match();
        Match.Find<ScoreBoardController>("ScoreBoard").DoScoreDelta(0, 2);
        Match.Find<ScoreBoardController>("ScoreBoard").DoScoreDelta(0, 2);
        return match;
    }

    [Fact]
    public void OnAStreakTheTargetFlashesAndTheMadeShotIsAMoonShotTheCameraFollows()
    {
        Match match = OnAStreak();
        // After twenty frames holding Shoot0, the Target's colour is sampled; one more held frame
        // must change it.
        match.Feed("20 Shoot0");
        Color before = Match.Find<SpriteRenderer>("Target").color;
        match.Feed("1 Shoot0");
        Assert.NotEqual(before, Match.Find<SpriteRenderer>("Target").color);

        string printed = match.Feed("9 Shoot0", "500");
        Assert.Matches("(?s)camera 70\n.*camera 0\n", printed);
        // Four points from the streak plus two from this shot; the first pair of digits is
        // RightNumbers, as Game.Show reads them.
        Assert.Contains("score 06 00", printed);
    }

    [Fact]
    public void ABallFallingFastGoesOnFireLeavesACraterAndScoresOnceThroughTheRim()
    {
        string printed = OnAStreak().Feed("30 Shoot0", "500");
        Assert.Matches("(?s)On Fire!\n.*ball ballheatup_\n.*ball ballonfire_\n.*ball ball_\n.*craters 1", printed);
        Assert.Equal("groundshatter_", Match.Find<SpriteAnimator>("BallCrater(Clone)").GetCurrentAnimation());
        Assert.Contains("score 06 00", printed);
        Assert.DoesNotContain("score 08", printed);
    }

    [Fact]
    public void ADunkOnAStreakGoesToSpaceWithTheCameraFollowingTheDunker()
    {
        Match match = OnAStreak();
        match.Feed("25 Horizontal0=1", "1", "1 Shoot0");
        string printed = match.FeedUntil("Player a_dunkapex_");
        Assert.Contains("camera 50", printed);
        Assert.True(Match.Position("Player").y > 50f);
        Assert.Contains("score 06 00", match.FeedUntil("score 06 00"));
    }

    [Fact]
    public void TheFirstTo21WinsAndTheMatchStartsAgain()
    {
        var match = new Match();
        Match.Find<ScoreBoardController>("ScoreBoard").DoScoreDelta(0, 19);
        string printed = match.Feed("30 Shoot0", "250");
        // Only what is printed from the winning score onward is checked: the 19 set here plus the
        // shot's 2 gives 21.
        string afterWin = printed.Substring(printed.IndexOf("score 21 00\n"));
        Assert.Matches("(?s)winner P1Wins\n.*scene TestScene\n.*winner -\n.*score 00 00", afterWin);

        Match.Find<ScoreBoardController>("ScoreBoard").DoScoreDelta(1, 21);
        Assert.Contains("winner P2Wins", match.Feed("1"));
    }

    [Fact]
    public void RStartsTheMatchAgainAndEscapeQuits()
    {
        var match = new Match();
        string printed = match.Feed("10 Horizontal0=1", "1 R", "2");
        Assert.Matches("(?s)Player a_walk_\n.*scene TestScene\n.*Player d_idle_", printed);
        Assert.Equal(0f, Match.Position("Player").x);

        // Game.Feed runs no more frames once the game has quit, so the trailing line can only add
        // nothing.
        Assert.Contains("quit Application.Quit", match.Feed("1 Escape", "5"));
    }

    [Fact]
    public void TheBallSlowsTimeAroundTheRim()
    {
        var match = new Match();
        match.Feed("30 Shoot0");
        match.FeedUntil("timescale 0.5");
        // At time scale 0.5, fixedDeltaTime halves as well, so each 0.02 s frame, 0.01 s scaled,
        // still runs one FixedUpdate; compared to five decimals.
        Assert.Equal(0.01f, Time.fixedDeltaTime, 5);
        Assert.Matches("(?s)timescale 0.5\n.*timescale 1\n", match.FeedUntil("score 02 00"));
        Assert.Equal(0.02f, Time.fixedDeltaTime, 5);
    }
}
