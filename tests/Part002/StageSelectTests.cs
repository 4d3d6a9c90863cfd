/*
 * Starts part 002 through HostRun with a command script and preset prefs, then checks the stage
 * select from three sources: the recorded [show] lines, the [scene] lines in the output and the
 * final prefs. Each test seeds only the prefs its case needs, such as a just-cleared stage, saved
 * progress or a best time. The commands tap or click named buttons and wait a number of frames
 * before each show.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>Part 002's stage select (P2-1), new game (P2-2) and settings board (P2-3).</summary>
public class StageSelectTests
{
    [Fact]
    public void P2_1_TheCentreChipLoadsStageSceneTwoThroughTheLoadingView()
    {
        var run = HostRun.Start("002", "frames 60\nshow TopView(Clone)\ntap transparentButton\nshow LoadingView(Clone)\nframes 40");

        Assert.StartsWith("[show] TopView(Clone): active", run.Shown("TopView(Clone)")[0]);
        Assert.StartsWith("[show] LoadingView(Clone): active", run.Shown("LoadingView(Clone)")[0]);
        // The loading view must appear before stage1 loads; if stage1 never loads, its IndexOf is
        // -1 and the check fails too.
        Assert.True(run.Output.IndexOf("[show] LoadingView(Clone)") < run.Output.IndexOf("[scene] stage1"));
    }

    [Fact]
    public void P2_2_NewGameClearsTheProgressKeepsSettingsAndIdAndSkipsTheTitleOnce()
    {
        // The first reset is closed without confirming, so the view is gone before the second
        // reset is confirmed with YES.
        var run = HostRun.Start("002",
            "frames 60\ntap resetButton\ntap closeButton\nframes 2\nshow NewGameView(Clone)\n" +
            "tap resetButton\ntap newGameYES\nframes 60\nshow TopView(Clone)",
            new Dictionary<string, object> { ["lastPlayedStage"] = 3, ["stageLockInfo"] = 4, ["playedTime_3"] = 40, ["musicOff"] = 1, ["soundOff"] = 1, ["ID"] = "ABC" });

        Assert.Equal("[show] NewGameView(Clone): none", run.Shown("NewGameView(Clone)")[0]);
        // There are two loads of the select scene: the first start and the reload after the new
        // game.
        Assert.Equal(2, run.Lines("[scene] stage_select_scene").Length);
        Assert.Equal("[show] TopView(Clone): none", run.Shown("TopView(Clone)")[0]);
        Assert.False(run.Has("lastPlayedStage") || run.Has("stageLockInfo") || run.Has("playedTime_3"));
        // NotShowTopView ends at 0, so the title is skipped on this reload only.
        Assert.Equal((1, 1, "ABC", 0), (run.Int("musicOff"), run.Int("soundOff"), run.Prefs["ID"].GetString(), run.Int("NotShowTopView")));
    }

    [Fact]
    public void P2_3_SettingsBoardTogglesMusicAtOnceAndSoundAndMovesTheCircleToTheControlChosen()
    {
        var run = HostRun.Start("002",
            "frames 60\nshow music\ntap settingButton\nframes 2\nshow musicButton\nframes 30\n" +
            "tap musicButton\nshow music\ntap soundButton\ntap ctrlType2\nshow chooseCircle\nshow ctrlType2\ntap closeButton\nframes 2\nshow SettingBoard(Clone)");

        Assert.EndsWith("sound playing", run.Shown("music")[0]);
        Assert.EndsWith("sound stopped", run.Shown("music")[1]);
        Assert.StartsWith("[show] musicButton: inactive", run.Shown("musicButton")[0]);
        // Only the text from " inset " on is compared, so the circle must sit exactly where
        // ctrlType2 sits.
        string inset(string line) => line.Substring(line.IndexOf(" inset "));
        Assert.Equal(inset(run.Shown("ctrlType2")[0]), inset(run.Shown("chooseCircle")[0]));
        Assert.Equal("[show] SettingBoard(Clone): none", run.Shown("SettingBoard(Clone)")[0]);
        Assert.Equal((1, 1, 2), (run.Int("musicOff"), run.Int("soundOff"), run.Int("controlSetting")));
    }

    [Fact]
    public void AfterAClearTheListMovesOnUnlocksTheNextStageAndItsChipLoadsIt()
    {
        // These prefs stand for a return from clearing stage 0 with targetStage 1. The lock sound
        // plays, stage 1 is unlocked and the centre chip then loads stage2.
        var run = HostRun.Start("002", "frames 90\nshow lock\ntap transparentButton\nframes 40",
            new Dictionary<string, object> { ["lastPlayedStage"] = 0, ["targetStage"] = 1, ["playedTime_0"] = 75 });

        Assert.EndsWith("sound playing", run.Shown("lock")[0]);
        Assert.Equal(1, run.Int("stageLockInfo"));
        Assert.True(run.Int("targetStage") <= 0);
        Assert.Contains("[scene] stage2", run.Output);
    }

    [Fact]
    public void ALockedChipDoesNotLoadItsStage()
    {
        var run = HostRun.Start("002", "frames 60\ntap stageRight\nframes 20\nshow lock\nclick 480 352\nframes 60");

        Assert.StartsWith("[show] lock: active, position (0.50, 0.55", run.Shown("lock")[0]);
        // Removing the select scene's own lines leaves any other "[scene] stage" line to mean that
        // a stage was loaded.
        Assert.DoesNotContain("[scene] stage", run.Output.Replace("[scene] stage_select_scene", ""));
    }

    [Fact]
    public void AStageNeverPlayedShowsNoTime_APlayedOneItsBestTimeAndLeafRank()
    {
        // Stage 0 is open but never played; stage 1, in the centre, took 1:15 and has 1 of its 3 diamonds.
        var run = HostRun.Start("002", "frames 10\nshow timeNumber0\nshow timeNumber1\nshow leaf\nshow leafNumber4",
            new Dictionary<string, object> { ["lastPlayedStage"] = 1, ["stageLockInfo"] = 1, ["playedTime_1"] = 75, ["diamondLockInfo_0"] = 4 });

        Assert.Contains("texture number5", run.Shown("timeNumber0")[0]);
        Assert.Contains("texture number1", run.Shown("timeNumber1")[0]);
        // diamondLockInfo_0 = 4 sets only bit 2. Stage 0 holds diamonds 0 and 1, so bit 2 is one
        // of stage 1's diamonds, and that stage shows a count of one.
        Assert.Contains("texture leafRank1", run.Shown("leaf")[0]);
        Assert.Contains("texture number1", run.Shown("leafNumber4")[0]);
    }
}
