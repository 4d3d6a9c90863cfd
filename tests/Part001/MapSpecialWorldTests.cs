/*
 * Drives the special-world list opened from part 001's land map: which worlds it lists, their wait
 * timers, the ball price for cutting a wait short, the stage list a world opens, and the cats that
 * winning produces. Each test passes Reached's pairs through Played. Played's loop writes them in
 * order, so a pair added after Reached's own, such as nyanULF_-1 at 4, replaces the earlier value.
 */
using System.Linq;
using Xunit;
using static MapSave;

/// <summary>Part 001's special worlds (P1-5): their list and wait timers, new lands found, cats won.</summary>
public class MapSpecialWorldTests
{
    /// <summary>Three training stages cleared: the special-world icon shows and the first world (Tora) has been reached.</summary>
    static (string, object)[] Reached(params (string, object)[] more) => new (string, object)[]
    {
        ("thirdTrainCompleted", 1), ("nyanULF_-1", 3), ("nyanULF__L_-1", 3), ("nyanFCSK", 3),
        ("checkNewCatV1129", 1), ("nyanFCSK_29KotoraAni", 1),
    }.Concat(more).ToArray();

    [Fact]
    public void P1_5_AWorldWhoseTimerIsUpOpensItsStageList_AndItsStageLoads()
    {
        // No nyanSWT2_0 time is stored, so Tora's timer reads Play at once. Loading Tora's first
        // stage lowers nynaMysk from 10 to 8 and leaves nyanWGCNK unset.
        var run = HostRun.Start("001",
            ToMap + "show spCount\ntap specialButton\nframes 5\nshow spName#1\nshow spTime#1\ntap spPlayButton#1\nframes 10\nshow title#1\nshow lock#2\ntap StageCell(Clone)#1\nframes 450",
            Played(0, 10, Reached()));
        Assert.Contains("\"1\"", run.Shown("spCount")[0]);
        Assert.Contains("\"Tora\"", run.Shown("spName#1")[0]);
        Assert.Contains("\"Play\"", run.Shown("spTime#1")[0]);
        Assert.Contains("\"Tora 1\"", run.Shown("title#1")[0]);
        Assert.Contains(": active", run.Shown("lock#2")[0]);
        Assert.Equal("[scene] spTora01", run.Lines("[scene]").Last());
        Assert.Equal(0, run.Int("nyanCWK"));
        Assert.Equal(1, run.Int("nyanCSSK"));
        Assert.Equal(8, run.Int("nynaMysk"));
        Assert.False(run.Has("nyanWGCNK")); // not the world's last stage
    }

    [Fact]
    public void AWaitIsCutShortForBalls_AndTheWorldsLastStageKeepsItsCat()
    {
        // nyanSWT2_0 set to now starts a wait of just under an hour, shown as 59:5x. Cutting it
        // short costs 8 balls, about 60 minutes at one ball per 8 begun, so 30 balls become 22.
        // nyanULF_0 at 1 opens the second stage, Tora's last, and loading it stores KotoraAni in
        // nyanWGCNK.
        var run = HostRun.Start("001",
            ToMap + "tap specialButton\nframes 5\nshow spTime#1\ntap spPlayButton#1\nframes 5\nshow speedBallCount\ntap speedOKButton\nframes 5\nshow spTime#1\ntap spPlayButton#1\nframes 100\ntap StageCell(Clone)#2\nframes 450",
            Played(30, 10, Reached(("nyanULF_0", 1), ("nyanSWT2_0", MinutesAgo(0)))));
        Assert.Contains("\"59:5", run.Shown("spTime#1")[0]);
        Assert.Contains("\"-8\"", run.Shown("speedBallCount")[0]); // one ball for every 8 minutes begun
        Assert.Contains("\"Play\"", run.Shown("spTime#1")[1]);
        Assert.Equal(22, Saved(run)["unusedLeafNumber"].AsInt);
        Assert.Equal("[scene] spTora02", run.Lines("[scene]").Last());
        Assert.Equal(1, run.Int("nyanLSK"));
        Assert.Equal("KotoraAni", run.Prefs["nyanWGCNK"].GetString());
    }

