/*
 * Plays part 001's stage from scripted taps, button holds and frame waits, then checks where the
 * hero and objects stand, which guide messages show and which first-time flags stay saved. Most
 * tests seed a save record through Record, whose flags list the guides still unseen; the cheese
 * test starts from a fresh save instead. Positions follow StageSave's layout, with one cell being
 * 0.8 along x or z and the hero at height 0.8.
 */
using System.Collections.Generic;
using Xunit;
using static MapSave;
using static StageSave;

/// <summary>Part 001's stage play (P1-7): controls, moves, pushes and hits, jellies in threes, drops, guides.</summary>
public class StagePlayTests
{
    [Fact]
    public void P1_7_TheHeroTurnsStepsIsStoppedBreaksWoodForABall_AndPushesAJellyIntoThree()
    {
        var prefs = Played(0, 10);
        // Zero balls, cross buttons, and only the jelly guide still unseen, so that guide is the
        // one expected at the start.
        prefs["DATA"] = Record(0, 1, "FirstRuleJelly");
        // Down turns the hero toward -x, where the wood lies. Left then turns him back toward +z
        // to face the jelly that stopped him, and the hit pushes it so that it makes three.
        var run = HostRun.Start("001", ToStage +
            "show msgTitle\ntap msgCloseButton\nframes 5\nshow guideArrow\n" +
            Step("rightButton") + Step("rightButton") + "show nimaoSet\n" +
            Step("leftButton") + Step("leftButton") + Step("leftButton") + "show nimaoSet\n" +
            Step("downButton") + Hit + "frames 60\nshow WoodJelly\nshow leafCount\n" +
            Step("leftButton") + Hit + "frames 60\nshow JellyAni\nshow starCount\nshow leafCount\nshow guideArrow",
            prefs);
        Assert.Contains("\"Jellies\"", run.Shown("msgTitle")[0]);
        Assert.Contains(": active", run.Shown("guideArrow")[0]);
        Assert.Contains("position (0.00, 0.80, -0.80)", run.Shown("nimaoSet")[0]); // a turn, then a step
        Assert.Contains("position (0.00, 0.80, 0.00)", run.Shown("nimaoSet")[1]); // back, then the jelly stops him
        Assert.Contains("none", run.Shown("WoodJelly")[0]);
        Assert.Contains("\"1\"", run.Shown("leafCount")[0]); // the wood's ball
        Assert.Contains("none", run.Shown("JellyAni")[0]); // all three went
        Assert.Contains("\"100%\"", run.Shown("starCount")[0]);
        Assert.Contains("\"2\"", run.Shown("leafCount")[1]); // and one of them dropped a leaf
        Assert.Contains("none", run.Shown("guideArrow")[1]);
        // Showing the guide clears its first-time flag.
        Assert.False(Saved(run)["FirstRuleJelly"].AsBool);
    }

    /// <summary>On a fresh save the cheese guide's area (past the goal) shows its guide once; with the trainings done the map then shows the special worlds.</summary>
    [Fact]
    public void TheCheeseGuideShowsOnce_ThenTheMapShowsTheSpecialWorlds()
    {
        // Only thirdTrainCompleted is stored, so the welcome and first-stage messages also show
        // and are closed. Three rights turn and then step twice to z -1.6. Walking back and forth
        // returns him there, and the guide must not repeat.
        var run = HostRun.Start("001", ToMap + "tap msgCloseButton\nframes 5\ntap StageCell(Clone)#1\nframes 510\ntap msgCloseButton\nframes 5\n" +
            Step("rightButton") + Step("rightButton") + Step("rightButton") + "show msgTitle\ntap msgCloseButton\nframes 5\n" +
            Step("leftButton") + Step("leftButton") + Step("rightButton") + Step("rightButton") + "show nimaoSet\nshow msgTitle\n" +
            "tap menuButton\nframes 30\ntap menuExitButton\nframes 100\nshow msgTitle\ntap msgCloseButton\nframes 5\nshow specialButton",
            new Dictionary<string, object> { ["thirdTrainCompleted"] = 1 });
        Assert.Contains("\"Cheese\"", run.Shown("msgTitle")[0]);
        Assert.Contains("position (0.00, 0.80, -1.60)", run.Shown("nimaoSet")[0]); // walked onto it again
        Assert.Contains("none", run.Shown("msgTitle")[1]);
        Assert.False(Saved(run)["FirstRuleCheese"].AsBool);
        Assert.Contains("\"Special worlds\"", run.Shown("msgTitle")[2]);
        Assert.Contains(": active", run.Shown("specialButton")[0]);
    }

    [Fact]
    public void TheStoredControlSettingPicksTheControl_TheRockerMovesTheHero()
    {
        var prefs = Played(0, 10);
        // Control setting 2 is the rocker, so no cross buttons are built.
        prefs["DATA"] = Record(0, 2);
        var run = HostRun.Start("001", ToStage + "show CrossButton(Clone)\nhold rocker 40 60 0\nframes 30\nshow nimaoSet", prefs);
        Assert.Contains("none", run.Shown("CrossButton(Clone)")[0]);
        Assert.Contains("position (0.00, 0.80, -0.80)", run.Shown("nimaoSet")[0]);
    }

    [Fact]
    public void TheCloudsGuideLeavesTheBadTreesGuideToShowWhenItIsHit()
    {
        var prefs = Played(0, 10);
        // Both guides are still unseen. Seeing the clouds guide must clear only its own flag,
        // leaving the bad tree's guide to show when the tree is hit.
        prefs["DATA"] = Record(0, 1, "FirstRuleCloud", "FirstRuleBadTree");
        var run = HostRun.Start("001", ToStage +
            Step("rightButton") + Step("rightButton") + Step("upButton") + Step("upButton") + Step("upButton") +
            Step("leftButton") + Step("leftButton") + Step("upButton") + Step("upButton") + Step("upButton") + Step("upButton") +
            "frames 40\nshow msgTitle\ntap msgCloseButton\nframes 5\n" + Step("upButton") + Step("leftButton") + Hit + "show msgTitle",
            prefs);
        Assert.Contains("\"Clouds\"", run.Shown("msgTitle")[0]); // near the touch point
        Assert.Contains("\"Bad tree\"", run.Shown("msgTitle")[1]);
        Assert.False(Saved(run)["FirstRuleCloud"].AsBool);
    }

    [Fact]
    public void ASpecialWorldStageLightsTheHeroWithTheSpotlightOfItsStyle()
    {
        // Special(0) sets the keys that open the first special world; its stage 1 loads as
        // spTora01.
        var run = HostRun.Start("001", ToSpecial(1) + "show NiaSpotlight(Clone)\nshow NiaLight(Clone)", Special(0));
        Assert.Equal("[scene] spTora01", run.Lines("[scene]")[^1]);
        Assert.Contains(": active", run.Shown("NiaSpotlight(Clone)")[0]);
        Assert.Contains("none", run.Shown("NiaLight(Clone)")[0]);
    }
}
