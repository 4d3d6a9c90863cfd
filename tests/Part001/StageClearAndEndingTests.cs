/*
 * Plays part 001 stages to their goal, starting from MapSave and StageSave prefs and the step
 * strings. It checks what clearing writes: the scene order, the per-stage done and perfect keys,
 * unlocked stage counts, balls in the save record, a won cat, and the ending's results.
 */
using System.Linq;
using Xunit;
using static MapSave;
using static StageSave;

/// <summary>Part 001's goal and clear (P1-11) and the ending (P1-12).</summary>
public class StageClearAndEndingTests
{
    /// <summary>After the three jellies go the goal opens (the camera flies to it and back); then a turn and a step onto it.</summary>
    const string ToGoal = "frames 200\ntap rightButton\nframes 22\ntap rightButton\nframes 22\n";

    [Fact]
    public void P1_11_TheOpenGoalClearsTheStage_BallsSavedNextUnlocked_ThenTheAdAndTheMap()
    {
        // Skip(2) drops the Top and land map scenes, leaving the stage and the map it returns to.
        // A plain clear sets testSceneA_done, raises nyanULF_-1 to 1, and saves the one leaf a
        // jelly dropped as the only ball.
        var run = HostRun.Start("001", ToStage + Hit + ToGoal + "frames 150", Played(0, 10));
        Assert.Contains("[ad] full-screen ad shown", run.Output);
        Assert.Equal(new[] { "[scene] testSceneA", "[scene] NiaStageLandMap" }, run.Lines("[scene]").Skip(2));
        Assert.Equal(1, run.Int("testSceneA_done"));
        Assert.False(run.Has("testSceneA_pfk"));
        Assert.Equal(1, run.Int("nyanULF_-1"));
        Assert.Equal(1, run.Int("testSceneA_0")); // the leaf one jelly dropped
        Assert.Equal(1, Saved(run)["unusedLeafNumber"].AsInt);
    }

    [Fact]
    public void NothingLeftBehindIsPerfect()
    {
        // Collecting all three items before the goal sets testSceneA_pfk, and the test asserts
        // testSceneA_done is left unset. All three items are saved as 3 balls.
        var run = HostRun.Start("001", ToStage +
            Step("downButton") + Hit + Step("rightButton") + Step("rightButton") + Step("downButton") + Hit +
            Step("leftButton") + Step("leftButton") + Hit + "frames 100\nshow PerfectText(Clone)\n" + ToGoal + "frames 150", Played(0, 10));
        Assert.Contains(": active", run.Shown("PerfectText(Clone)")[0]);
        Assert.Equal(1, run.Int("testSceneA_pfk"));
        Assert.False(run.Has("testSceneA_done"));
        Assert.Equal(3, Saved(run)["unusedLeafNumber"].AsInt); // wood, kettle, leaf
    }

    [Fact]
    public void TheLastGoalOpens_ItsColourJellyBursts_AndTheHeroMovesOnAfter()
    {
        // nyanULF_-1 and nyanULF__L_-1 at 5 unlock the sixth cell. After its goal opens, the
        // colour jelly reads none and the grey one inactive, and two steps right put nimaoSet at
        // the asserted position.
        var run = HostRun.Start("001", ToMap + "tap StageCell(Clone)#6\nframes 510\n" + Hit + "frames 400\nshow colorJelly\nshow grayJelly\n" +
            Step("rightButton") + Step("rightButton") + "show nimaoSet", Played(0, 10, ("nyanULF_-1", 5), ("nyanULF__L_-1", 5)));
        Assert.Contains("none", run.Shown("colorJelly")[0]);
        Assert.Contains("inactive", run.Shown("grayJelly")[0]);
        Assert.Contains("position (0.00, 0.80, -0.80)", run.Shown("nimaoSet")[0]);
    }

    [Fact]
    public void ACatWorldsLastStageCleared_TheCatIsWon()
    {
        // Clearing spTora02 with nyanULF_0 at 1 raises it to 2 and returns to the map, where
        // GetCharCanvas is active.
        var run = HostRun.Start("001", ToSpecial(2) + Hit + ToGoal + "frames 150\nshow GetCharCanvas(Clone)", Special(0, ("nyanULF_0", 1), ("nyanULF__L_0", 1)));
        Assert.Equal(new[] { "[scene] spTora02", "[scene] NiaStageLandMap" }, run.Lines("[scene]").Skip(2));
        Assert.Equal(2, run.Int("nyanULF_0"));
        Assert.Contains(": active", run.Shown("GetCharCanvas(Clone)")[0]);
    }

    [Fact]
    public void P1_12_TheEndPopEndsTheGame_TheEndingShowsTheResultsAndLeadsToTheOldStageSelect()
    {
        // The sixth stage's clear leads to scene_end, and its endButton loads the old stage
        // select. The results read 00:00 and 0:00:00, and the egg button shows its eggBee sprite.
        var run = HostRun.Start("001", ToMap + "tap StageCell(Clone)#6\nframes 510\n" +
            Step("rightButton") + Step("rightButton") + Step("upButton") + Hit +
            "frames 900\nshow stage1\nshow total\nshow eggButton\ntap endButton\nframes 20",
            Played(0, 10, ("nyanULF_-1", 5), ("nyanULF__L_-1", 5)));
        Assert.Equal(new[] { "[scene] stage06", "[scene] scene_end", "[scene] stage_select_scene" }, run.Lines("[scene]").Skip(2));
        Assert.Contains("\"00:00\"", run.Shown("stage1")[0]);
        Assert.Contains("\"0:00:00\"", run.Shown("total")[0]);
        Assert.Contains("sprite eggBee", run.Shown("eggButton")[0]); // the colour unlocked: the egg button comes in
    }
}
