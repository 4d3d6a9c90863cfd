using System.Linq;
using Xunit;
using static MapSave;
using static StageSave;

/// <summary>Part 001's undo (P1-8) and the move limit of a special world's stage.</summary>
public class StageUndoTests
{
    /// <summary>Four pushes of the butter jelly along +x, the hero stepping after it.</summary>
    static readonly string FourPushes = string.Concat(Enumerable.Repeat(Step("upButton") + Hit, 4));
    const string Undo = "tap redoButton\nframes 5\nshow redoUseCount\ntap redoUseButton\nframes 30\n";

    [Fact]
    public void P1_8_ThreeStepsGoBack_TheFirstFreeThenForBalls()
    {
        var prefs = Played(10, 10);
        prefs["DATA"] = Record(10, 1, "FirstUseTama");
        var run = HostRun.Start("001", ToStage + FourPushes + "show redoCount\n" +
            Undo + "show cylinderButterJelly\n" + Undo + Undo + "show redoCount\nshow nimaoSet\nshow cylinderButterJelly\n" +
            "tap redoButton\nframes 5\nshow redoViewPanel(Clone)", prefs);
        Assert.Contains("\"3\"", run.Shown("redoCount")[0]); // four moves, three kept
        var cost = run.Shown("redoUseCount");
        Assert.Contains("inactive", cost[0]); // free
        Assert.Contains("\"-2\"", cost[1]);
        Assert.Contains("\"-3\"", cost[2]);
        Assert.Contains("position (3.20, 0.80, 0.00)", run.Shown("cylinderButterJelly")[0]);
        Assert.Contains("\"0\"", run.Shown("redoCount")[1]);
        Assert.Contains("position (0.80, 0.80, 0.00)", run.Shown("nimaoSet")[0]);
        Assert.Contains("position (1.60, 0.80, 0.00)", run.Shown("cylinderButterJelly")[1]);
        Assert.Contains("none", run.Shown("redoViewPanel(Clone)")[0]); // nothing more to undo
        Assert.Equal(5, Saved(run)["unusedLeafNumber"].AsInt);
        Assert.False(Saved(run)["FirstUseTama"].AsBool);
    }

    /// <summary>
    /// The butter jelly pushed to (2,-3), the take-fly board ridden to (3,-3) and the jelly pushed
    /// on from it: undoing that push puts the hero back on the board, which stays where it stopped.
    /// </summary>
    [Fact]
    public void AnUndoOntoTheStoppedBoardDoesNotStartIt()
    {
        var run = HostRun.Start("001", ToStage + Step("upButton") + Hit + Step("upButton") + Step("leftButton") + Step("leftButton") +
            Step("upButton") + Step("upButton") + Step("rightButton") + Hit + Step("rightButton") + Hit + Step("rightButton") + Hit +
            Step("rightButton") + Step("leftButton") + Step("leftButton") + Step("upButton") + Step("upButton") + "frames 200\n" +
            Step("downButton") + Hit + Step("downButton") + Undo + "frames 100\nshow nimaoSet\nshow takeFly", Played(10, 10));
        Assert.Contains("position (2.40, 0.80, -2.40)", run.Shown("nimaoSet")[0]);
        Assert.Contains("position (2.40, 0.00, -2.40)", run.Shown("takeFly")[0]);
    }

    [Fact]
    public void TooFewBallsUndoNothing()
    {
        var run = HostRun.Start("001", ToStage + Step("upButton") + Hit +
            "tap redoButton\nframes 5\ntap redoUseButton\nframes 30\nshow redoErrorText\nshow cylinderButterJelly", Played(0, 10));
        Assert.Contains(": active", run.Shown("redoErrorText")[0]);
        Assert.Contains("position (1.60, 0.80, 0.00)", run.Shown("cylinderButterJelly")[0]);
        Assert.Equal(0, Saved(run)["unusedLeafNumber"].AsInt);
    }

    /// <summary>The first special stage's twelve moves used up: the wood broken twelve times, the menu's retry bringing it back.</summary>
    static readonly string RunOut = string.Concat(Enumerable.Repeat(Step("downButton") + Hit + "tap menuButton\nframes 30\ntap menuRetryButton\nframes 30\n", 11))
        + Step("downButton") + Hit + "frames 90\n";

    [Fact]
    public void OutOfMovesInASpecialWorld_FiveBallsBuyThreeMore()
    {
        var run = HostRun.Start("001", ToSpecial(1) + "show stepCount\n" + RunOut +
            "show stepCount\nshow addStepMyBalls\ntap addStepUseButton\nframes 30\nshow stepCount\n" +
            Step("upButton") + Hit + "show stepCount", Special(6));
        var steps = run.Shown("stepCount");
        Assert.Contains("\"12\"", steps[0]);
        Assert.Contains("\"0\"", steps[1]);
        Assert.Contains("\"=6\"", run.Shown("addStepMyBalls")[0]);
        Assert.Contains("\"3\"", steps[2]);
        Assert.Contains("\"2\"", steps[3]); // a bought move used on the butter jelly
        Assert.Equal(1, Saved(run)["unusedLeafNumber"].AsInt);
        Assert.Equal("[scene] spTora01", run.Lines("[scene]").Last());
    }

    [Fact]
    public void OutOfMovesWithoutBuying_TheStageEndsBackOnTheMap()
    {
        var run = HostRun.Start("001", ToSpecial(1) + RunOut + "tap addStepCloseButton\nframes 60", Special(0));
        Assert.Equal("[scene] NiaStageLandMap", run.Lines("[scene]").Last());
        Assert.Contains("[ad] full-screen ad shown", run.Output);
        Assert.False(run.Has("spTora01_done"));
        Assert.False(run.Has("nyanULF_0"));
    }
}
