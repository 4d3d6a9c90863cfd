using System.Collections.Generic;
using System.Linq;
using Xunit;
using static MapSave;

/// <summary>
/// Part 001, P1-16 and issue 3: an old per-key save is moved once into the one compressed JSON
/// record under DATA, which the next start reads back.
/// </summary>
public class SaveRecordTests
{
    [Fact]
    public void OldPerKeySaveMovesIntoTheRecordAndTheNextStartReadsItBack()
    {
        var old = new Dictionary<string, object> { ["lastPlayedStage"] = 0, ["soundOff"] = 1, ["controlSetting"] = 2 };
        var first = HostRun.Start("001", ToMap + "tap msgCloseButton\nframes 5\ntap settingButton\nframes 2\nshow soundButton", old);

        Assert.EndsWith("sprite soundOff", first.Shown("soundButton").Single());
        Assert.Equal(new[] { "DATA" }, first.Prefs.Keys.Intersect(new[] { "DATA", "lastPlayedStage", "soundOff", "controlSetting" }));
        var record = Saved(first);
        Assert.False(record["soundSetting"].AsBool);
        Assert.Equal(2, record["controlSetting"].AsInt);

        var second = HostRun.Start("001", ToMap + "tap settingButton\nframes 2\nshow soundButton",
            first.Prefs.ToDictionary(p => p.Key, p => (object)p.Value));
        Assert.EndsWith("sprite soundOff", second.Shown("soundButton").Single());
    }
}
