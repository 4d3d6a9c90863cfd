/*
 * Checks the land map's timed stamina refill, its ball-paid refill and maximum raise, the
 * notification scheduled on pause, and the hourly gift video. Past times are stored with
 * MinutesAgo and read back with Ago.
 */
using System.Text.RegularExpressions;
using Xunit;
using static MapSave;

/// <summary>Part 001's stamina (P1-3) and the gift timer with its rewarded video (P1-4), on the land map.</summary>
public class MapStaminaGiftTests
{
    [Fact]
    public void P1_3_StaminaComesBackOnePointEveryTenMinutes()
    {
        // From 5 points with 25 minutes elapsed, two whole 10-minute points are added (7/10).
        // nyanStk moves forward 20 minutes, so it reads about 5 minutes ago and the next point is
        // due in about 5.
        var run = HostRun.Start("001", ToMap + "show staminaCount\nshow staminaTime",
            Played(0, 5, ("nyanStk", MinutesAgo(25))));
        Assert.Contains("\"7/10\"", run.Shown("staminaCount")[0]);
        Assert.Contains("\"04:5", run.Shown("staminaTime")[0]); // the 5 minutes left over still count
        Assert.Equal(7, run.Int("nynaMysk"));
        Assert.InRange(Ago(run, "nyanStk"), 4.9, 5.5);
    }

    [Fact]
    public void RefillStopsAtTheMaximum_WhichIsTenPlusTheBonus()
    {
        // Sixty minutes would give six points, but nyanPsk at 1 caps the count at 11. At the
        // maximum the timer is hidden.
        var run = HostRun.Start("001", ToMap + "show staminaCount\nshow staminaTime",
            Played(0, 8, ("nyanStk", MinutesAgo(60)), ("nyanPsk", 1)));
        Assert.Contains("\"11/11\"", run.Shown("staminaCount")[0]);
        Assert.Contains("inactive", run.Shown("staminaTime")[0]);
        Assert.Equal(11, run.Int("nynaMysk"));
    }

    [Fact]
    public void TooLittleStaminaRefillsForFiveBalls_TooFewBallsWarnThenOpenTheShop()
    {
        // With stamina 0 the refill costs 5 balls, so 6 balls leave 1 and stamina fills to 10/10.
        // With 4 balls, the first tap shows staminaErrText, the second opens the shop, and stamina
        // stays 0.
        var refill = HostRun.Start("001", ToMap + "tap StageCell(Clone)#1\nframes 5\nshow useBallCount\ntap useBallButton\nframes 30\nshow staminaCount\nshow StaminaNotEnoughPanel(Clone)",
            Played(6, 0));
        Assert.Contains("\"-5\"", refill.Shown("useBallCount")[0]);
        Assert.Contains("\"10/10\"", refill.Shown("staminaCount")[0]);
        Assert.Contains("none", refill.Shown("StaminaNotEnoughPanel(Clone)")[0]);
        Assert.Equal(1, Saved(refill)["unusedLeafNumber"].AsInt);

        var poor = HostRun.Start("001", ToMap + "tap StageCell(Clone)#1\nframes 5\ntap useBallButton\nframes 5\nshow staminaErrText\nshow IAPPanel(Clone)\ntap useBallButton\nframes 5\nshow IAPPanel(Clone)",
            Played(4, 0));
        Assert.Contains(": active", poor.Shown("staminaErrText")[0]);
        Assert.Contains("none", poor.Shown("IAPPanel(Clone)")[0]);
        Assert.Contains(": active", poor.Shown("IAPPanel(Clone)")[1]);
        Assert.Equal(0, poor.Int("nynaMysk"));
    }

    [Fact]
    public void TheAddButtonRaisesTheMaximumByTwo_ForARisingPrice()
    {
        // The first raise costs 20 of the 25 balls, takes nyanPsk to 2 and refills stamina to the
        // new maximum of 12. The next price, 30, is stored in nyanPMCK.
        var run = HostRun.Start("001", ToMap + "tap addStaminaButton\nframes 5\nshow useBallCount\ntap useBallButton\nframes 30\nshow staminaCount\ntap addStaminaButton\nframes 5\nshow useBallCount",
            Played(25, 4));
        Assert.Contains("\"-20\"", run.Shown("useBallCount")[0]);
        Assert.Contains("\"12/12\"", run.Shown("staminaCount")[0]);
        Assert.Contains("\"-30\"", run.Shown("useBallCount")[1]);
        Assert.Equal(2, run.Int("nyanPsk"));
        Assert.Equal(30, run.Int("nyanPMCK"));
        Assert.Equal(5, Saved(run)["unusedLeafNumber"].AsInt);
    }

    [Fact]
    public void PausingSchedulesTheStaminaFullNotice_OnlyWhenNotFull_AndResumingCancelsIt()
    {
        // Seven of ten points with the timer just restarted leaves three points at 10 minutes
        // each, at most 1800 seconds. The lower bound allows for time that passes between
        // MinutesAgo(0) and the pause.
        var run = HostRun.Start("001", ToMap + "pause\nresume", Played(0, 7, ("nyanStk", MinutesAgo(0))));
        var due = Regex.Match(run.Output, @"\[notification\] scheduled in (\d+)s: ""Stamina full""");
        Assert.InRange(int.Parse(due.Groups[1].Value), 1700, 1800); // three points to go
        Assert.Contains("[notification] cancelled all (1 scheduled)", run.Output);

        var full = HostRun.Start("001", ToMap + "pause", Played(0, 10));
        Assert.DoesNotContain("[notification] scheduled", full.Output);
    }

    [Fact]
    public void P1_4_WhenTheGiftTimerIsUpTheVideoGivesFiveBallsAndRestartsIt()
    {
        // The gift time is 61 minutes old, past the hour, so the video plays. It adds 5 balls to 3
        // and restarts nyanGtk at now, which the timer shows as 59:5x.
        var run = HostRun.Start("001", ToMap + "tap giftButton\nframes 5\ntap videoPlayButton\nframes 200\nshow ballCount\nshow giftTimer\nshow VideoSurePanel(Clone)",
            Played(3, 10, ("nyanGtk", MinutesAgo(61))));
        Assert.Contains("[ad] maio video shown and watched to the end", run.Output);
        Assert.Contains("\"8\"", run.Shown("ballCount")[0]);
        Assert.Equal(8, Saved(run)["unusedLeafNumber"].AsInt);
        Assert.Contains("\"59:5", run.Shown("giftTimer")[0]);
        Assert.Contains("none", run.Shown("VideoSurePanel(Clone)")[0]);
        Assert.InRange(Ago(run, "nyanGtk"), 0, 0.5);
    }

    [Fact]
    public void BeforeTheHourIsUpTheGiftCannotBeOpened()
    {
        // Twenty minutes in, 39:5x remain. Tapping the gift then opens no panel and gives no
        // balls.
        var run = HostRun.Start("001", ToMap + "show giftTimer\ntap giftButton\nframes 5\nshow VideoSurePanel(Clone)",
            Played(3, 10, ("nyanGtk", MinutesAgo(20))));
        Assert.Contains("\"39:5", run.Shown("giftTimer")[0]);
        Assert.Contains("none", run.Shown("VideoSurePanel(Clone)")[0]);
        Assert.Equal(3, Saved(run)["unusedLeafNumber"].AsInt);
    }
}
