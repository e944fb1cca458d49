/*
 * Checks the rules under the job tests directly on GameStatistics, GameSessionData and Skins; only
 * the last test plays a round through a host.
 */
using System.Linq;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void EndRoundKeepsTheRecordsAndAddsUpTheTotals()
    {
        // PersistentDataDebug starts at 99999 credits, so the round's 5 coins are checked on top
        // of that.
        var stats = new GameStatistics(new PersistentDataDebug());
        stats.Round.Score = 50;
        stats.Round.Combo = 3;
        // The combo drops back to 0, but the best combo of 3 is still kept.
        stats.Round.Combo = 0;
        stats.Round.Stack = 10;
        stats.Round.Jumps = 10;
        stats.Round.Credits = 5;
        stats.EndRound();
        Assert.Equal(0, stats.Round.Score);
        stats.Round.Score = 20;
        stats.Round.Stack = 3;
        stats.Round.Jumps = 3;
        stats.Round.PerfectJumps = 2;
        stats.EndRound();
        // Records keep the larger round value (score 50 over 20, stack 10 over 3), while totals
        // add up (jumps 10 + 3 = 13, two rounds played).
        Assert.Equal(new[] { 50, 3, 10, 13, 2, 2, 5 },
            new[] { stats.HighScore, stats.BestCombo, stats.HighestStack, stats.Jumps, stats.PerfectJumps, stats.TimesPlayed, stats.LifetimeCredits });
        Assert.Equal(99999 + 5, stats.Credits);
    }

    [Fact]
    public void AForcedAdComesEveryFifthRoundWithoutAWatchedAd()
    {
        var session = new GameSessionData();
        // A forced ad comes on the fifth round without one; a watched ad starts the count again.
        Assert.Equal(new[] { false, false, false, false, true, false }, Enumerable.Range(0, 6).Select(i => session.ShowForcedAd(false)));
        Assert.False(session.ShowForcedAd(true));
        Assert.Equal(new[] { false, false, false, false, true }, Enumerable.Range(0, 5).Select(i => session.ShowForcedAd(false)));
    }

    [Fact]
    public void SkinsSelectOnlyOwnedOnesAndBuyOnlyWithThePrice()
    {
        Play.Start("credits=30");
        var skins = GameData.Skins;
        Assert.True(skins.Select(0));
        Assert.False(skins.Select(1));
        // Skin 3 costs more than the 30 credits, so Unlock leaves it locked.
        skins.Unlock(3);
        Assert.False(skins.Unlocked(3));
        // Skin 1 costs 25, leaving 30 - 25 = 5 credits.
        skins.Unlock(1);
        Assert.True(skins.Select(1));
        Assert.Equal(1, skins.Current());
        Assert.Equal(5, GameData.Persistent.Credits);
        Assert.False(skins.Data(24).IsAvailable());
        // Unlock grants skin 24 even though IsAvailable is false.
        skins.Unlock(24);
        Assert.True(skins.Unlocked(24));
        Assert.Equal("error", skins.Data(GameData.SkinData.Count).Name);
    }

    [Fact]
    public void ARetryLeftToTimeOutEndsTheRound()
    {
        var host = Play.Start();
        host.Run("press start");
        // Left alone, Retry stays for about two more seconds, and then the round ends as played,
        // with no ad watched.
        Assert.Contains("Retry", host.Run("wait 4.5"));
        Assert.Contains("Retry", host.Run("wait 2"));
        string screen = host.Run("wait 1");
        Assert.Contains("shows: MenuButtons", screen);
        Assert.Equal(1, GameData.Statistics.TimesPlayed);
        Assert.Equal(0, GameData.Statistics.TimesWatchedAd);
    }
}
