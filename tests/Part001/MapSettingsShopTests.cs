/*
 * Runs part 001's settings panel and ball shop from the land map. It checks both the printed UI
 * state and the save record that MapSave.Saved reads back from DATA.
 */
using System.Linq;
using Xunit;
using static MapSave;

/// <summary>Part 001's settings and help from the land map (P1-14) and its ball shop (P1-15).</summary>
public class MapSettingsShopTests
{
    [Fact]
    public void P1_14_SoundMusicAndControlAreKeptInTheSaveRecord_AndHelpOpensItsScene()
    {
        // Played starts with sound and music on and controlSetting at 1. One tap on each button
        // flips sound and music off, and ctrl2Button moves controlSetting to 2.
        var run = HostRun.Start("001",
            ToMap + "tap settingButton\nframes 3\ntap soundButton\ntap musicButton\ntap ctrl2Button\nshow soundButton\nshow music\ntap settingCloseButton\ntap helpButton\nframes 3",
            Played(0, 10));
        var saved = Saved(run);
        Assert.False(saved["soundSetting"].AsBool);
        Assert.False(saved["musicSetting"].AsBool);
        Assert.Equal(2, saved["controlSetting"].AsInt);
        Assert.Contains("sprite soundOff", run.Shown("soundButton")[0]);
        Assert.Contains("sound stopped", run.Shown("music")[0]);
        Assert.Equal("[scene] HelpScene", run.Lines("[scene]").Last());
    }

    [Fact]
    public void P1_15_TheShopListsItsProducts_AndTheUnpaidStandInRefusesAPurchase()
    {
        // With 3 balls, the purchase through the second cell is reported as not paid. The shown
        // count and unusedLeafNumber therefore stay at 3, and the waiting view is inactive again
        // once the wait is over.
        var run = HostRun.Start("001",
            ToMap + "tap addBallButton\nframes 3\nshow iapTitle#1\nshow iapPrice#1\nshow iapTitle#3\ntap IAPCell(Clone)#2\nframes 150\nshow waitingView\nshow ballCount\ntap legalButton\ntap iapCloseButton\nframes 3\nshow IAPPanel(Clone)",
            Played(3, 10));
        Assert.Contains("\"弹珠 10 个\"", run.Shown("iapTitle#1")[0]);
        Assert.Contains("\"price of jp.zalretia.nyanbo.ball.20\"", run.Shown("iapPrice#1")[0]);
        Assert.Contains("\"弹珠 100 个\"", run.Shown("iapTitle#3")[0]);
        Assert.Contains("[purchase] jp.zalretia.nyanbo.ball.100 not paid", run.Output);
        Assert.Contains("inactive", run.Shown("waitingView")[0]);
        Assert.Contains("\"3\"", run.Shown("ballCount")[0]);
        Assert.Equal(3, Saved(run)["unusedLeafNumber"].AsInt);
        Assert.Contains("[open url] http://www.company.example/SGEE.html", run.Output);
        Assert.Contains("none", run.Shown("IAPPanel(Clone)")[0]);
    }
}