    [Fact]
    public void TooFewBallsForTheWaitWarnThenOpenTheShop()
    {
        // The same wait with only 3 balls. The first OK shows speedErrText and leaves the shop
        // closed, the second OK opens the shop, and no balls are taken.
        var run = HostRun.Start("001",
            ToMap + "tap specialButton\nframes 5\ntap spPlayButton#1\nframes 5\ntap speedOKButton\nframes 5\nshow speedErrText\nshow IAPPanel(Clone)\ntap speedOKButton\nframes 5\nshow IAPPanel(Clone)",
            Played(3, 10, Reached(("nyanULF_0", 1), ("nyanSWT2_0", MinutesAgo(0)))));
        Assert.Contains(": active", run.Shown("speedErrText")[0]);
        Assert.Contains("none", run.Shown("IAPPanel(Clone)")[0]);
        Assert.Contains(": active", run.Shown("IAPPanel(Clone)")[1]);
        Assert.Equal(3, Saved(run)["unusedLeafNumber"].AsInt);
    }

    [Fact]
    public void ANewlyReachedLandIsAnnouncedAndJoinsTheList()
    {
        // nyanULF_-1 at 4 against nyanFCSK at 3 counts one newly reached land. Kuro is announced,
        // nyanFCSK catches up to 4, and the list gains a second world.
        var run = HostRun.Start("001",
            ToMap + "frames 70\nshow foundCatText\nframes 300\nshow FoundCatPanel(Clone)\ntap specialButton\nframes 5\nshow spName#2",
            Played(0, 10, Reached(("nyanULF_-1", 4))));
        Assert.Contains("「Kuro」", run.Shown("foundCatText")[0]);
        Assert.Contains("none", run.Shown("FoundCatPanel(Clone)")[0]);
        Assert.Equal(4, run.Int("nyanFCSK"));
        Assert.Contains("\"Kuro\"", run.Shown("spName#2")[0]);
    }

    [Fact]
    public void AWorldWhoseCatIsWonLeavesTheList()
    {
        // KotoraAnijump marks Tora's cat as won, so Tora drops out of the list and Kuro moves to
        // the first row.
        var run = HostRun.Start("001",
            ToMap + "tap specialButton\nframes 5\nshow spName#1",
            Played(0, 10, Reached(("nyanULF_-1", 4), ("nyanFCSK", 4), ("nyanFCSK_29KjiAni", 1), ("KotoraAnijump", 1))));
        Assert.Contains("\"Kuro\"", run.Shown("spName#1")[0]);
    }

    [Fact]
    public void AWonCatIsShownOnce_ThenTheStaminaMaximumRisesByOne()
    {
        // nyanDGCNK names a cat waiting to be shown. After the GetCharCanvas display and the
        // FirstGotCat message, nyanDGCNK is removed, KotoraAnijump and nyanPsk become 1, and the
        // maximum shown rises from 10 to 11.
        var prefs = Played(0, 10, Reached(("nyanULF_0", 2), ("nyanDGCNK", "KotoraAni")));
        prefs["DATA"] = Record(0, "FirstGotCat");
        var run = HostRun.Start("001",
            ToMap + "frames 10\nshow GetCharCanvas(Clone)\nframes 600\nshow msgTitle\ntap msgCloseButton\nframes 200\nshow staminaCount\nshow characterRoot",
            prefs);
        Assert.Contains(": active", run.Shown("GetCharCanvas(Clone)")[0]);
        Assert.Contains("\"Cat home\"", run.Shown("msgTitle")[0]);
        Assert.Contains("\"10/11\"", run.Shown("staminaCount")[0]);
        Assert.Contains(": active", run.Shown("characterRoot")[0]);
        Assert.Equal(1, run.Int("nyanPsk"));
        Assert.Equal(1, run.Int("KotoraAnijump"));
        Assert.False(run.Has("nyanDGCNK"));
        Assert.False(Saved(run)["FirstGotCat"].AsBool);
    }
}
