/*
 * Drives part 001 from the title through the land map. It checks which scenes load, what the stage
 * list shows, and the stamina and choice keys saved when a stage starts. Tests start either fresh
 * or from Played prefs that mark stages as unlocked or cleared.
 */
using System.Linq;
using Xunit;
using static MapSave;

/// <summary>Part 001's start (P1-1) and the land map's stage list (P1-2), run from the start.</summary>
public class StartAndMapTests
{
    [Fact]
    public void P1_1_TheStartButtonOpensTheLandMap()
    {
        var run = HostRun.Start("001", "frames 60\ntap startButton\nframes 80");
        Assert.Equal(new[] { "[scene] Top", "[scene] NiaStageLandMap" }, run.Lines("[scene]"));
    }

    [Fact]
    public void P1_2_FirstRunFillsStaminaAndWelcomes_ThenATappedStageTakesStaminaAndLoads()
    {
        // On a fresh save, stamina is filled to 10 and the stage then takes its cost. nyanCSK
        // records the cell tapped as #1 as 0, and nyanCSTK records its title.
        var run = HostRun.Start("001", ToMap + "show msgTitle\ntap msgCloseButton\nframes 5\nshow title#1\ntap StageCell(Clone)#1\nframes 450");
        Assert.Contains("\"Welcome\"", run.Shown("msgTitle")[0]);
        Assert.Contains("\"Training 1\"", run.Shown("title#1")[0]);
        Assert.Equal(9, run.Int("nynaMysk")); // filled to 10, less the stage's 1
        Assert.Equal(-1, run.Int("nyanCWK"));
        Assert.Equal(0, run.Int("nyanCSK"));
        Assert.Equal("Training 1", run.Prefs["nyanCSTK"].GetString());
        Assert.Contains("[ad] native ad shown", run.Output);
        Assert.Equal("[scene] testSceneA", run.Lines("[scene]").Last());
    }

    [Fact]
    public void TheListShowsProgressAndClearMarks_AndANewlyUnlockedStageOpensAfterItsFade()
    {
        // With nyanULF_-1 at 3 and nyanULF__L_-1 at 2, cell 4 is the newly unlocked one. Its lock
        // shows, is gone after 100 frames, and the second key is then saved as 3.
        var run = HostRun.Start("001",
            ToMap + "show good#1\nshow good#2\nshow good#3\nshow lock#4\nshow lock#5\nframes 100\nshow lock#4\ntap StageCell(Clone)#4\nframes 450",
            Played(0, 10, ("nyanULF_-1", 3), ("nyanULF__L_-1", 2), ("testSceneA_pfk", 1), ("testSceneB_done", 1)));
        Assert.StartsWith("[show] good#1: active", run.Shown("good#1")[0]);
        Assert.Contains("sprite none", run.Shown("good#1")[0]); // perfect
        Assert.Contains("sprite doneStar", run.Shown("good#2")[0]);
        Assert.Contains("inactive", run.Shown("good#3")[0]);
        Assert.Contains(": active", run.Shown("lock#4")[0]); // just unlocked: fades open
        Assert.Contains("inactive", run.Shown("lock#4")[1]);
        Assert.Contains(": active", run.Shown("lock#5")[0]);
        Assert.Equal("[scene] stage04", run.Lines("[scene]").Last());
        Assert.Equal(3, run.Int("nyanULF__L_-1"));
    }

    [Fact]
    public void ALockedStageOrTooLittleStaminaStartsNothing()
    {
        // Cell 5 lies past the three unlocked cells, so its tap opens nothing. Cell 4 is unlocked
        // but costs more than the 2 stamina held, so only the panel shows and nothing is spent.
        var run = HostRun.Start("001",
            ToMap + "tap StageCell(Clone)#5\nframes 5\nshow StaminaNotEnoughPanel(Clone)\ntap StageCell(Clone)#4\nframes 5\nshow staminaPanelTitle\nframes 450",
            Played(0, 2, ("nyanULF_-1", 3), ("nyanULF__L_-1", 3)));
        Assert.Contains("none", run.Shown("StaminaNotEnoughPanel(Clone)")[0]);
        Assert.Contains("\"Not enough stamina\"", run.Shown("staminaPanelTitle")[0]);
        Assert.Equal("[scene] NiaStageLandMap", run.Lines("[scene]").Last());
        Assert.Equal(2, run.Int("nynaMysk"));
        Assert.False(run.Has("nyanCSK"));
    }
}
