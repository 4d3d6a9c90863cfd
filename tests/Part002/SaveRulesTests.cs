/*
 * Plays an empty scene for set spans of engine time and checks two save rules. savePlayedTime
 * keeps the first time stored for stage 0 and after that only a faster one. pointByStageIdx counts
 * the diamonds unlocked in the stage.
 */
using System;
using System.IO;
using StubHost;
using UnityEngine;
using Xunit;

/// <summary>Part 002's save rules that the stage select and the clear rest on, run in this process.</summary>
[Collection(InProcess.Engine)]
public class SaveRulesTests
{
    static void PlayFor(float seconds)
    {
        Engine.Start("rules");
        // Math.Round keeps the step count whole when seconds divided by the frame time lands just
        // off an integer.
        for (int i = 0; i < Math.Round(seconds / Time.FrameTime); i++) Engine.Step();
    }

    [Fact]
    public void BestTimeKeepsTheFirstThenOnlyAFasterOne_AndPointsFollowTheStageDiamonds()
    {
        // A fresh GUID file name under the temp folder gives each run its own PLAYERPREFS_FILE
        // path.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        Engine.RegisterScene("rules", () => { });
        PlayerPrefs.DeleteAll();

        PlayFor(3);
        SaveLoadController.savePlayedTime(2);
        Assert.Equal(3, PlayerPrefs.GetInt("playedTime_0"));
        PlayFor(5);
        SaveLoadController.savePlayedTime(2);
        // The 5-second run is slower than the stored 3, so the key keeps 3; the 2-second run that
        // follows replaces it.
        Assert.Equal(3, PlayerPrefs.GetInt("playedTime_0"));
        PlayFor(2);
        SaveLoadController.savePlayedTime(2);
        Assert.Equal(2, PlayerPrefs.GetInt("playedTime_0"));

        // Stage 0 (scene 2) holds diamonds 0 and 1.
        Assert.Equal(0, SaveLoadController.pointByStageIdx(2));
        SaveLoadController.unlockDiamond(1);
        Assert.Equal(1, SaveLoadController.pointByStageIdx(2));
        SaveLoadController.unlockDiamond(0);
        Assert.Equal(2, SaveLoadController.pointByStageIdx(2));
    }
}
