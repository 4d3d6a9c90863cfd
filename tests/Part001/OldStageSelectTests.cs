/*
 * Drives part 001 from the land map through the sixth stage cell, the ending and its end button
 * into the old stage select, using prefs that Prefs builds. It then checks the order of scene
 * loads, what the carousel shows, and what the save record holds afterwards. Both tests start from
 * the same route string and the same prefs, so a change to either affects both tests.
 */
using System.Linq;
using SimpleJSON;
using Xunit;
using static MapSave;
using static StageSave;

/// <summary>
/// Part 001's old stage select (P1-13), reached as the game reaches it: the last main stage's end
/// pop, the ending, its end button.
/// </summary>
public class OldStageSelectTests
{
    const string ToOldStageSelect = ToMap + "tap StageCell(Clone)#6\nframes 510\n" +
        "tap rightButton\nframes 22\ntap rightButton\nframes 22\ntap upButton\nframes 22\n" + Hit + "frames 900\ntap endButton\nframes 20\n";

    /// <summary>Played prefs up to the last main stage, with a record: sound and music off, stages 0 and 1 open and played.</summary>
    static System.Collections.Generic.Dictionary<string, object> Prefs()
    {
        // Starting from Record(0) keeps the version and controlSetting 1 that MapSave writes.
        // Sound and music are switched off so the reset test can tell kept settings from defaults.
        var record = JSONNode.LoadFromCompressedBase64(Record(0));
        record["data"]["soundSetting"].AsBool = false;
        record["data"]["musicSetting"].AsBool = false;
        record["data"]["uniqueID"] = "PLAYER1";
        record["data"]["stageLockInfo"].AsInt = 1;
        // The first test expects 125 here to show at time#3 as "02:05", that is 2 minutes 5
        // seconds.
        record["data"]["playedTimes"][0].AsInt = 125;
        record["data"]["playedTimes"][1].AsInt = 61;
        // Played writes its own DATA, which the next line replaces with the edited record; the two
        // extra keys go in as they stand.
        var prefs = Played(0, 10, ("nyanULF_-1", 5), ("nyanULF__L_-1", 5));
        prefs["DATA"] = record.SaveToCompressedBase64();
        return prefs;
    }

    [Fact]
    public void P1_13_TheCarouselShowsBestTimesAndLocks_TheStoreLinkOpens_AndTheStageBrowsedToLoads()
    {
        var run = HostRun.Start("001", ToOldStageSelect +
            "show time#3\nshow lock#4\nshow lock#5\ntap storeButton\ntap rightButton\nframes 14\ntap stage\nframes 20", Prefs());

        // Skip(2) drops the first two scene lines, the ones logged before stage06. The final
        // testSceneB is the stage reached through rightButton and stage.
        Assert.Equal(new[] { "[scene] stage06", "[scene] scene_end", "[scene] stage_select_scene", "[scene] testSceneB" }, run.Lines("[scene]").Skip(2));
        Assert.Contains("text \"02:05\"", run.Shown("time#3")[0]); // stage 0 in the middle
        Assert.StartsWith("[show] lock#4: inactive", run.Shown("lock#4")[0]); // stage 1 open
        Assert.StartsWith("[show] lock#5: active", run.Shown("lock#5")[0]); // stage 2 locked
        Assert.Contains("[open url] market://details?id=com.example.digapp", run.Output);
    }

    [Fact]
    public void NewGameClearsTheRecordButKeepsSoundMusicControlAndId()
    {
        var run = HostRun.Start("001", ToOldStageSelect +
            "tap settingButton\nframes 2\ntap ctrl2Button\ntap closeButton\nframes 2\ntap resetButton\nframes 2\ntap yesButton\nframes 20\nshow time#3", Prefs());

        // Skip(4) passes the scene lines up to stage06 and scene_end, leaving the first stage
        // select load and the reload that the reset causes.
        Assert.Equal(new[] { "[scene] stage_select_scene", "[scene] stage_select_scene" }, run.Lines("[scene]").Skip(4));
        Assert.StartsWith("[show] time#3: inactive", run.Shown("time#3")[0]);
        var saved = Saved(run);
        Assert.Equal(0, saved["stageLockInfo"].AsInt);
        Assert.Equal(0, saved["playedTimes"][0].AsInt);
        // Prefs had sound and music off, so false here shows the reset kept them; controlSetting 2
        // comes from tapping ctrl2Button before the reset.
        Assert.False(saved["soundSetting"].AsBool);
        Assert.False(saved["musicSetting"].AsBool);
        Assert.Equal(2, saved["controlSetting"].AsInt);
        Assert.Equal("PLAYER1", (string)saved["uniqueID"]);
    }
}
